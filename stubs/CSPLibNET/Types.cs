// Stand-in for the proprietary crypto library's API: the exception, the info types and the
// small helpers that Core calls.
using System;
using System.Text;

namespace CSPLibNET
{
	public class CryptoLibException : Exception
	{
		private readonly int code;

		public CryptoLibException (int code, string message = null) : base (message ?? ("Crypto library error " + code))
		{
			this.code = code;
		}

		public CryptoLibException (int code, string message, Exception inner) : base (message, inner)
		{
			this.code = code;
		}

		public int getErrorCode ()
		{
			return code;
		}
	}

	public static class Codec
	{
		public static string toHexString (byte[] data)
		{
			if (data == null)
				return "";
			var sb = new StringBuilder (data.Length * 2);
			foreach (byte b in data)
				sb.Append (b.ToString ("x2"));
			return sb.ToString ();
		}
	}

	public static class Utils
	{
		public static byte[] toByteArray (long v)
		{
			var ret = new byte [8];
			for (int i = 0; i < 8; i++)
				ret [i] = (byte)(v >> (8 * i));
			return ret;
		}

		public static bool Equals (byte[] a, int aOff, byte[] b, int bOff, int len)
		{
			if (a == null || b == null || aOff < 0 || bOff < 0 || len < 0 || a.Length - aOff < len || b.Length - bOff < len)
				return false;
			for (int i = 0; i < len; i++)
				if (a [aOff + i] != b [bOff + i])
					return false;
			return true;
		}
	}

	[Flags]
	public enum UAKeyUsage
	{
		UA_KU_KEY_AGREEMENT = 0x08,
		UA_KU_NONREPUDIATION = 0x40,
		UA_KU_DIGITAL_SIGNATURE = 0x80
	}

	[Flags]
	public enum UAKeyPurpose
	{
		UA_KP_DOCUMENT_SIGNING = 0x1
	}

	public enum UAOCSPCertificateStatus
	{
		UA_CERT_STATUS_GOOD,
		UA_CERT_STATUS_REVOKED,
		UA_CERT_STATUS_UNKNOWN
	}

	public class UASubjectInfo
	{
		public string commonName = "", surname = "", givenName = "", serialNumber = "", organizationName = "",
			organizationalUnitName = "", title = "", locality = "", province = "", postalCode = "", address = "",
			email = "", tel = "", qualifier = "", DRFO = "", EDRPOU = "";
	}

	public class UACertificateInfo
	{
		public string serialNumber = "", issuer = "", issuerID = "", subjectKeyIdentifier = "", authorityKeyIdentifier = "",
			validAfter = "", validBefore = "", accessOCSP = "", accessCaIssuers = "", accessTimeStamping = "",
			accessCaRepository = "", crlDistributionPoints = "", currencyCode = "";
		public int keyUsage, extKeyUsage, amount, exponent;
		public bool basicConstraints, limitValue;
		public UASubjectInfo subject = new UASubjectInfo ();
		internal bool qualified;

		public bool isQualified ()
		{
			return qualified;
		}
	}

	public class UARequestInfo
	{
		public int exponent, amount, keyUsage, extKeyUsage;
		public string currencyCode = "", subjectKeyIdentifier = "";
		public UASubjectInfo subject = new UASubjectInfo ();
		internal bool qualified, limitValue;

		public void setQualified (bool value)
		{
			qualified = value;
		}

		public void setLimitValue (bool value)
		{
			limitValue = value;
		}
	}

	public class ContRequestBlock
	{
		public byte[] cont;
		public byte[] request;
	}

	public class UATSInfo
	{
		public int status;
	}

	public class UAOCSPCertInfo
	{
		public string certID;
		public int certStatus;
		public string revocationDate;
		public int crlReason;
		public string thisUpdate;
		public byte[] issuerNameHash;
		public byte[] issuerKeyHash;
	}

	public class UAOCSPResponseInfo
	{
		public string certID;
		public int certStatus;
		public string revocationDate;
		public int crlReason;
		public string thisUpdate;
		public byte[] issuerNameHash;
		public byte[] issuerKeyHash;
	}
}
