/*
 * Reads and writes the tagged binary envelopes that wrap a payload in signature, encryption,
 * time-stamp, certificate-encryption and transport layers. Each block class parses from a byte
 * array that starts with its null-terminated tag, and its Encode method writes the same layout
 * back. EnvelopeInputStream and EnvelopeOutputStream handle the little-endian 4-byte integers and
 * the length-prefixed byte runs. A block's data field usually holds another envelope, so callers
 * peel off or rebuild layers one at a time.
 */
using System;
using System.IO;
using System.Text;

namespace CryptoIO
{
	public class Envelope
	{
		/// <summary>
		/// Written as the 4-byte tfl field of sign, crypt and stamp blocks; readers skip that field
		/// without checking it.
		/// </summary>
		public const int IS_CTX_MODEL = 0;
		/// <summary>
		/// Written as the one-byte version of sign, crypt, stamp and transportable blocks; readers
		/// skip it without checking it.
		/// </summary>
		public const byte CSP_LIB_VER = 2;
		/// <summary>
		/// Each tag includes its trailing null byte, so its length counts that byte: QLB_SIGN is 9
		/// bytes and QLB_CRYPT is 10.
		/// </summary>
		public static byte[] QLB_SIGN = Encoding.UTF8.GetBytes("QLB_SIGN\0");
		public static byte[] QLB_CRYPT = Encoding.UTF8.GetBytes("QLB_CRYPT\0");
		public static byte[] QLB_STAMP = Encoding.UTF8.GetBytes("QLB_STAMP\0");
		public static byte[] USC_SIGN = Encoding.UTF8.GetBytes("USC_SIGN\0");
		public static byte[] UA1_SIGN = Encoding.UTF8.GetBytes("UA1_SIGN\0");
		public static byte[] USC_CRYPT = Encoding.UTF8.GetBytes("USC_CRYPT\0");
		public static byte[] USC_STAMP = Encoding.UTF8.GetBytes("USC_STAMP\0");
		public static byte[] TRANSPORTABLE = Encoding.UTF8.GetBytes("TRANSPORTABLE\0");
		public static byte[] ZPOSTTRANSPORTABLE = Encoding.UTF8.GetBytes("ZPOSTTRANSPORTABLE\0");
		public static byte[] CERTCRYPT = Encoding.UTF8.GetBytes("CERTCRYPT\0");
		public static byte[] QLB_PRIVATE_KEY = Encoding.UTF8.GetBytes("QL");
		public static byte[] BZ_PRIVATE_KEY = Encoding.UTF8.GetBytes("BZ"); //0x5A42 == 23 106
		public static string IIT_ISSUER = "UA-39384476";

		/// <summary>
		/// Tests whether buff begins with the tag; the tag's length is passed to Util.Equals as the
		/// count to compare.
		/// </summary>
		public static bool CheckSignature(byte[] signature, byte[] buff)
		{
			return Util.Equals(signature, buff, signature.Length);
		}
	}

	public class EnvelopeInputStream : BinaryReader
	{
		public EnvelopeInputStream(Stream stream) : base(stream)
		{
		}

		/// <summary>
		/// Seeks forward when the stream allows it, and otherwise reads and discards the bytes, so
		/// it also works on forward-only streams.
		/// </summary>
		public void SkipBytes(int bytes)
		{
			if (BaseStream.CanSeek)
			{
				BaseStream.Seek(bytes, SeekOrigin.Current);
			}
			else
			{
				ReadBytes(bytes);
			}
		}

		/// <summary>
		/// Assembles a little-endian 32-bit value from four bytes: 10 00 00 00 gives 16, and FF FF
		/// FF FF wraps to -1 because the top byte shifted by 24 sets the sign bit.
		/// </summary>
		public int ReadIntValue()
		{
			int val = ReadByte() & 0xff;
			val += ((ReadByte() & 0xff) << 8);
			val += ((ReadByte() & 0xff) << 16);
			val += ((ReadByte() & 0xff) << 24);

			return val;
		}

		/// <summary>
		/// Reads a 4-byte length and then that many bytes. A negative length throws. On a seekable
		/// stream the count is clamped to what is left, so a length of 1000 with 40 bytes remaining
		/// returns 40 bytes instead of failing.
		/// </summary>
		public byte[] ReadBufIntSize()
		{
			int count = ReadIntValue();
			if (count < 0)
			{
				throw new InvalidDataException("Invalid block size: " + count);
			}
			if (BaseStream.CanSeek)
			{
				long remaining = Math.Max(0L, BaseStream.Length - BaseStream.Position);
				count = (int)Math.Min((long)count, remaining);
			}
			return ReadBytes(count);
		}

		/// <summary>
		/// Reads a one-byte length (0 to 255) followed by that many bytes.
		/// </summary>
		public byte[] ReadBufByteSize()
		{
			int count = ReadByte();
			return ReadBytes(count);
		}

		/// <summary>
		/// Copies everything from the current position to the end in 4 KB chunks; used for trailing
		/// payloads that carry no length prefix.
		/// </summary>
		public byte[] ReadAllBytes()
		{
			using (var ms = new MemoryStream())
			{
				byte[] buffer = new byte[4096];
				int read;
				while ((read = Read(buffer, 0, buffer.Length)) != 0)
				{
					ms.Write(buffer, 0, read);
				}
				return ms.ToArray();
			}
		}
	}

	public class EnvelopeOutputStream : BinaryWriter
	{
		private static byte[] NullByte = new byte[1];

		public EnvelopeOutputStream(Stream stream) : base(stream)
		{
		}

		/// <summary>
		/// Writes the lowest byte first, the inverse of ReadIntValue.
		/// </summary>
		public void WriteIntValue(int val)
		{
			Write((byte)val);
			Write((byte)(val >> 8));
			Write((byte)(val >> 16));
			Write((byte)(val >> 24));
		}

		public void WriteBufIntSize(byte[] data)
		{
			WriteIntValue(data.Length);
			Write(data);
		}

		/// <summary>
		/// The length counts a trailing null byte: "ab" writes 3, then 'a', 'b', 0.
		/// </summary>
		public void WriteStrIntSize(string data)
		{
			byte[] curBytes = Encoding.UTF8.GetBytes(data);
			WriteIntValue(curBytes.Length + 1);
			Write(curBytes);
			Write(NullByte);
		}

		/// <summary>
		/// The length is cast to a byte, so data must be at most 255 bytes for the prefix to match
		/// it.
		/// </summary>
		public void WriteBufByteSize(byte[] data)
		{
			Write((byte)data.Length);
			Write(data);
		}
	}

	/// <summary>
	/// Encryption layer: tag, size, tfl, version, int-prefixed cert, byte-prefixed hash, one-byte
	/// scheme, 4-byte crlPos, int-prefixed data.
	/// </summary>
	public class CryptBlock
	{
		public byte[] cert;
		public byte[] data;
		public byte[] hash;
		public byte encryptionScheme;
		public CryptBlock()
		{
		}

		public CryptBlock(byte[] cert, byte[] data, byte[] hash, byte encryptionScheme)
		{
			this.cert = Util.GetClone(cert);
			this.data = Util.GetClone(data);
			this.hash = Util.GetClone(hash);
			this.encryptionScheme = encryptionScheme;
		}

		/// <summary>
		/// Parses only when buf starts with QLB_CRYPT; otherwise every array field stays null and
		/// encryptionScheme stays 0.
		/// </summary>
		public CryptBlock(byte[] buf)
		{
			if (Envelope.CheckSignature(Envelope.QLB_CRYPT, buf))
			{
				using (MemoryStream stream = new MemoryStream(buf))
				{
					using (EnvelopeInputStream eis = new EnvelopeInputStream(stream))
					{
						// Skips 19 bytes covering the tag, size, tfl and version, none of which
						// are checked.
						eis.SkipBytes(Envelope.QLB_CRYPT.Length + 4 /*size*/ + 1 /*version*/ + 4 /*tlen*/);

						cert = eis.ReadBufIntSize();
						hash = eis.ReadBufByteSize();
						encryptionScheme = eis.ReadByte();
						eis.SkipBytes(4); /* crlPos */
						data = eis.ReadBufIntSize();
					}
				}
			}
		}

		/// <summary>
		/// cryptSize counts every byte after the size field. With a 100-byte cert, a 32-byte hash
		/// and 500-byte data it is 5+4+100+1+32+1+4+4+500 = 651, and the whole buffer is 10+4+651 =
		/// 665 bytes.
		/// </summary>
		public byte[] Encode()
		{
			int cryptSize = 5 /*tfl_and_version*/ + 4 + cert.Length + 1 + hash.Length + 1 + 4 /*, crlPos*/ + 4 + data.Length;
			int bufSize = Envelope.QLB_CRYPT.Length + 4 + cryptSize;

			using (MemoryStream stream = new MemoryStream(bufSize))
			{
				using (EnvelopeOutputStream eos = new EnvelopeOutputStream(stream))
				{
					eos.Write(Envelope.QLB_CRYPT);
					eos.WriteIntValue(cryptSize);
					eos.WriteIntValue(Envelope.IS_CTX_MODEL);  // tfl
					eos.Write(Envelope.CSP_LIB_VER); // version
					eos.WriteBufIntSize(cert);
					eos.WriteBufByteSize(hash);
					eos.Write(encryptionScheme); /* algType */
					// The literal 0 selects BinaryWriter.Write(int), so crlPos takes four zero
					// bytes, matching the 4 bytes skipped on read.
					eos.Write(0);  /* crlPos */
					eos.WriteBufIntSize(data);

					return stream.ToArray();
				}
			}
		}
	}

	/// <summary>
	/// Signature layer: the same header as CryptBlock, then int-prefixed cert, byte-prefixed hash,
	/// 4-byte crlPos, int-prefixed sign and int-prefixed data, with no scheme byte.
	/// </summary>
	public class SignBlock
	{
		public byte[] cert;
		public byte[] sign;
		public byte[] data;
		public byte[] hash;
		public SignBlock()
		{
		}

		public SignBlock(byte[] cert, byte[] sign, byte[] data, byte[] hash)
		{
			this.cert = Util.GetClone(cert);
			this.sign = Util.GetClone(sign);
			this.data = Util.GetClone(data);
			this.hash = Util.GetClone(hash);
		}
		public SignBlock(byte[] buf)
		{
			// Fields stay null unless buf starts with QLB_SIGN.
			if (Envelope.CheckSignature(Envelope.QLB_SIGN, buf))
			{
				using (MemoryStream stream = new MemoryStream(buf))
				{
					using (EnvelopeInputStream eis = new EnvelopeInputStream(stream))
					{
						eis.SkipBytes(Envelope.QLB_SIGN.Length + 4 + 1 + 4);
						cert = eis.ReadBufIntSize();
						hash = eis.ReadBufByteSize();
						eis.SkipBytes(4); /* crlPos */
						sign = eis.ReadBufIntSize();
						data = eis.ReadBufIntSize();
					}
				}
			}
		}

		public byte[] Encode()
		{
			// The 9 covers tfl, version and the cert length prefix; like cryptSize, signSize
			// counts every byte after the size field.
			int signSize = 9 + cert.Length + 1 + hash.Length + 4 + 4 + sign.Length + 4 + data.Length;
			int bufSize = Envelope.QLB_SIGN.Length + 4 + signSize;

			using (MemoryStream stream = new MemoryStream(bufSize))
			{
				using (EnvelopeOutputStream eos = new EnvelopeOutputStream(stream))
				{
					eos.Write(Envelope.QLB_SIGN);
					eos.WriteIntValue(signSize);
					eos.WriteIntValue(Envelope.IS_CTX_MODEL);  // tfl
					eos.Write(Envelope.CSP_LIB_VER); // version
					eos.WriteBufIntSize(cert);
					eos.WriteBufByteSize(hash);
					eos.Write(0); // crlPos
					eos.WriteBufIntSize(sign);
					eos.WriteBufIntSize(data);

					return stream.ToArray();
				}
			}
		}
	}

	/// <summary>
	/// Certificate-encryption layer: tag and int-prefixed cert, then data running to the end, with
	/// no size, version or data length.
	/// </summary>
	public class CertCryptBlock
	{
		public byte[] cert;
		public byte[] data;
		public CertCryptBlock()
		{
		}
		public CertCryptBlock(byte[] cert, byte[] data)
		{
			this.cert = Util.GetClone(cert);
			this.data = Util.GetClone(data);
		}

		public CertCryptBlock(byte[] buf)
		{
			if (Envelope.CheckSignature(Envelope.CERTCRYPT, buf))
			{
				using (var stream = new MemoryStream(buf))
				{
					using (EnvelopeInputStream eis = new EnvelopeInputStream(stream))
					{
						eis.SkipBytes(Envelope.CERTCRYPT.Length);
						cert = eis.ReadBufIntSize();
						// Data has no length prefix, so the rest of buf is taken.
						data = eis.ReadAllBytes();
					}
				}
			}
		}

		public byte[] Encode()
		{
			using (MemoryStream stream = new MemoryStream(Envelope.CERTCRYPT.Length + 4 + cert.Length + data.Length))
			{
				using (EnvelopeOutputStream eos = new EnvelopeOutputStream(stream))
				{
					eos.Write(Envelope.CERTCRYPT);
					eos.WriteBufIntSize(cert);
					eos.Write(data);

					return stream.ToArray();
				}
			}
		}
	}

	/// <summary>
	/// Time-stamp layer: after the shared header comes the byte-prefixed hash first, then
	/// int-prefixed cert, ts and data.
	/// </summary>
	public class StampBlock
	{
		public byte[] cert;
		public byte[] ts;
		public byte[] hash;
		public byte[] data;
		public StampBlock(byte[] cert, byte[] ts, byte[] hash, byte[] data)
		{
			this.cert = Util.GetClone(cert);
			this.ts = Util.GetClone(ts);
			this.hash = Util.GetClone(hash);
			this.data = Util.GetClone(data);
		}

		public StampBlock(byte[] buf)
		{
			if (Envelope.CheckSignature(Envelope.QLB_STAMP, buf))
			{
				using (MemoryStream stream = new MemoryStream(buf))
				{
					using (EnvelopeInputStream eis = new EnvelopeInputStream(stream))
					{
						eis.SkipBytes(Envelope.QLB_STAMP.Length + 4 + 1 + 4);
						hash = eis.ReadBufByteSize();
						cert = eis.ReadBufIntSize();
						ts = eis.ReadBufIntSize();
						data = eis.ReadBufIntSize();
					}
				}
			}
		}

		public byte[] Encode()
		{
			using (MemoryStream stream = new MemoryStream(Envelope.QLB_STAMP.Length + 4 + 1 + 1 + hash.Length + 4 + cert.Length + 4 + ts.Length + 4 + data.Length))
			{
				using (EnvelopeOutputStream eos = new EnvelopeOutputStream(stream))
				{
					eos.Write(Envelope.QLB_STAMP);
					// Sizes everything after this field: tfl 4, version 1, hash prefix 1 plus the
					// hash, then a 4-byte prefix plus body for each of cert, ts and data.
					eos.WriteIntValue(4 + 1 + 1 + hash.Length + 4 + cert.Length + 4 + ts.Length + 4 + data.Length); // size
					eos.WriteIntValue(Envelope.IS_CTX_MODEL);  // tfl
					eos.Write(Envelope.CSP_LIB_VER); // version
					eos.WriteBufByteSize(hash);
					eos.WriteBufIntSize(cert);
					eos.WriteBufIntSize(ts);
					eos.WriteBufIntSize(data);

					return stream.ToArray();
				}
			}
		}
	}

	/// <summary>
	/// Transport layer: tag, one version byte, int-prefixed header, then data to the end; the tag
	/// comes from GetSignature, so subclasses reuse the layout.
	/// </summary>
	public class TransportableBlock
	{
		public byte[] header;
		public byte[] data;
		public TransportableBlock()
		{
		}

		public TransportableBlock(byte[] header, byte[] data)
		{
			this.header = Util.GetClone(header);
			this.data = Util.GetClone(data);
		}

		public TransportableBlock(byte[] buf)
		{
			// GetSignature is virtual, and C# dispatches to the override even inside a base
			// constructor, so ZPostTransportableBlock(buf) checks and skips its own tag.
			if (Envelope.CheckSignature(GetSignature(), buf))
			{
				using (var stream = new MemoryStream(buf))
				{
					using (EnvelopeInputStream eis = new EnvelopeInputStream(stream))
					{
						// Skips the tag plus the version byte, which is not checked.
						eis.SkipBytes(GetSignature().Length + 1 /* version */);

						header = eis.ReadBufIntSize();
						data = eis.ReadAllBytes();
					}
				}
			}
		}

		public byte[] Encode()
		{
			using (MemoryStream stream = new MemoryStream(GetSignature().Length + 4 + header.Length + 4 + data.Length))
			{
				using (EnvelopeOutputStream eos = new EnvelopeOutputStream(stream))
				{
					eos.Write(GetSignature());
					eos.Write(Envelope.CSP_LIB_VER); // version
					eos.WriteBufIntSize(header);
					eos.Write(data);

					return stream.ToArray();
				}
			}
		}

		protected virtual byte[] GetSignature()
		{
			return Envelope.TRANSPORTABLE;
		}
	}

	/// <summary>
	/// Same layout as TransportableBlock under the ZPOSTTRANSPORTABLE tag.
	/// </summary>
	public class ZPostTransportableBlock: TransportableBlock
	{
		public ZPostTransportableBlock()
		{ }
		public ZPostTransportableBlock(byte[] header, byte[] data): base(header, data)
		{ }

		public ZPostTransportableBlock(byte[] buf): base(buf)
		{ }

		protected override byte[] GetSignature()
		{
			return Envelope.ZPOSTTRANSPORTABLE;
		}
	}
}
