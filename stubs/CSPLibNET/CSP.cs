// Stand-in for the proprietary crypto library's API: the static entry points (certificates, key
// storage, PKCS#12/JKS, raw and CMS signing, enveloping, requests), backed by BouncyCastle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Nist;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X509.Qualified;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace CSPLibNET
{
	/// <summary>Helpers shared by the stand-in: error wrapping, key storage, certificates, names.</summary>
	internal static class Lib
	{
		internal const int BadKeyStorage = 1015, BadPassword = 1016, Internal = 2000, NoInfo = 2002,
			WrongParameters = 2003, WrongIndex = 2005, Format = 2006;
		internal const string DocumentSigning = "1.3.6.1.5.5.7.3.36";
		internal const string DrfoOid = "1.2.804.2.1.1.1.11.1.4.1.1", EdrpouOid = "1.2.804.2.1.1.1.11.1.4.2.1";
		internal static readonly SecureRandom Random = new SecureRandom ();

		/// <summary>Runs f and turns any exception but CryptoLibException into one with the given code.</summary>
		internal static T Run<T> (int code, Func<T> f)
		{
			try {
				return f ();
			} catch (CryptoLibException) {
				throw;
			} catch (Exception e) {
				throw new CryptoLibException (code, e.Message, e);
			}
		}

		internal static void Run (int code, Action f)
		{
			Run (code, () => { f (); return 0; });
		}

		/// <summary>The password as text (UTF-8), for PKCS#12 and JKS, which encode the characters themselves.</summary>
		internal static char[] Chars (byte[] pass)
		{
			return Encoding.UTF8.GetChars (pass ?? new byte [0]);
		}

		/// <summary>
		/// The password for PBES2: BC turns each char into one byte (and throws above 0xFF), so each
		/// UTF-8 byte becomes one char and PBKDF2 gets the UTF-8 bytes themselves.
		/// </summary>
		internal static char[] Pbes2Chars (byte[] pass)
		{
			return Encoding.Latin1.GetChars (pass ?? new byte [0]);
		}

		/// <summary>Key storage: DER PKCS#8 EncryptedPrivateKeyInfo, PBES2 with PBKDF2-HMAC-SHA256 and AES-256-CBC.</summary>
		internal static byte[] Seal (AsymmetricKeyParameter key, byte[] pass)
		{
			return Run (Internal, () => {
				var salt = new byte [16];
				Random.NextBytes (salt);
				return EncryptedPrivateKeyInfoFactory.CreateEncryptedPrivateKeyInfo (NistObjectIdentifiers.IdAes256Cbc,
					PkcsObjectIdentifiers.IdHmacWithSha256, Pbes2Chars (pass), salt, 2048, Random, key).GetEncoded ();
			});
		}

		internal static AsymmetricKeyParameter Open (byte[] cont, byte[] pass)
		{
			var enc = Run (BadKeyStorage, () => EncryptedPrivateKeyInfo.GetInstance (Asn1Object.FromByteArray (cont)));
			return Run (BadPassword, () => PrivateKeyFactory.CreateKey (PrivateKeyInfoFactory.CreatePrivateKeyInfo (Pbes2Chars (pass), enc)));
		}

		internal static X509Certificate Cert (byte[] data)
		{
			return Run (Format, () => new X509CertificateParser ().ReadCertificate (data)) ?? throw new CryptoLibException (Format, "Not a certificate");
		}

		internal static string SigAlg (AsymmetricKeyParameter key)
		{
			if (key is ECKeyParameters)
				return "SHA256WITHECDSA";
			if (key is RsaKeyParameters)
				return "SHA256WITHRSA";
			throw new CryptoLibException (2030, "Unsupported key algorithm " + key?.GetType ().Name);
		}

		internal static byte[] Sign (AsymmetricKeyParameter key, byte[] data)
		{
			return Run (2042, () => {
				var s = SignerUtilities.GetSigner (SigAlg (key));
				s.Init (true, key);
				s.BlockUpdate (data, 0, data.Length);
				return s.GenerateSignature ();
			});
		}

		internal static bool Verify (AsymmetricKeyParameter pub, byte[] data, byte[] sign)
		{
			try {
				var s = SignerUtilities.GetSigner (SigAlg (pub));
				s.Init (false, pub);
				s.BlockUpdate (data, 0, data.Length);
				return s.VerifySignature (sign);
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>The SKI extension, or else SHA-1 of the subject public-key bits (RFC 5280 method 1).</summary>
		internal static byte[] Ski (X509Certificate c)
		{
			var ski = SubjectKeyIdentifier.FromExtensions (c.CertificateStructure.TbsCertificate.Extensions);
			return ski != null ? ski.GetKeyIdentifier () : Ski (c.SubjectPublicKeyInfo);
		}

		internal static byte[] Ski (SubjectPublicKeyInfo spki)
		{
			return DigestUtilities.CalculateDigest ("SHA-1", spki.PublicKey.GetBytes ());
		}

		internal static string Time (DateTime t)
		{
			return t.ToUniversalTime ().ToString ("yyMMddHHmmss", CultureInfo.InvariantCulture) + "Z";
		}

		internal static string Str (Asn1Encodable e)
		{
			return e is IAsn1String s ? s.GetString () : e?.ToString () ?? "";
		}

		static readonly (DerObjectIdentifier oid, Func<UASubjectInfo, string> get, Action<UASubjectInfo, string> set)[] NameFields = {
			(X509Name.O, s => s.organizationName, (s, v) => s.organizationName = v),
			(X509Name.OU, s => s.organizationalUnitName, (s, v) => s.organizationalUnitName = v),
			(X509Name.T, s => s.title, (s, v) => s.title = v),
			(X509Name.CN, s => s.commonName, (s, v) => s.commonName = v),
			(X509Name.Surname, s => s.surname, (s, v) => s.surname = v),
			(X509Name.GivenName, s => s.givenName, (s, v) => s.givenName = v),
			(X509Name.SerialNumber, s => s.serialNumber, (s, v) => s.serialNumber = v),
			(X509Name.Street, s => s.address, (s, v) => s.address = v),
			(X509Name.L, s => s.locality, (s, v) => s.locality = v),
			(X509Name.ST, s => s.province, (s, v) => s.province = v),
			(X509Name.PostalCode, s => s.postalCode, (s, v) => s.postalCode = v),
			(X509Name.E, s => s.email, (s, v) => s.email = v),
			(X509Name.TelephoneNumber, s => s.tel, (s, v) => s.tel = v),
			(X509Name.DnQualifier, s => s.qualifier, (s, v) => s.qualifier = v),
		};

		internal static string Dn (X509Name name, DerObjectIdentifier oid)
		{
			var v = name.GetValueList (oid);
			return v.Count > 0 ? v [0] ?? "" : "";
		}

		/// <summary>Subject fields from the DN, DRFO/EDRPOU from SubjectDirectoryAttributes.</summary>
		internal static UASubjectInfo Subject (X509Name name, X509Extensions ext)
		{
			var s = new UASubjectInfo ();
			foreach (var f in NameFields)
				f.set (s, Dn (name, f.oid));
			var sda = ext?.GetExtension (X509Extensions.SubjectDirectoryAttributes);
			if (sda != null) {
				foreach (var a in SubjectDirectoryAttributes.GetInstance (sda.GetParsedValue ()).Attributes) {
					if (a.AttrType.Id == DrfoOid && a.AttrValues.Count > 0)
						s.DRFO = Str (a.AttrValues [0]);
					else if (a.AttrType.Id == EdrpouOid && a.AttrValues.Count > 0)
						s.EDRPOU = Str (a.AttrValues [0]);
				}
			}
			return s;
		}

		internal static X509Name Name (UASubjectInfo s)
		{
			var oids = new List<DerObjectIdentifier> ();
			var values = new List<string> ();
			foreach (var f in NameFields) {
				var v = f.get (s);
				if (!string.IsNullOrEmpty (v)) {
					oids.Add (f.oid);
					values.Add (v);
				}
			}
			return new X509Name (oids, values);
		}

		internal static string Uri (GeneralName n)
		{
			return n.TagNo == GeneralName.UniformResourceIdentifier ? Str (n.Name) : n.Name.ToString ();
		}

		internal static Pkcs12Store LoadPfx (byte[] pfx, byte[] pass)
		{
			var store = new Pkcs12StoreBuilder ().Build ();
			try {
				store.Load (new MemoryStream (pfx), Chars (pass));
			} catch (Exception e) {
				throw new CryptoLibException (IsWrongPassword (e) ? BadPassword : Format, e.Message, e);
			}
			return store;
		}

		internal static bool IsWrongPassword (Exception e)
		{
			return e is InvalidCipherTextException || (e.Message ?? "").IndexOf ("password", StringComparison.OrdinalIgnoreCase) >= 0;
		}

		/// <summary>The alias of the index-th key entry, aliases sorted.</summary>
		internal static string KeyAlias (Pkcs12Store store, int index)
		{
			var aliases = store.Aliases.Where (store.IsKeyEntry).OrderBy (a => a, StringComparer.Ordinal).ToList ();
			if (index < 0 || index >= aliases.Count)
				throw new CryptoLibException (WrongIndex, "No key entry " + index);
			return aliases [index];
		}
	}

	public static class CSP
	{
		public static UACertificateInfo GetCertificateInfo (byte[] cert)
		{
			var c = Lib.Cert (cert);
			return Lib.Run (Lib.Format, () => {
				var ci = new UACertificateInfo ();
				var ext = c.CertificateStructure.TbsCertificate.Extensions;
				ci.serialNumber = c.SerialNumber.ToString (16).ToUpperInvariant ();
				ci.issuer = c.IssuerDN.ToString ();
				ci.issuerID = Lib.Dn (c.IssuerDN, X509Name.SerialNumber);
				ci.subjectKeyIdentifier = Codec.toHexString (Lib.Ski (c));
				ci.validAfter = Lib.Time (c.NotBefore);
				ci.validBefore = Lib.Time (c.NotAfter);
				var ku = c.GetKeyUsage ();
				for (int i = 0; ku != null && i < ku.Length && i < 9; i++)
					if (ku [i])
						ci.keyUsage |= i < 8 ? 0x80 >> i : 0x8000;
				var eku = c.GetExtendedKeyUsage ();
				if (eku != null && eku.Any (o => o.Id == Lib.DocumentSigning))
					ci.extKeyUsage |= (int)UAKeyPurpose.UA_KP_DOCUMENT_SIGNING;
				ci.basicConstraints = c.GetBasicConstraints () != -1;
				ci.subject = Lib.Subject (c.SubjectDN, ext);
				if (ext == null)
					return ci;
				var aki = AuthorityKeyIdentifier.FromExtensions (ext)?.KeyIdentifier?.GetOctets ();
				if (aki != null)
					ci.authorityKeyIdentifier = Codec.toHexString (aki);
				foreach (var oid in new[] { X509Extensions.AuthorityInfoAccess, X509Extensions.SubjectInfoAccess }) {
					var e = ext.GetExtension (oid);
					if (e == null)
						continue;
					foreach (var ad in AuthorityInformationAccess.GetInstance (e.GetParsedValue ()).GetAccessDescriptions ()) {
						var uri = Lib.Uri (ad.AccessLocation);
						switch (ad.AccessMethod.Id) {
						case "1.3.6.1.5.5.7.48.1": ci.accessOCSP = ci.accessOCSP == "" ? uri : ci.accessOCSP; break;
						case "1.3.6.1.5.5.7.48.2": ci.accessCaIssuers = ci.accessCaIssuers == "" ? uri : ci.accessCaIssuers; break;
						case "1.3.6.1.5.5.7.48.3": ci.accessTimeStamping = ci.accessTimeStamping == "" ? uri : ci.accessTimeStamping; break;
						case "1.3.6.1.5.5.7.48.5": ci.accessCaRepository = ci.accessCaRepository == "" ? uri : ci.accessCaRepository; break;
						}
					}
				}
				var crl = ext.GetExtension (X509Extensions.CrlDistributionPoints);
				if (crl != null) {
					ci.crlDistributionPoints = CrlDistPoint.GetInstance (crl.GetParsedValue ()).GetDistributionPoints ()
						.Where (dp => dp.DistributionPointName?.Type == DistributionPointName.FullName)
						.SelectMany (dp => GeneralNames.GetInstance (dp.DistributionPointName.Name).GetNames ())
						.Select (Lib.Uri).FirstOrDefault () ?? "";
				}
				var qc = ext.GetExtension (X509Extensions.QCStatements);
				if (qc != null) {
					foreach (var st in Asn1Sequence.GetInstance (qc.GetParsedValue ())) {
						var q = QCStatement.GetInstance (st);
						if (q.StatementId.Equals (EtsiQCObjectIdentifiers.IdEtsiQcsQcCompliance)) {
							ci.qualified = true;
						} else if (q.StatementId.Equals (EtsiQCObjectIdentifiers.IdEtsiQcsLimitValue) && q.StatementInfo != null) {
							var mv = MonetaryValue.GetInstance (q.StatementInfo);
							ci.limitValue = true;
							ci.amount = mv.Amount.IntValue;
							ci.exponent = mv.Exponent.IntValue;
							ci.currencyCode = mv.Currency.IsAlphabetic ? mv.Currency.Alphabetic : mv.Currency.Numeric.ToString (CultureInfo.InvariantCulture);
						}
					}
				}
				return ci;
			});
		}

		/// <summary>Opens the storage (1016 on a wrong password), signs 32 random bytes and checks them with the certificate's key.</summary>
		public static bool CheckKeyPair (byte[] cert, byte[] cont, byte[] pass)
		{
			var c = Lib.Cert (cert);
			var key = Lib.Open (cont, pass);
			var data = new byte [32];
			Lib.Random.NextBytes (data);
			var sign = Lib.Sign (key, data);
			try {
				return Lib.Verify (c.GetPublicKey (), data, sign);
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>Null on a wrong password; otherwise the key sealed again under newPass with a new salt.</summary>
		public static byte[] ChangeKeystoragePassword (byte[] cont, byte[] oldPass, byte[] newPass)
		{
			AsymmetricKeyParameter key;
			try {
				key = Lib.Open (cont, oldPass);
			} catch (CryptoLibException e) when (e.getErrorCode () == Lib.BadPassword) {
				return null;
			}
			return Lib.Seal (key, newPass);
		}

		public static int PfxGetFileCount (byte[] pfx, byte[] pass, int kind)
		{
			var store = Lib.LoadPfx (pfx, pass);
			return store.Aliases.Count (store.IsKeyEntry);
		}

		public static byte[] PfxGetFile (byte[] pfx, byte[] pass, int kind, int index)
		{
			var store = Lib.LoadPfx (pfx, pass);
			var key = Lib.Run (Lib.Format, () => store.GetKey (Lib.KeyAlias (store, index)).Key);
			return Lib.Seal (key, pass);
		}

		public static byte[] PfxGetId (byte[] pfx, byte[] pass, int kind, int index)
		{
			var store = Lib.LoadPfx (pfx, pass);
			var cert = store.GetCertificate (Lib.KeyAlias (store, index))?.Certificate;
			if (cert == null)
				throw new CryptoLibException (Lib.NoInfo, "No certificate for key entry " + index);
			return Lib.Run (Lib.Format, () => Lib.Ski (cert));
		}

		/// <summary>Every key entry of the Java KeyStore, with its chain, into a PFX under the same password.</summary>
		public static byte[] ConvertPBKeyToPfx (byte[] jks, byte[] pass)
		{
			var chars = Lib.Chars (pass);
			var store = new JksStore ();
			try {
				store.Load (new MemoryStream (jks), chars);
			} catch (Exception e) {
				throw new CryptoLibException (Lib.IsWrongPassword (e) ? Lib.BadPassword : Lib.Format, e.Message, e);
			}
			return Lib.Run (Lib.Format, () => {
				var pfx = new Pkcs12StoreBuilder ().Build ();
				foreach (var alias in store.Aliases.Where (store.IsKeyEntry)) {
					var chain = (store.GetCertificateChain (alias) ?? new X509Certificate[0]).Select (x => new X509CertificateEntry (x)).ToArray ();
					pfx.SetKeyEntry (alias, new AsymmetricKeyEntry (store.GetKey (alias, chars)), chain);
				}
				using (var ms = new MemoryStream ()) {
					pfx.Save (ms, chars, Lib.Random);
					return ms.ToArray ();
				}
			});
		}

		/// <summary>The old (BZ) container wraps the same key storage as QL, so nothing changes.</summary>
		public static byte[] ConvertOldContainer (byte[] cont, byte[] pass, byte[] x, byte[] cert)
		{
			return cont;
		}

		/// <summary>The proprietary Key-6.dat format is not readable here.</summary>
		public static byte[][] ConvertIITContainerToQL (byte[] key, byte[] pass)
		{
			throw new CryptoLibException (Lib.Format, "Key-6 containers are not supported");
		}

		public static byte[][] ConvertIITContainerToUC (byte[] key, byte[] pass, byte[] cert)
		{
			throw new CryptoLibException (Lib.Format, "Key-6 containers are not supported");
		}

		/// <summary>GOST 34.311 (DKE S-box), 32 bytes.</summary>
		public static byte[] HashBlockData (byte[] data, byte[] cert)
		{
			return Gost34311.Hash (data);
		}

		public static byte[] SignExternalData (byte[] data, byte[] cont, byte[] pass, byte[] cert)
		{
			return Lib.Sign (Lib.Open (cont, pass), data ?? new byte [0]);
		}

		public static bool VerifyExternalData (byte[] data, byte[] sign, byte[] cert)
		{
			var c = Lib.Cert (cert);
			return Lib.Verify (Lib.Run (Lib.Format, () => c.GetPublicKey ()), data ?? new byte [0], sign ?? new byte [0]);
		}

		/// <summary>Attached CMS SignedData (p7s) with the signer's certificate.</summary>
		public static byte[] SignData (byte[] data, byte[] cont, byte[] pass, byte[] cert)
		{
			return new CADES (data, cert, cont, pass, null, true).getBytes ();
		}

		/// <summary>The DER of the index-th certificate, or null past the end.</summary>
		public static byte[] GetSignedDataCertificate (byte[] signed, int index)
		{
			return Lib.Run (Lib.Format, () => {
				var certs = new CmsSignedData (signed).GetCertificates ().EnumerateMatches (null).ToList ();
				return index >= 0 && index < certs.Count ? certs [index].GetEncoded () : null;
			});
		}

		public static byte[] GetSignedDataContent (byte[] signed)
		{
			return new CADES (signed).getContent ();
		}

		/// <summary>1 = SignedData, 2 = EnvelopedData, 0 otherwise. Never throws.</summary>
		public static int GetEnvelopeType (byte[] data)
		{
			try {
				var type = Org.BouncyCastle.Asn1.Cms.ContentInfo.GetInstance (Asn1Object.FromByteArray (data)).ContentType;
				if (type.Equals (CmsObjectIdentifiers.SignedData))
					return 1;
				if (type.Equals (CmsObjectIdentifiers.EnvelopedData))
					return 2;
			} catch (Exception) {
			}
			return 0;
		}

		/// <summary>CMS EnvelopedData: ECDH key agreement from the sender's EC key, or RSA key transport.</summary>
		public static byte[] EncryptData (byte[] data, byte[] cont, byte[] pass, byte[] recipientCert, byte[] ukm, int scheme)
		{
			var key = Lib.Open (cont, pass);
			var rc = Lib.Cert (recipientCert);
			return Lib.Run (2045, () => {
				var gen = new CmsEnvelopedDataGenerator (Lib.Random);
				if (key is ECPrivateKeyParameters ec) {
					var q = ec.Parameters.G.Multiply (ec.D).Normalize ();
					var pub = ec.PublicKeyParamSet != null ? new ECPublicKeyParameters (ec.AlgorithmName, q, ec.PublicKeyParamSet)
						: new ECPublicKeyParameters (ec.AlgorithmName, q, ec.Parameters);
					gen.AddKeyAgreementRecipient (CmsEnvelopedGenerator.ECDHSha1Kdf, ec, pub, rc, CmsEnvelopedGenerator.Aes128Wrap);
				} else {
					gen.AddKeyTransRecipient (rc);
				}
				return gen.Generate (new CmsProcessableByteArray (data), NistObjectIdentifiers.IdAes256Cbc).GetEncoded ();
			});
		}

		/// <summary>The content of the first recipient info that the key opens.</summary>
		public static byte[] DecryptData (byte[] data, byte[] cont, byte[] pass, byte[] senderCert, byte[] ukm)
		{
			var key = Lib.Open (cont, pass);
			var recipients = Lib.Run (Lib.Format, () => new CmsEnvelopedData (data).GetRecipientInfos ().GetRecipients ());
			foreach (var r in recipients) {
				try {
					return r.GetContent (key);
				} catch (Exception) {
				}
			}
			throw new CryptoLibException (2012, "No recipient for this key");
		}

		/// <summary>The subject (with DRFO/EDRPOU) and the subject key identifier of a PKCS#10 request.</summary>
		public static UARequestInfo GetUARequestInfo (byte[] request)
		{
			return Lib.Run (Lib.Format, () => {
				var req = new Pkcs10CertificationRequest (request);
				var ri = req.GetCertificationRequestInfo ();
				var info = new UARequestInfo ();
				info.subject = Lib.Subject (ri.Subject, req.GetRequestedExtensions ());
				info.subjectKeyIdentifier = Codec.toHexString (Lib.Ski (ri.SubjectPublicKeyInfo));
				return info;
			});
		}

		/// <summary>
		/// A new EC P-256 pair (exponent is ignored): cont is its key storage under pass, request a
		/// PKCS#10 request with the subject and an extensionRequest of KeyUsage, EKU and DRFO/EDRPOU.
		/// </summary>
		public static ContRequestBlock CreateSimpleCertRequest (UARequestInfo info, int exponent, byte[] pass)
		{
			if (info == null)
				throw new CryptoLibException (Lib.WrongParameters, "No request info");
			return Lib.Run (Lib.Internal, () => {
				var gen = new ECKeyPairGenerator ();
				gen.Init (new ECKeyGenerationParameters (SecObjectIdentifiers.SecP256r1, Lib.Random));
				var kp = gen.GenerateKeyPair ();
				var ext = new X509ExtensionsGenerator ();
				if (info.keyUsage != 0)
					ext.AddExtension (X509Extensions.KeyUsage, true, new KeyUsage (info.keyUsage));
				if ((info.extKeyUsage & (int)UAKeyPurpose.UA_KP_DOCUMENT_SIGNING) != 0)
					ext.AddExtension (X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage (new[] { new DerObjectIdentifier (Lib.DocumentSigning) }));
				var attrs = new List<AttributeX509> ();
				if (!string.IsNullOrEmpty (info.subject?.DRFO))
					attrs.Add (new AttributeX509 (new DerObjectIdentifier (Lib.DrfoOid), new DerSet (new DerPrintableString (info.subject.DRFO))));
				if (!string.IsNullOrEmpty (info.subject?.EDRPOU))
					attrs.Add (new AttributeX509 (new DerObjectIdentifier (Lib.EdrpouOid), new DerSet (new DerPrintableString (info.subject.EDRPOU))));
				if (attrs.Count > 0)
					ext.AddExtension (X509Extensions.SubjectDirectoryAttributes, false, new SubjectDirectoryAttributes (attrs));
				Asn1Set attributes = ext.IsEmpty ? new DerSet ()
					: new DerSet (new AttributePkcs (PkcsObjectIdentifiers.Pkcs9AtExtensionRequest, new DerSet (ext.Generate ())));
				var req = new Pkcs10CertificationRequest (new Asn1SignatureFactory ("SHA256WITHECDSA", kp.Private, Lib.Random),
					Lib.Name (info.subject ?? new UASubjectInfo ()), kp.Public, attributes);
				return new ContRequestBlock { cont = Lib.Seal (kp.Private, pass), request = req.GetEncoded () };
			});
		}

		/// <summary>Not reachable: the stand-in's CAdES carries no time stamps.</summary>
		public static UATSInfo GetTSResponseInfo (byte[] ts)
		{
			throw new CryptoLibException (Lib.NoInfo, "Time-stamp responses are not supported");
		}

		/// <summary>Not reachable: the stand-in's CAdES carries no OCSP responses.</summary>
		public static UAOCSPResponseInfo GetOCSPResponseInfo (byte[] ocsp)
		{
			throw new CryptoLibException (Lib.NoInfo, "OCSP responses are not supported");
		}

		public static bool CheckSignatureTSResponse (byte[] ts, byte[] cert)
		{
			return false;
		}
	}
}
