// Stand-in for the proprietary crypto library's API: GOST 28147-89 gamming and MAC, GOST 34.311
// hash and the random generator, all with the DSTU default S-box.
using System;
using Org.BouncyCastle.Asn1.UA;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace CSPLibNET
{
	internal static class SBox
	{
		/// <summary>
		/// A null DKE means the DSTU default. A 64-byte DKE is expanded to the 128-byte S-box, high
		/// nibble then low nibble of each byte; a 128-byte one is used as it is.
		/// </summary>
		internal static byte[] Get (byte[] dke)
		{
			if (dke == null)
				dke = Dstu4145Params.GetDefaultDke ().GetOctets ();
			if (dke.Length == 128)
				return (byte[])dke.Clone ();
			if (dke.Length != 64)
				throw new CryptoLibException (101, "Bad DKE");
			var sbox = new byte [128];
			for (int i = 0; i < 64; i++) {
				sbox [2 * i] = (byte)((dke [i] >> 4) & 0x0f);
				sbox [2 * i + 1] = (byte)(dke [i] & 0x0f);
			}
			return sbox;
		}

		internal static ICipherParameters Key (byte[] dke, byte[] key)
		{
			if (key == null || key.Length != 32)
				throw new CryptoLibException (2003, "GOST 28147 key must be 32 bytes");
			return new ParametersWithSBox (new KeyParameter (key), Get (dke));
		}
	}

	public class Dstu4145Rng
	{
		private readonly SecureRandom random = new SecureRandom ();

		public Dstu4145Rng (byte[] a, byte[] b, byte[] c, byte[] d)
		{
		}

		public byte[] NextBytes (int length)
		{
			return Lib.Run (2003, () => {
				var ret = new byte [length];
				random.NextBytes (ret);
				return ret;
			});
		}
	}

	public class Gost34311
	{
		private readonly Gost3411Digest digest;

		public Gost34311 (byte[] dke, byte[] iv)
		{
			digest = Lib.Run (101, () => new Gost3411Digest (SBox.Get (dke)));
		}

		public void Update (byte[] data, int off, int len)
		{
			Lib.Run (2003, () => digest.BlockUpdate (data, off, len));
		}

		public byte[] Final ()
		{
			var ret = new byte [digest.GetDigestSize ()];
			digest.DoFinal (ret, 0);
			return ret;
		}

		internal static byte[] Hash (byte[] data)
		{
			var h = new Gost34311 (null, null);
			h.Update (data ?? new byte [0], 0, data?.Length ?? 0);
			return h.Final ();
		}
	}

	public class Gost34311Hasher
	{
		public byte[] EvalHash (byte[] data)
		{
			return Gost34311.Hash (data);
		}
	}

	public class Gost28147MAC
	{
		private readonly CbcBlockCipherMac mac;

		public Gost28147MAC (byte[] dke, byte[] key)
		{
			mac = new CbcBlockCipherMac (new Gost28147Engine (), 64);
			var p = SBox.Key (dke, key);
			Lib.Run (101, () => mac.Init (p));
		}

		public void processBuffer (byte[] buf, int off, int len)
		{
			Lib.Run (2003, () => mac.BlockUpdate (buf, off, len));
		}

		/// <summary>The 8 MAC bytes as a little-endian long (Utils.toByteArray gives them back).</summary>
		public long getMAC ()
		{
			var m = new byte [8];
			mac.DoFinal (m, 0);
			long v = 0;
			for (int i = 0; i < 8; i++)
				v |= (long)m [i] << (8 * i);
			return v;
		}
	}

	public class Gost28147Gamming
	{
		private readonly GOfbBlockCipher cipher;

		public Gost28147Gamming (byte[] dke, byte[] key, byte[] iv)
		{
			if (iv == null || iv.Length != 8)
				throw new CryptoLibException (2003, "GOST 28147 IV must be 8 bytes");
			cipher = new GOfbBlockCipher (new Gost28147Engine ());
			var p = new ParametersWithIV (SBox.Key (dke, key), iv);
			Lib.Run (101, () => cipher.Init (true, p));
		}

		/// <summary>
		/// Gamming in place. Whole 8-byte blocks go straight through; the last partial block is
		/// padded with zeros and only its len bytes are copied back. The gamma goes on across calls
		/// only while each call is a multiple of 8 bytes.
		/// </summary>
		public void processBuffer (byte[] buf, int off, int len)
		{
			Lib.Run (2003, () => {
				var block = new byte [8];
				for (int pos = 0; pos < len; pos += 8) {
					int n = Math.Min (8, len - pos);
					Array.Clear (block, 0, 8);
					Array.Copy (buf, off + pos, block, 0, n);
					cipher.ProcessBlock (block, 0, block, 0);
					Array.Copy (block, 0, buf, off + pos, n);
				}
			});
		}
	}
}
