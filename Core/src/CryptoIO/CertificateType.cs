/*
 * Turns an extended-key-usage bit mask into one of the integer certificate-type codes declared
 * here, or enCertTypeUndef when none of the known bits is set.
 */
namespace CryptoIO
{
	public class CertificateType
	{
		// Тип сертификата

		// "Не определен"

		public const int enCertTypeUndef = -1;

		// "Директорский       (Константа: 0)"

		public const int enCertTypeDir = 0;

		// "Бухгалтерский      (Константа: 1)"

		public const int enCertTypeBuhg   = 1;

		// "Печать"

		public const int enCertTypeStamp  = 2;
	
		// "Служебный НЛ и НК  (Константа: 3)"

		public const int enCertTypeSgNlNk = 3;

		// "Административный регистратор (Константа: 5)"

		public const int enCertTypeAdmReg = 5;

		// "Сертификат физ.лица (Константа: 6)"

		public const int enCertTypePhys = 6;

		/// <summary>
		/// Each mask constant is one bit, from 0x10000 up to 0x200000, and pairs with one public
		/// type code.
		/// </summary>
		private const int ekuCertTypeDir    = 65536;   // 0x10000 = 65536
		private const int ekuCertTypeBuhg   = 131072;  // 0x20000 = 131072
		private const int ekuCertTypeStamp  = 262144;  // 0x40000 = 262144
		private const int ekuCertTypeSgNlNk = 524288;  // 0x80000 = 524288
		private const int ekuCertTypeAdmReg = 1048576; // 0x100000 = 1048576
		private const int ekuCertTypePhys   = 2097152; // 0x200000 = 2097152

		/// <summary>
		/// Tests the bits in a fixed order (Dir, Buhg, Stamp, SgNlNk, AdmReg, Phys) and returns on
		/// the first match. For example, 0x30000 has both the Dir and Buhg bits set, so it yields
		/// enCertTypeDir (0). A mask with none of the six bits set yields -1.
		/// </summary>
		public static int get(int ExtKeyUsage)
		{
			if( (ExtKeyUsage & ekuCertTypeDir) != 0 ) 
			{
				return enCertTypeDir;
			}
			if( (ExtKeyUsage & ekuCertTypeBuhg) != 0 )
			{
				return enCertTypeBuhg;
			}
			if( (ExtKeyUsage & ekuCertTypeStamp) != 0 ) 
			{
				return enCertTypeStamp;
			}
			if( (ExtKeyUsage & ekuCertTypeSgNlNk) != 0 ) 
			{
				return enCertTypeSgNlNk;
			}
			if( (ExtKeyUsage & ekuCertTypeAdmReg) != 0 ) 
			{
				return enCertTypeAdmReg;
			}
			if( (ExtKeyUsage & ekuCertTypePhys) != 0 ) 
			{
				return enCertTypePhys;
			}

			return enCertTypeUndef;
		}
	}
}
