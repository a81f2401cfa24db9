// Stand-in for the proprietary crypto library's API: CAdES signed data, here plain CMS SignedData
// (BouncyCastle) without time stamps or OCSP responses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;

namespace CSPLibNET
{
	/// <summary>What getInfos gives per signer. No time stamps and no OCSP responses are embedded.</summary>
	public class UACADESInfo
	{
		public byte[] contentTS;
		public byte[] signatureTS;
		public byte[][] ocsps = new byte[0][];
		internal byte[] signerCert;
		internal byte[] content;

		public byte[] getSignerCert ()
		{
			return signerCert;
		}

		public byte[] getContent ()
		{
			return content;
		}
	}

	public class CADES
	{
		private const int Ok = 0x0001, Fail = 0x0004, Error = 0x0008;
		private CmsSignedData sd;

		/// <summary>Parses SignedData; anything else (raw data too) gives CryptoLibException 2006.</summary>
		public CADES (byte[] cms)
		{
			sd = Lib.Run (Lib.Format, () => {
				var s = new CmsSignedData (cms);
				s.GetSignerInfos ();
				return s;
			});
		}

		/// <summary>New SignedData with one signer and its certificate; info is ignored.</summary>
		public CADES (byte[] data, byte[] cert, byte[] cont, byte[] pass, UACADESInfo info, bool attached)
		{
			sd = Sign (null, data ?? new byte [0], cert, cont, pass, attached);
		}

		/// <summary>Signs content with the stored key, keeping the signers and certificates of old.</summary>
		private static CmsSignedData Sign (CmsSignedData old, byte[] content, byte[] cert, byte[] cont, byte[] pass, bool attached)
		{
			var c = Lib.Cert (cert);
			var key = Lib.Open (cont, pass);
			return Lib.Run (2042, () => {
				var gen = new CmsSignedDataGenerator ();
				var certs = new List<X509Certificate> ();
				if (old != null) {
					gen.AddSigners (old.GetSignerInfos ());
					certs.AddRange (old.GetCertificates ().EnumerateMatches (null));
				}
				if (!certs.Contains (c))
					certs.Add (c);
				gen.AddCertificates (CollectionUtilities.CreateStore (certs));
				gen.AddSignerInfoGenerator (new SignerInfoGeneratorBuilder ().Build (new Asn1SignatureFactory (Lib.SigAlg (key), key, Lib.Random), c));
				return gen.Generate (new CmsProcessableByteArray (content), attached);
			});
		}

		private IList<SignerInformation> Signers ()
		{
			return Lib.Run (Lib.Format, () => sd.GetSignerInfos ().GetSigners ());
		}

		private X509Certificate SignerCert (SignerInformation s)
		{
			return sd.GetCertificates ().EnumerateMatches (s.SignerID).FirstOrDefault ();
		}

		public byte[] getContent ()
		{
			return Lib.Run (Lib.Format, () => {
				if (sd.SignedContent == null)
					return new byte [0];
				using (var ms = new MemoryStream ()) {
					sd.SignedContent.Write (ms);
					return ms.ToArray ();
				}
			});
		}

		public int getSignerCount ()
		{
			return Signers ().Count;
		}

		/// <summary>One flag per signer: 0x0001 valid, 0x0004 invalid, 0x0008 not checkable.</summary>
		public int[] verify ()
		{
			return Signers ().Select (s => {
				try {
					var c = SignerCert (s);
					return c == null ? Error : s.Verify (c) ? Ok : Fail;
				} catch (Exception) {
					return Error;
				}
			}).ToArray ();
		}

		public UACADESInfo[] getInfos ()
		{
			var content = getContent ();
			return Signers ().Select (s => new UACADESInfo {
				signerCert = Lib.Run (Lib.Format, () => SignerCert (s)?.GetEncoded ()),
				content = content
			}).ToArray ();
		}

		public void removeSignature (int index, int count)
		{
			var signers = Signers ().ToList ();
			if (index < 0 || count < 0 || index + count > signers.Count)
				throw new CryptoLibException (Lib.WrongIndex, "No signature " + index);
			signers.RemoveRange (index, count);
			sd = Lib.Run (Lib.Format, () => CmsSignedData.ReplaceSigners (sd, new SignerInformationStore (signers)));
		}

		/// <summary>Adds a signer over the same content; timeStamp and info are ignored.</summary>
		public void addSignature (byte[] cert, byte[] cont, byte[] pass, UACADESInfo info, byte[] timeStamp)
		{
			if (sd.SignedContent == null)
				throw new CryptoLibException (2013, "Detached signed data has no content to sign");
			sd = Sign (sd, getContent (), cert, cont, pass, true);
		}

		public byte[] getBytes ()
		{
			return Lib.Run (Lib.Format, () => sd.GetEncoded ());
		}
	}
}
