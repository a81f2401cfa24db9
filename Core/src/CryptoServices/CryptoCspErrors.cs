/*
 * Maps integer CSP error codes to CPReturnCodes: CryptoLibErrors names the codes and
 * TranslateError switches on them. Only two codes get a specific result; every other listed code,
 * and any value not listed, becomes USC_INTERNAL_ERR.
 */
namespace CryptoServices
{
    static class CryptoCspErrors
    {
        /// <summary>
        /// Example: 1016 (BAD_PASSWORD) gives USC_BAD_PASSWORD, 2006 (ERROR_FORMAT) gives
        /// USC_BUFFER_CORRUPT, and 1015, 2009 or a negative value gives USC_INTERNAL_ERR.
        /// </summary>
        public static CPReturnCodes TranslateError(int cspError)
        {

            // The cases are grouped by error family, yet every group except two returns the same
            // code; giving one family its own result means changing only that group's return.
            switch (cspError)
            {
                   case CryptoLibErrors.BAD_KEYSTORAGE:
                       return CPReturnCodes.USC_INTERNAL_ERR;
                   case CryptoLibErrors.GOST28147_ERR_DKE_BAD:
                   case CryptoLibErrors.GOST34311_ERR_IV_BAD:
                   case CryptoLibErrors.GOST28147_ERR_MODE:
                       return CPReturnCodes.USC_INTERNAL_ERR;
                   case CryptoLibErrors.DSTU4145_ERR_P_NOT:
                   case CryptoLibErrors.DSTU4145_ERR_P_BAD:
                   case CryptoLibErrors.DSTU4145_ERR_N_NOT:
                   case CryptoLibErrors.DSTU4145_ERR_N_SIZE:
                   case CryptoLibErrors.DSTU4145_ERR_EC:
                   case CryptoLibErrors.DSTU4145_ERR_MOV:
                   case CryptoLibErrors.DSTU4145_ERR_M_BAD:
                   case CryptoLibErrors.DSTU4145_ERR_LEN:
                   case CryptoLibErrors.DSTU4145_ERR_A_BAD:
                   case CryptoLibErrors.DSTU4145_ERR_B_BAD:
                   case CryptoLibErrors.DSTU4145_ERR_LOOP:
                   case CryptoLibErrors.DSTU4145_ERR_HASH:
                   case CryptoLibErrors.DSTU4145_ERR_PARAM_ID:
                   case CryptoLibErrors.ECDH_ERR_UKM_BAD:
                       return CPReturnCodes.USC_INTERNAL_ERR;
                   // The only code that yields USC_BAD_PASSWORD.
                   case CryptoLibErrors.BAD_PASSWORD:
                       return CPReturnCodes.USC_BAD_PASSWORD;
                   case CryptoLibErrors.CYPHER_ERROR_MODE:
                   case CryptoLibErrors.ECDH_ERR_NO_PARAMS:
                   case CryptoLibErrors.ERROR_INTERNAL:
                   case CryptoLibErrors.NO_SIGNATURE:
                   case CryptoLibErrors.NO_INFO:
                   case CryptoLibErrors.WRONG_PARAMETERS:
                   case CryptoLibErrors.WRONG_MAC:
                   case CryptoLibErrors.WRONG_INDEX:
                       return CPReturnCodes.USC_INTERNAL_ERR;
                   // The only code that yields USC_BUFFER_CORRUPT.
                   case CryptoLibErrors.ERROR_FORMAT:
                       return CPReturnCodes.USC_BUFFER_CORRUPT;
                   case CryptoLibErrors.ERROR_SIGNEDDATA_FORMAT:
                   case CryptoLibErrors.WRONG_ENCRYPTION_SCHEME:
                   case CryptoLibErrors.NO_SIGNER_CERTIFICATE:
                   case CryptoLibErrors.NO_ORIGINATOR:
                   case CryptoLibErrors.NO_RECIPIENT:
                   case CryptoLibErrors.NO_CONTENT:
                   case CryptoLibErrors.WRONG_CONTENT:
                   case CryptoLibErrors.WRONG_SIGNER_PARAMETERS:
                   case CryptoLibErrors.WRONG_ENCRYPTION_PARAMETERS:
                   case CryptoLibErrors.WRONG_DIGEST:
                   case CryptoLibErrors.UNKNOWN_DIGEST:
                   case CryptoLibErrors.WRONG_PUBLIC_KEY_ALGORITHM:
                   case CryptoLibErrors.UNKNOWN_PUBLIC_KEY_ALGORITHM:
                   case CryptoLibErrors.WRONG_ENCRYPTION_ALGORITHM:
                   case CryptoLibErrors.UNKNOWN_ENCRYPTION_ALGORITHM:
                   case CryptoLibErrors.WRONG_PRIVATE_KEY_ALGORITHM:
                   case CryptoLibErrors.ERROR_CONTEXT:
                       return CPReturnCodes.USC_INTERNAL_ERR;
                   case CryptoLibErrors.ERROR_EVAL_HASH:
                   case CryptoLibErrors.ERROR_EVAL_SIGNATURE:
                   case CryptoLibErrors.ERROR_VERIFY_SIGNATURE:
                   case CryptoLibErrors.ERROR_DECRYPT:
                   case CryptoLibErrors.ERROR_ENCRYPT:
                   case CryptoLibErrors.ERROR_EVAL_SHAREDSECRET:
                   case CryptoLibErrors.ERROR_KEY_GENERATE:
                       return CPReturnCodes.USC_INTERNAL_ERR;
            }
            // Codes with no case, such as the unassigned 2009 or 2014, end here with the same
            // internal-error result as the grouped cases.
            return CPReturnCodes.USC_INTERNAL_ERR;
        }

        /// <summary>
        /// These must stay const, because switch case labels need compile-time constants, and must
        /// stay distinct, because two case labels with the same value do not compile.
        /// </summary>
        public static class CryptoLibErrors {
            /// <summary>
            /// The values fall in three ranges, 101–103, 1001–1021 and 2000–2048, each with gaps.
            /// </summary>
            public const int GOST28147_ERR_DKE_BAD = 101;
            public const int GOST34311_ERR_IV_BAD = 102;
            public const int GOST28147_ERR_MODE = 103;

            public const int DSTU4145_ERR_P_NOT = 1001;
            public const int DSTU4145_ERR_P_BAD = 1002;
            public const int DSTU4145_ERR_N_NOT = 1003;
            public const int DSTU4145_ERR_N_SIZE = 1004;
            public const int DSTU4145_ERR_EC = 1005;
            public const int DSTU4145_ERR_MOV = 1006;
            public const int DSTU4145_ERR_M_BAD = 1007;
            public const int DSTU4145_ERR_LEN = 1008;
            public const int DSTU4145_ERR_A_BAD = 1009;
            public const int DSTU4145_ERR_B_BAD = 1010;
            public const int DSTU4145_ERR_LOOP = 1011;
            public const int DSTU4145_ERR_HASH = 1012;
            public const int DSTU4145_ERR_PARAM_ID = 1013;
            public const int ECDH_ERR_UKM_BAD = 1014;
            /// <summary>
            /// BAD_KEYSTORAGE and BAD_PASSWORD sit in the same block as the curve errors, yet only
            /// BAD_PASSWORD gets its own mapping.
            /// </summary>
            public const int BAD_KEYSTORAGE = 1015;
            public const int BAD_PASSWORD = 1016;
            /// <summary>
            /// 1017–1019 are unassigned, so the block jumps from 1016 to 1020.
            /// </summary>
            public const int CYPHER_ERROR_MODE = 1020;
            public const int ECDH_ERR_NO_PARAMS = 1021;

            /// <summary>
            /// The 2000s block begins with general errors; 2006 is the one value in it with a
            /// mapping of its own.
            /// </summary>
            public const int ERROR_INTERNAL = 2000;
            public const int NO_SIGNATURE = 2001;
            public const int NO_INFO = 2002;
            public const int WRONG_PARAMETERS = 2003;
            public const int WRONG_MAC = 2004;
            public const int WRONG_INDEX = 2005;
            public const int ERROR_FORMAT = 2006;
            public const int ERROR_SIGNEDDATA_FORMAT = 2007;
            public const int WRONG_ENCRYPTION_SCHEME = 2008;
            /// <summary>
            /// 2009 is unassigned.
            /// </summary>
            public const int NO_SIGNER_CERTIFICATE = 2010;
            public const int NO_ORIGINATOR = 2011;
            public const int NO_RECIPIENT = 2012;
            public const int NO_CONTENT = 2013;
            /// <summary>
            /// 2014–2020 are unassigned.
            /// </summary>
            public const int WRONG_CONTENT = 2021;
            public const int WRONG_SIGNER_PARAMETERS = 2022;
            public const int WRONG_ENCRYPTION_PARAMETERS = 2023;
            public const int WRONG_DIGEST = 2024;
            public const int UNKNOWN_DIGEST = 2025;
            public const int WRONG_PUBLIC_KEY_ALGORITHM = 2026;
            public const int UNKNOWN_PUBLIC_KEY_ALGORITHM = 2027;
            public const int WRONG_ENCRYPTION_ALGORITHM = 2028;
            public const int UNKNOWN_ENCRYPTION_ALGORITHM = 2029;
            public const int WRONG_PRIVATE_KEY_ALGORITHM = 2030;
            /// <summary>
            /// 2031–2040 are unassigned. 2041–2048 are the failures of individual operations,
            /// though ERROR_CONTEXT at 2048 is switched on in an earlier group than its number
            /// suggests.
            /// </summary>
            public const int ERROR_EVAL_HASH = 2041;
            public const int ERROR_EVAL_SIGNATURE = 2042;
            public const int ERROR_VERIFY_SIGNATURE = 2043;
            public const int ERROR_DECRYPT = 2044;
            public const int ERROR_ENCRYPT = 2045;
            public const int ERROR_EVAL_SHAREDSECRET = 2046;
            public const int ERROR_KEY_GENERATE = 2047;
            public const int ERROR_CONTEXT  = 2048;
        }
    }
}
