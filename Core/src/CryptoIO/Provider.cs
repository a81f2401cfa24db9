/*
 * Static operations over key files and KeyItem objects: copying and loading key files, pairing
 * certificates with containers, signing, encrypting, opening envelopes and GOST symmetric
 * protection through CSPLibNET. Each key operation first calls ConvertContToQL with the password,
 * which can rewrite the key's container in place, and then passes the container and certificate to
 * CSP. The signing, encryption, envelope and Symmetric methods catch every exception, log it and
 * return null. LoadKeys works in two passes: certificates become KeyItems, then each container
 * file goes to the first item that accepts it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CSPLibNET;
using static Core.Config;

namespace CryptoIO
{
	class Provider
	{
		/// <summary>
		/// CSP.GetEnvelopeType returns this value for data that already holds CMS signed data;
		/// SignWorkflow then adds a signature instead of creating a new envelope.
		/// </summary>
		private const int CmsSignedDataEnvelopeType = 1;
		private const int EncryptionSchemeDiaff = 2;

		/// <summary>
		/// Paths are compared as plain strings, so an identical import and key directory returns at
		/// once. Only certificate and container extensions are copied, and each target keeps just
		/// the file name part.
		/// </summary>
		public static void ImportKeys (string keysImportPath, string keysDirPath)
		{
			if (keysImportPath == keysDirPath) {
				return;
			}
			if (PlatformInfo.DirectoryExists (keysImportPath)) {
				foreach (string item in
					PlatformInfo.DirectoryGetFiles (keysImportPath, "*.*", false).Where (s =>
						s.EndsWith (".cer", StringComparison.OrdinalIgnoreCase) ||
						s.EndsWith (".crt", StringComparison.OrdinalIgnoreCase) ||
						s.EndsWith (".zs2", StringComparison.OrdinalIgnoreCase) ||
						s.EndsWith (".sk", StringComparison.OrdinalIgnoreCase) ||
						s.EndsWith (".dat", StringComparison.OrdinalIgnoreCase)
					)) {
					var toIOFile = PlatformInfo.PathCombine (keysDirPath, PlatformInfo.GetFileName (item));
					PlatformInfo.FileWriteAllBytes (toIOFile, PlatformInfo.FileReadAllBytes (item));
				}
			}
		}

		/// <summary>
		/// Any data carrying neither the QLB nor the BZ header is classed as ASN.
		/// </summary>
		public static pkContainerType GetContainerType (byte[] data)
		{
			pkContainerType ct = pkContainerType.pkUnknown;
			if (Envelope.CheckSignature (Envelope.QLB_PRIVATE_KEY, data)) {
				ct = pkContainerType.pkQLB;
			} else if (Envelope.CheckSignature (Envelope.BZ_PRIVATE_KEY, data)) {
				ct = pkContainerType.pkBZ;
			} else {
				ct = pkContainerType.pkASN;
			}
			return ct;
		}

		/// <summary>
		/// Keys are the paths returned by DirectoryGetFiles. Files that fail to read are skipped
		/// without logging.
		/// </summary>
		public static Dictionary<string, byte[]> LoadKeyFiles (string keysPath)
		{
			Dictionary<string, byte[]> data = new Dictionary<string, byte[]> ();
			var files = PlatformInfo.DirectoryGetFiles (keysPath, "*.*", false).Where (s => s.EndsWith (
				".zs2", StringComparison.OrdinalIgnoreCase) ||
				s.EndsWith (".sk", StringComparison.OrdinalIgnoreCase) ||
				s.EndsWith (".dat", StringComparison.OrdinalIgnoreCase)
			);
			foreach (var fileName in files) {
				try {
					byte[] fileBuf = PlatformInfo.FileReadAllBytes (fileName);
					data.Add (fileName, fileBuf);
				} catch (Exception) {
					;
				}
			}
			return data;
		}

		/// <summary>
		/// A certificate that fails to parse is skipped. With checkDates, items outside their
		/// validity window, measured by Core.SyncDate.SyncNow, are dropped. Item order follows the
		/// directory listing.
		/// </summary>
		public static List<KeyItem> LoadKeys (string keysDirPath, bool checkDates)
		{
			List<KeyItem> keysList = new List<KeyItem> ();
			if (PlatformInfo.DirectoryExists (keysDirPath)) {
				List<KeyItem> keyItemList = new List<KeyItem> ();
				DateTime now = Core.SyncDate.SyncNow ();
				foreach (var fileName in PlatformInfo.DirectoryGetFiles (keysDirPath, "*.*", false).Where (s =>
					s.EndsWith (".cer", StringComparison.OrdinalIgnoreCase) ||
					s.EndsWith (".crt", StringComparison.OrdinalIgnoreCase)
				)) {
					try {
						KeyItem ki = new KeyItem (PlatformInfo.FileReadAllBytes (fileName), fileName);
						if (checkDates) {
							// An item is excluded when its start is after now or its end is before
							// now. An unparseable end date becomes DateTime.MinValue, which is
							// before now, so that item is excluded too.
							if (DateTime.Compare (ki.DateTimeBeg, now) > 0 || DateTime.Compare (ki.DateTimeEnd, now) < 0) {
								continue;
							}
						}
						keyItemList.Add (ki);
					} catch (Exception) {
						;
					}
				}
				foreach (var fileName in PlatformInfo.DirectoryGetFiles (keysDirPath, "*.*", false).Where (s => s.EndsWith (
					".zs2", StringComparison.OrdinalIgnoreCase) ||
					s.EndsWith (".sk", StringComparison.OrdinalIgnoreCase) ||
					s.EndsWith (".dat", StringComparison.OrdinalIgnoreCase)
				)) {
					try {
						byte[] fileBuf = PlatformInfo.FileReadAllBytes (fileName);
						for (int i = 0; i < keyItemList.Count; ++i) {
							// HasCont keeps each item to one container, and break gives each
							// container to one item. A container matching no certificate is
							// dropped.
							if (!keyItemList [i].HasCont () && keyItemList [i].SetCont (fileBuf, fileName)) {
								break;
							}
						}
					} catch (Exception) {
						;
					}
				}
				foreach (KeyItem item in keyItemList) {
					keysList.Add (item);
				}
			}
			return keysList;
		}

		/// <summary>
		/// Scans the .dat files in PlatformInfo.CertFolder. The first file that
		/// Core.Crypto.ConvertIITKey converts to a non-null key is recorded on the item, along with
		/// its original bytes and the password. File read errors are not caught here.
		/// </summary>
		public static bool FindIITKey (KeyItem item, string pass)
		{
			bool ret = false;
			foreach (var fileName in PlatformInfo.DirectoryGetFiles (PlatformInfo.CertFolder, "*.*", false).Where (
				s => s.EndsWith (".dat", StringComparison.OrdinalIgnoreCase))) {
				byte[] fileBuf = PlatformInfo.FileReadAllBytes (fileName);
				byte[] iitKey = Core.Crypto.ConvertIITKey (fileBuf, item.CertBuf, pass);
				if (iitKey != null) {
					item.setContFileName (fileName);
					item.IITOriginalKey = fileBuf;
					item.IITKey = iitKey;
					item.Pass = pass;
					ret = true;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// The SignBlock carries the certificate, the data, its hash and a detached signature. USC
		/// certificates get the USC_SIGN prefix ahead of the encoded block.
		/// </summary>
		public static byte[] SignData (byte[] data, ref KeyItem key, byte[] pass)
		{
			try {
				if (data == null || key == null || pass == null) {
					throw new Exception ("Wrong input parameter");
				}
				key.ConvertContToQL (pass);
				SignBlock sb = new SignBlock ();
				sb.cert = key.CertBuf;
				sb.data = data;
				sb.hash = CSP.HashBlockData (sb.data, sb.cert);
				sb.sign = CSP.SignExternalData (sb.data, key.ContBuf, pass, sb.cert);
				byte[] cryptData = sb.Encode ();
				if (key.IsUSCCertificate) {
					cryptData = Util.Concat (Envelope.USC_SIGN, cryptData);
				}
				return cryptData;
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return null;
		}

		/// <summary>
		/// Output is the UA1_SIGN header, the length written by WriteIntValue, and the CSP.SignData
		/// result. For example, a 300-byte signed blob is written as header, then 300, then the 300
		/// bytes.
		/// </summary>
		public static byte[] SignDataUA1 (byte[] data, ref KeyItem key, byte[] pass)
		{
			try {
				if (data == null || key == null || pass == null) {
					throw new Exception ("Wrong input parameter");
				}
				key.ConvertContToQL (pass);
				var sb = new SignBlock ();
				sb.cert = key.CertBuf;
				sb.data = data;
				sb.hash = CSP.HashBlockData (sb.data, sb.cert);
				sb.sign = CSP.SignExternalData (sb.data, key.ContBuf, pass, sb.cert);

				var signedData = CSP.SignData (data, key.ContBuf, pass, key.CertBuf);
				byte[] signDatat = null;
				using (var ms = new MemoryStream (Envelope.UA1_SIGN.Length + 4 + signedData.Length)) {
					using (var els = new EnvelopeOutputStream (ms)) {
						els.Write (Envelope.UA1_SIGN);
						els.WriteIntValue (signedData.Length);
						els.Write (signedData);
						// ToArray is taken inside the using block, before either stream is
						// disposed.
						signDatat = ms.ToArray ();
					}
				}
				return signDatat;

			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return null;
		}

		// add signature
		public static byte[] SignWorkflow (byte[] data, ref KeyItem key, byte[] pass)
		{
			try {
				if (data == null || key == null || pass == null) {
					throw new Exception ("Wrong input parameter");
				}
				key.ConvertContToQL (pass);
				var info = new UACADESInfo ();
				CADES cades = null;
				// Existing CMS signed data is opened as it is; any other input is signed into a
				// new CADES envelope with this key.
				int envelopeType = CSP.GetEnvelopeType (data);
				if (envelopeType == CmsSignedDataEnvelopeType) {
					cades = new CADES (data);
				} else {
					cades = new CADES (data, key.CertBuf, key.ContBuf, pass, info, true);
				}
				List<byte[]> certs;
				List<UATSInfo> arrUATSInfo;
				byte[] dataHash;
				// Signer certificates come from checking the original data. Each one whose subject
				// key identifier equals the key's has its signature removed, so re-signing
				// replaces the signer's earlier signature.
				var res = Core.Crypto.CadesCheckSign (data, out certs, out arrUATSInfo, out dataHash);
				if (res?.Code == CryptoServices.CPReturnCodes.USC_OK && certs != null && certs.Count > 0) {
					int ind = 0;
					int alreadyDeleted = 0;
					foreach (var cert in certs) {
						var ci = CSP.GetCertificateInfo (cert);
						if (ci.subjectKeyIdentifier == key.SubjectKeyId) {
							// Each removal shifts later signatures left, hence ind -
							// alreadyDeleted. For signers [A, K, B, K] and key K, index 1 is
							// removed, then index 3 - 1 = 2.
							cades.removeSignature (ind - alreadyDeleted, 1);
							++alreadyDeleted;
						}
						++ind;
					}
				}
				if (envelopeType == CmsSignedDataEnvelopeType) {
					cades.addSignature (key.CertBuf, key.ContBuf, pass, info, null);
				}

				return cades.getBytes ();
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return null;
		}

		/// <summary>
		/// Returns the CSP.SignData result with no extra envelope.
		/// </summary>
		public static byte[] SignP7S (byte[] data, ref KeyItem key, byte[] pass)
		{
			try {
				if (data == null || key == null || pass == null) {
					throw new Exception ("Wrong input parameter");
				}
				key.ConvertContToQL (pass);
				return CSP.SignData (data, key.ContBuf, pass, key.CertBuf);
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return null;
		}

		/// <summary>
		/// Produces a detached signature over the data.
		/// </summary>
		public static byte[] SignExternalData (byte[] data, ref KeyItem key, byte[] pass)
		{
			try {
				if (data == null || key == null || pass == null) {
					throw new Exception ("Wrong input parameter");
				}
				key.ConvertContToQL (pass);
				return CSP.SignExternalData (data, key.ContBuf, pass, key.CertBuf);
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return null;
		}

		/// <summary>
		/// The CryptBlock holds the recipient certificate, a hash of the plaintext computed against
		/// that certificate, and the ciphertext. USC keys get the USC_CRYPT prefix. The result is
		/// then wrapped with the sender's certificate in a CertCryptBlock.
		/// </summary>
		public static byte[] EncryptData (byte[] data, ref KeyItem key, byte[] pass, byte[] certRecipient)
		{
			try {
				if (data == null || key == null || pass == null || certRecipient == null) {
					throw new Exception ("Wrong input parameter");
				}
				key.ConvertContToQL (pass);
				CryptBlock cb = new CryptBlock ();
				cb.encryptionScheme = EncryptionSchemeDiaff;
				cb.cert = certRecipient;
				cb.hash = CSP.HashBlockData (data, cb.cert);
				cb.data = CSP.EncryptData (data, key.ContBuf, pass, cb.cert, null, (int)cb.encryptionScheme);
				byte[] cryptData = cb.Encode ();
				if (key.IsUSCCertificate) {
					cryptData = Util.Concat (Envelope.USC_CRYPT, cryptData);
				}
				CertCryptBlock ccb = new CertCryptBlock (key.CertBuf, cryptData);
				return ccb.Encode ();
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return null;
		}

		/// <summary>
		/// Returns the CSP.EncryptData result directly, without CryptBlock or CertCryptBlock
		/// wrapping.
		/// </summary>
		public static byte[] EncryptDataP7E (byte[] data, ref KeyItem key, byte[] pass, byte[] certRecipient)
		{
			try {
				if (data == null || key == null || pass == null || certRecipient == null) {
					throw new Exception ("Wrong input parameter");
				}
				key.ConvertContToQL (pass);
				return CSP.EncryptData (data, key.ContBuf, pass, certRecipient, null, EncryptionSchemeDiaff);
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return null;
		}

		/// <summary>
		/// Builds a temporary KeyItem, so the secret key must be a QLB or BZ container whose
		/// subject key identifier matches cert. "cert" and "sk" are only stored as file names;
		/// nothing here writes to them.
		/// </summary>
		public static byte[] EncryptData (byte[] data, byte[] cert, byte[] secretKey, byte[] pass, byte[] certRecipient)
		{
			try {
				if (data == null || cert == null || secretKey == null || pass == null || certRecipient == null) {
					throw new Exception ("Wrong input parameter");
				}
				KeyItem fk = new KeyItem (cert, "cert");
				if (!fk.SetCont (secretKey, "sk")) {
					throw new Exception ("Wrong key pair");
				}
				return EncryptData (data, ref fk, pass, certRecipient);
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return null;
		}

		/// <summary>
		/// Returns null, not the parsed content, when the parser reports the signature as
		/// unverified.
		/// </summary>
		public static byte[] GetOriginal (byte[] data, ref KeyItem key, byte[] pass)
		{
			try {
				if (data == null || key == null || pass == null) {
					throw new Exception ("Wrong input parameter");
				}
				key.ConvertContToQL (pass);
				EnvelopeParser ep = new EnvelopeParser (key.ContBuf, pass);
				byte[] originalData = ep.Parse (data, false, false, false, false, null);
				if (!ep.Verified) {
					throw new Exception ("Check signature error");
				}
				return originalData;
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return null;
		}

		/// <summary>
		/// With a seed, the base key is the GOST 34.311 hash of seed followed by key. Without one,
		/// key is copied into 32 zeroed bytes, so a 20-byte key leaves bytes 20 to 31 zero and a
		/// 40-byte key is cut to 32. Encrypted output is an 8-byte random IV, the gamma-encrypted
		/// data, then the MAC of the plaintext. With an 8-byte MAC, 100 input bytes become 116.
		/// </summary>
		public static byte[] Symmetric (byte[] data, bool encryption, byte[] key, byte[] seed)
		{
			byte[] baseKey = null;
			byte[] iv, mac, retData, ret;
			try {
				if (data == null || key == null) {
					throw new Exception ("Wrong input parameter");
				}
				// Decryption needs at least the 8-byte IV and the 8-byte MAC. Exactly 16 bytes
				// decrypts to an empty array.
				if (!encryption && data.Length < 16) {
					throw new Exception ("Wrong input parameter: data length wrong < 16");
				}
				if (seed != null) {
					Gost34311 gost34311 = new Gost34311 (null, null);
					gost34311.Update (seed, 0, seed.Length);
					gost34311.Update (key, 0, key.Length);
					baseKey = gost34311.Final ();
				} else {
					baseKey = new byte [32];
					Array.Copy (key, 0, baseKey, 0, key.Length <= 32 ? key.Length : 32);
				}
				if (encryption) {
					Gost28147MAC gost28147Mac = new Gost28147MAC (null, baseKey);
					gost28147Mac.processBuffer (data, 0, data.Length);
					mac = Utils.toByteArray (gost28147Mac.getMAC ());
					iv = RandomGenerator.Instance.NextBytes (8);
					retData = new byte [iv.Length + data.Length + mac.Length];
					Array.Copy (iv, 0, retData, 0, iv.Length);
					Array.Copy (data, 0, retData, iv.Length, data.Length);
					Gost28147Gamming gost28147Gamming = new Gost28147Gamming (null, baseKey, iv);
					// Only the data region after the IV is encrypted in place; the IV stays in
					// clear.
					gost28147Gamming.processBuffer (retData, iv.Length, data.Length);
					Array.Copy (mac, 0, retData, iv.Length + data.Length, mac.Length);
					ret = retData;
				} else {
					iv = new Byte[8];
					Array.Copy (data, 0, iv, 0, iv.Length);
					// The last 8 bytes are taken as the MAC. For example, 116 input bytes give a
					// 100-byte plaintext.
					retData = new Byte[data.Length - iv.Length - 8]; // 8 - MAC length
					Array.Copy (data, iv.Length, retData, 0, retData.Length);
					Gost28147Gamming gost28147Gamming = new Gost28147Gamming (null, baseKey, iv);
					gost28147Gamming.processBuffer (retData, 0, retData.Length);
					Gost28147MAC gost28147Mac = new Gost28147MAC (null, baseKey);
					gost28147Mac.processBuffer (retData, 0, retData.Length);
					// The MAC is recomputed over the decrypted plaintext and compared with the 8
					// bytes at offset 8 + plaintext length.
					if (!Utils.Equals (data, iv.Length + retData.Length, Utils.toByteArray (gost28147Mac.getMAC ()), 0, 8)) {
						throw new Exception ("Invalid MAC");
					}
					ret = retData;
				}
				return ret;
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return null;
		}

		/// <summary>
		/// Same as the seeded form, with the key used directly, truncated or zero-padded to 32
		/// bytes.
		/// </summary>
		public static byte[] Symmetric (byte[] data, bool encryption, byte[] key)
		{
			return Symmetric (data, encryption, key, null);
		}
	}
}
