/*
 * Holds one certificate, its matching private-key container and the subject details read from the
 * certificate. The certificate constructor fills the identity, validity and usage fields from
 * CSP.GetCertificateInfo. SetCont attaches a container only when the subject key identifier inside
 * it matches the certificate's. BZ-format containers are converted in place to QLB by
 * ConvertContToQL, which Check, ChangePass and the provider's key operations run before they use
 * the password. ChangePass wraps the re-encrypted container in a QLB envelope and writes it to the
 * container file name.
 */
using System;
using System.Text;
using CSPLibNET;
using Core;
using System.IO;
using System.Linq;

namespace CryptoIO
{
	public class KeyItem
	{
		private string id;
		private byte[] cert;
		private string certFileName;
		private string name;
		private string drfo;
		private string edrpou;
		private string orgName;
		private string subjKeyId;
		private int certType;
		private DateTime dateBeg;
		private DateTime dateEnd;
		private bool isCertUSC;
		private byte[] cont;
		private string contFileName;
		private bool isContBZ;
		private bool canCrypt;
		private bool canSign;
		
		/// <summary>
		/// isCertUSC is set when the certificate's issuerID begins with this prefix.
		/// </summary>
		static readonly string IssuerID_ACSK_USC = "UA-36865753-03";

		/// <summary>
		/// Check compares a CryptoLibException's error code with this value to report WRONG_PASS
		/// instead of ERROR_DATA.
		/// </summary>
		private const int CryptoLibErrorWrongPassword = 1016;
		/// <summary>
		/// 40 is 0x28, bits 0x08 and 0x20; canCrypt needs either one. 192 is 0xC0, bits 0x80 and
		/// 0x40; canSign needs both.
		/// </summary>
		private const int KeyUsageCrypt = 40;
		private const int KeyUsageSign = 192;

		/// <summary>
		/// ERROR_OVER is returned only when a non-library exception escapes the key check.
		/// </summary>
		public enum CheckResult
		{
			SUCCESS = 0,
			ERROR_DATA = 1,
			WRONG_PASS = 2,
			ERROR_OVER = 3
		}

		/// <summary>
		/// Copies through Util.GetClone. ASNBuffer is copied only when it is non-empty, so an empty
		/// source buffer leaves this one null. Pass, IITOriginalKey and IITKey are not assigned
		/// here and start out null.
		/// </summary>
		public KeyItem (KeyItem ki)
		{
			this.id = Util.GetClone(ki.id);
			this.cert = Util.GetClone(ki.cert);
			this.certFileName = Util.GetClone(ki.certFileName);
			this.name = Util.GetClone(ki.name);
			this.drfo = Util.GetClone(ki.drfo);
			this.edrpou = Util.GetClone(ki.edrpou);
			this.orgName = Util.GetClone(ki.orgName);
			this.subjKeyId = Util.GetClone(ki.subjKeyId);
			this.certType = ki.certType;
			this.dateBeg = Util.GetClone(ki.dateBeg);
			this.dateEnd = Util.GetClone(ki.dateEnd);
			this.isCertUSC = ki.isCertUSC;
			this.cont = ki.cont != null ? Util.GetClone(ki.cont) : null;
			this.contFileName = Util.GetClone(ki.contFileName);
			this.isContBZ = ki.isContBZ;
			this.canCrypt = ki.canCrypt;
			this.canSign = ki.canSign;
			this.IssuerID = ki.IssuerID;
			this.ContainerType = ki.ContainerType;
			if (ki.ASNBuffer != null && ki.ASNBuffer.Length != 0) {
				this.ASNBuffer = new byte [ki.ASNBuffer.Length];
				Array.Copy (ki.ASNBuffer, this.ASNBuffer, ki.ASNBuffer.Length);
			}
			this.SerialNumber = ki.SerialNumber;
		}

		public void setContFileName (string fn) {
			this.contFileName = fn;
		}
		
		/// <summary>
		/// Returns ERROR_DATA when the certificate or container is absent. A wrong password is
		/// reported as WRONG_PASS without logging. Other library errors are logged and give
		/// ERROR_DATA, and any other exception gives ERROR_OVER.
		/// </summary>
		public CheckResult Check (byte[] pass)
		{
			if (cont == null || cert == null) {
				return CheckResult.ERROR_DATA;
			}
			try {
				// The conversion needs the password and replaces cont in place, so CheckKeyPair
				// always sees a QLB-form container.
				ConvertContToQL (pass);
				if (CSP.CheckKeyPair (cert, cont, pass)) {
					return CheckResult.SUCCESS;
				}
				else {
					return CheckResult.ERROR_DATA;
				}
			}
			catch(CryptoLibException clException) {
				if (clException.getErrorCode () == CryptoLibErrorWrongPassword) {
					return CheckResult.WRONG_PASS;
				}
				else 
				{
					ErrorLogger.Log(clException);
					return CheckResult.ERROR_DATA;
				}
			}
			catch(Exception e) {
				ErrorLogger.Log (e);
			}
			return CheckResult.ERROR_OVER;
		}

		/// <summary>
		/// The steps run in order: convert, re-encrypt, wrap, write to contFileName, and only then
		/// replace cont. If the write throws, the in-memory container keeps the old password,
		/// matching the file. Returns false on any exception.
		/// </summary>
		public bool ChangePass (byte[] oldPass, byte[] newPass)
		{
			try {
				ConvertContToQL (oldPass);
				var retCont = CSP.ChangeKeystoragePassword (cont, oldPass, newPass);
				var zcont = GetNewZS2Cont (retCont);
				Core.Config.PlatformInfo.FileWriteAllBytes (this.contFileName, zcont);
				cont = Util.GetClone(retCont);
				return true;
			} catch (CryptoLibException clEx) {
				ErrorLogger.Log (clEx);
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
			}
			return false;
		}

		/// <summary>
		/// The id is the Base64 of the UTF-8 bytes of issuer followed by serialNumber. For example,
		/// issuer "A" and serial "1" give "A1", bytes 0x41 0x31, which encode to "QTE=".
		/// </summary>
		public KeyItem (byte[] cert, string fileName)
		{
			UACertificateInfo ci = CSP.GetCertificateInfo (cert);
			this.id = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(ci.issuer + ci.serialNumber));
			this.cert = Util.GetClone(cert);
			this.certFileName = Util.GetClone(fileName);
			// A certificate whose common name is this placeholder (compared case-insensitively)
			// takes the organization name as its display name.
			if (ci.subject.commonName.Equals("$$$NameOrg$$$", StringComparison.OrdinalIgnoreCase)) {
				this.name = Util.GetClone(ci.subject.organizationName);
			}
			else {
				this.name = Util.GetClone(ci.subject.commonName);
			}
			this.drfo = Util.GetClone(ci.subject.DRFO);
			this.edrpou = Util.GetClone(ci.subject.EDRPOU);
			// An empty DRFO falls back to the EDRPOU code.
			if (this.drfo.Length == 0) {
				this.drfo = this.edrpou;
			}
			this.orgName = Util.GetClone(ci.subject.organizationName);
			this.subjKeyId = Util.GetClone(ci.subjectKeyIdentifier);
			this.certType = GetCertType (ci);
			this.dateBeg = GetDateTime (ci.validAfter);
			this.dateEnd = GetDateTime (ci.validBefore);
			isCertUSC = ci.issuerID.Length >= IssuerID_ACSK_USC.Length && ci.issuerID.StartsWith (IssuerID_ACSK_USC);
			// keyUsage 0x08 sets canCrypt. keyUsage 0x80 alone leaves canSign false, because 0x80
			// & 0xC0 = 0x80, which is not equal to 0xC0.
			this.canCrypt = (ci.keyUsage & KeyUsageCrypt) != 0;
			this.canSign = (ci.keyUsage & KeyUsageSign) == KeyUsageSign;
			this.IssuerID = ci.issuerID;
			this.SerialNumber = Util.GetClone(ci.subject.serialNumber);
		}

		public bool HasCont ()
		{
			return cont != null;
		}

		/// <summary>
		/// Attaches the container without checking its header or key identifier, and leaves
		/// isContBZ unchanged.
		/// </summary>
		public void SetContBuf(byte[] data, string fileName)
		{
			this.cont = Util.GetClone(data);
			this.contFileName = fileName;
		}

		/// <summary>
		/// Expected layout: a QLB or BZ header, then a size-prefixed secret-key buffer, then a
		/// size-prefixed subject key identifier. The container is accepted only when the stored
		/// identifier matches the UTF-8 of this certificate's identifier over that identifier's
		/// byte length. Data without either header, or data that fails to parse, returns false and
		/// leaves the item unchanged.
		/// </summary>
		public bool SetCont (byte[] data, string fileName)
		{
			try {
				if (cert == null) {
					return false;
				}
				bool isBZ = false;
				int privateKeyHeaderLength = 0;
				// The QLB header is tested first. A BZ header marks the container for later
				// conversion by ConvertContToQL.
				if (Envelope.CheckSignature (Envelope.QLB_PRIVATE_KEY, data)) {
					privateKeyHeaderLength = Envelope.QLB_PRIVATE_KEY.Length;
				}
				else if (Envelope.CheckSignature (Envelope.BZ_PRIVATE_KEY, data)) {
					privateKeyHeaderLength = Envelope.BZ_PRIVATE_KEY.Length;
					isBZ = true;
				}
				else {
					return false;
				}
				using (var ms = new MemoryStream (data)) {
					using (var els = new EnvelopeInputStream (ms)) {
						els.SkipBytes (privateKeyHeaderLength);
						byte[] secretKeyBuf = els.ReadBufIntSize ();
						byte[] subjectKeyIdBuf = els.ReadBufIntSize ();
						byte[] subjectKeyIdBufWanted = System.Text.Encoding.UTF8.GetBytes(this.subjKeyId);
						if (Util.Equals (subjectKeyIdBuf, subjectKeyIdBufWanted, subjectKeyIdBufWanted.Length)) {
							this.cont = Util.GetClone (secretKeyBuf);
							this.isContBZ = isBZ;
							this.contFileName = Util.GetClone(fileName);
							return true;
						}
						return false;
					}
				}
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// Acts only when the container is BZ and both buffers are present. Clearing isContBZ
		/// afterwards makes further calls no-ops. Library exceptions, such as a wrong password,
		/// propagate to the caller.
		/// </summary>
		public void ConvertContToQL (byte[] pass)
		{
			if (isContBZ && cont != null && cert != null) {
				var newContBytes = CSP.ConvertOldContainer (cont, pass, null, cert);
				cont = Util.GetClone(newContBytes);
				this.isContBZ = false;
			}
		}

		/// <summary>
		/// Writes the QLB header, the size-prefixed container, the size-prefixed subjKeyId and then
		/// a semicolon-separated subject text. The stream capacity is only a starting size. If
		/// reading the certificate info throws CryptoLibException, the text record is left out and
		/// the envelope ends after subjKeyId.
		/// </summary>
		private byte[] GetNewZS2Cont (byte[] cont)
		{
			using (var ms = new MemoryStream (Envelope.QLB_PRIVATE_KEY.Length + cont.Length + 1024)) {
				using (var els = new EnvelopeOutputStream (ms)) {
					els.Write (Envelope.QLB_PRIVATE_KEY);
					els.WriteBufIntSize (cont);
					els.WriteStrIntSize (subjKeyId);
					try {
						UACertificateInfo ci = CSP.GetCertificateInfo (cert);
						// The CN field is surname, a space, then given name. For example, surname
						// "S" and given name "G" give "CN=S G;".
						string certText = new StringBuilder(1024)
							.Append ("CN=" + Util.GetStr (ci.subject.surname) + " "
								+ Util.GetStr (ci.subject.givenName) + ";")
							.Append ("T=" + Util.GetStr (ci.subject.title) + ";")
							.Append ("C=UA;")
							.Append ("O=" + Util.GetStr (ci.subject.organizationName) + ";")
							.Append ("OU=" + Util.GetStr (ci.subject.EDRPOU) + ";")
							.Append ("Qualifier=" + Util.GetStr (ci.subject.qualifier) + ";")
							.Append ("SN=" + Util.GetStr (ci.subject.surname) + ";")
							.Append ("GN=" + Util.GetStr (ci.subject.givenName) + ";")
							.Append ("Postal code=" + Util.GetStr (ci.subject.postalCode) + ";")
							.Append ("L=" + Util.GetStr (ci.subject.locality) + ";")
							.Append ("P=" + Util.GetStr (ci.subject.province) + ";")
							.Append ("Postal address=" + Util.GetStr (ci.subject.address) + ";")
							.Append ("Serial number=" + Util.GetStr (ci.subject.serialNumber) + ";").ToString ();
						els.WriteStrIntSize (certText);
					} catch (CryptoLibException) {
						;
					}
				}
				return ms.ToArray ();
			}
		}

		/// <summary>
		/// Applies the same QLB wrapping to a container supplied by the caller instead of this
		/// item's own.
		/// </summary>
		public byte[] GetZS2ContFromIIT (byte[] cont)
		{
			return GetNewZS2Cont (cont);
		}

		/// <summary>
		/// Reads the first twelve characters as two-digit year, month, day, hour, minute and
		/// second, and adds 2000 to the year, so "99" becomes 2099. Input that is too short or has
		/// non-numeric fields gives DateTime.MinValue. Out-of-range fields make the DateTime
		/// constructor throw, and that exception reaches the constructor's caller.
		/// </summary>
		private DateTime GetDateTime (string dt)
		{
			if (dt.Length >= 12
				&& int.TryParse (dt.Substring (0, 2), out int year)
				&& int.TryParse (dt.Substring (2, 2), out int month)
				&& int.TryParse (dt.Substring (4, 2), out int day)
				&& int.TryParse (dt.Substring (6, 2), out int hour)
				&& int.TryParse (dt.Substring (8, 2), out int minute)
				&& int.TryParse (dt.Substring (10, 2), out int second)) {
				return new DateTime (2000 + year, month, day, hour, minute, second);
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Extended-key-usage bits take priority. Otherwise the subject qualifier is parsed as an
		/// integer and returned unchecked: "3" gives 3, while "abc" or an empty qualifier gives -1.
		/// </summary>
		private int GetCertType (UACertificateInfo ci)
		{
			int ret = CertificateType.get (ci.extKeyUsage);
			if (ret != CertificateType.enCertTypeUndef) {
				return ret;
			}
			if (string.IsNullOrEmpty (ci.subject.qualifier)) {
				return CertificateType.enCertTypeUndef;
			}
			if (Int32.TryParse (ci.subject.qualifier, out ret)) {
				return ret;
			}
			return CertificateType.enCertTypeUndef;
		}

		public string Id {
			get { return id; }
		}

		public string Name {
			get { return name; }
		}

		public string DRFO {
			get { return drfo; }
		}

		public string EDRPOU {
			get { return edrpou; }
		}

		public string OrgName {
			get { return orgName; }
		}

		public int CertType {
			get { return certType; }
		}

		public byte[] CertBuf {
			get { return cert; }
		}

		public byte[] ContBuf {
			get { return cont; }
		}

		public DateTime DateTimeBeg {
			get { return dateBeg; }
		}

		public DateTime DateTimeEnd {
			get { return dateEnd; }
		}

		public string Pass { get; set; }

		public bool CanCrypt {
			get { return canCrypt; }
		}

		public bool CanSign {
			get { return canSign; }
		}

		public string CertFileName {
			get { return certFileName; }
		}

		/// <summary>
		/// Returns the certificate file name, the same value as CertFileName.
		/// </summary>
		public string FileName {
			get { return certFileName; }
		}

		public string KeyFileName {
			get { return contFileName; }
		}

		public string IssuerID { get; set; }

		public byte[] IITOriginalKey { get; set; }

		public byte[] IITKey { get; set; }

		public bool IsUSCCertificate {
			get { return isCertUSC; }
		}

		/// <summary>
		/// Replaces the first "FC_" (searched first) or else the first "FS_", matched
		/// case-insensitively anywhere in the stored name, with "_". For example, "dirFC_key.cer"
		/// becomes "dir_key.cer". Returns an empty string when neither marker is found.
		/// </summary>
		public string NormalizedFileName {
			get {
				string ret = "";
				int fcPos = certFileName.IndexOf("FC_", StringComparison.OrdinalIgnoreCase);
				int fsPos = certFileName.IndexOf("FS_", StringComparison.OrdinalIgnoreCase);
				if (fcPos >= 0) {
					ret = certFileName.Substring(0, fcPos) + "_" + certFileName.Substring(fcPos + 3);
				} else if (fsPos >= 0) {
					ret = certFileName.Substring(0, fsPos) + "_" + certFileName.Substring(fsPos + 3);
				}
				return ret;
			}
		}

		public pkContainerType ContainerType { get; set; }

		public byte[] ASNBuffer { get; set; }

		public string SubjectKeyId
		{
			get { return subjKeyId; }
		}

		public string SerialNumber { get; set; }

		/// <summary>
		/// Returns false when EDRPOU has ten or more characters or when either of its first two
		/// characters is not a digit; otherwise true. A null or empty EDRPOU also gives true. For
		/// example, "12345678" gives true, "1234567890" gives false and "AB1" gives false.
		/// </summary>
		public bool IsJur {
			get {
				if (!string.IsNullOrEmpty(edrpou)) {
					if (edrpou.Length >= 10) {
						return false;
					}
					char [] chrs = edrpou.ToCharArray();
					if (chrs.Length >= 1) {
                        if (!Char.IsDigit(chrs[0])) {
							return false;
						}
					}
					if (chrs.Length >= 2) {
                        if (!Char.IsDigit(chrs[1])) {
							return false;
						}
					}
				}
				return true;
			}
		}
	}
}
