/*
 * Gives the numeric result codes returned by a cryptographic token names, so calling code can
 * compare a result against a member and print it readably instead of handling raw integers.
 * Nothing in the enum converts or checks values: a raw result is simply cast to it. Members are
 * grouped by their high hex digit, with each block covering one area such as attributes, sessions
 * or keys.
 */
namespace CryptoServices
{
  /// <summary>
  /// Names and values follow the PKCS #11 CKR_ return codes, so a raw token result casts to the
  /// matching name. Only CKR_OK (0) means success. Values missing from the list, such as 0x4, still
  /// cast but print as numbers. The underlying type is int, so a raw value of 0x80000000 or above
  /// fits only through an unchecked cast.
  /// </summary>
  public enum CPTokenReturnCodes
  {
        /// <summary>
        /// As the zero member, CKR_OK is also default(CPTokenReturnCodes), so an enum field that
        /// was never assigned reads as success.
        /// </summary>
        CKR_OK = 0,
        /// <summary>
        /// CKR_CANCEL (0x1) and CKR_FUNCTION_CANCELED (0x50) are different codes, so a check for
        /// cancellation has to name both.
        /// </summary>
        CKR_CANCEL                      = 0x00000001,
        CKR_HOST_MEMORY                 = 0x00000002,
        CKR_SLOT_ID_INVALID             = 0x00000003,
        CKR_GENERAL_ERROR               = 0x00000005,
        CKR_FUNCTION_FAILED             = 0x00000006,
        CKR_ARGUMENTS_BAD               = 0x00000007,
        CKR_NO_EVENT                    = 0x00000008,
        CKR_NEED_TO_CREATE_THREADS      = 0x00000009,
        CKR_CANT_LOCK                   = 0x0000000A,
        /// <summary>
        /// From here on, each block of 0x10 covers one subject: 0x10 attributes, 0x20 input data,
        /// 0x30 the device, 0x40 encrypted data, 0x50 function calls, 0x60 keys, 0x70 mechanisms.
        /// </summary>
        CKR_ATTRIBUTE_READ_ONLY         = 0x00000010,
        CKR_ATTRIBUTE_SENSITIVE         = 0x00000011,
        CKR_ATTRIBUTE_TYPE_INVALID      = 0x00000012,
        CKR_ATTRIBUTE_VALUE_INVALID     = 0x00000013,
        CKR_DATA_INVALID                = 0x00000020,
        CKR_DATA_LEN_RANGE              = 0x00000021,
        CKR_DEVICE_ERROR                = 0x00000030,
        CKR_DEVICE_MEMORY               = 0x00000031,
        /// <summary>
        /// CKR_DEVICE_REMOVED (0x32) and CKR_TOKEN_NOT_PRESENT (0xE0) are separate codes, so a
        /// check for a missing token that tests only one of them misses the other.
        /// </summary>
        CKR_DEVICE_REMOVED              = 0x00000032,
        CKR_ENCRYPTED_DATA_INVALID      = 0x00000040,
        CKR_ENCRYPTED_DATA_LEN_RANGE    = 0x00000041,
        CKR_FUNCTION_CANCELED           = 0x00000050,
        CKR_FUNCTION_NOT_PARALLEL       = 0x00000051,
        CKR_FUNCTION_NOT_SUPPORTED      = 0x00000054,
        CKR_KEY_HANDLE_INVALID          = 0x00000060,
        CKR_KEY_SIZE_RANGE              = 0x00000062,
        CKR_KEY_TYPE_INCONSISTENT       = 0x00000063,
        CKR_KEY_NOT_NEEDED              = 0x00000064,
        CKR_KEY_CHANGED                 = 0x00000065,
        CKR_KEY_NEEDED                  = 0x00000066,
        CKR_KEY_INDIGESTIBLE            = 0x00000067,
        CKR_KEY_FUNCTION_NOT_PERMITTED  = 0x00000068,
        CKR_KEY_NOT_WRAPPABLE           = 0x00000069,
        CKR_KEY_UNEXTRACTABLE           = 0x0000006A,
        CKR_MECHANISM_INVALID           = 0x00000070,
        CKR_MECHANISM_PARAM_INVALID     = 0x00000071,
        CKR_OBJECT_HANDLE_INVALID       = 0x00000082,
        CKR_OPERATION_ACTIVE            = 0x00000090,
        CKR_OPERATION_NOT_INITIALIZED   = 0x00000091,
        /// <summary>
        /// 0xA0 to 0xA4 are all PIN results, so a check for a bad PIN that tests one code misses
        /// the others.
        /// </summary>
        CKR_PIN_INCORRECT               = 0x000000A0,
        CKR_PIN_INVALID                 = 0x000000A1,
        CKR_PIN_LEN_RANGE               = 0x000000A2,
        CKR_PIN_EXPIRED                 = 0x000000A3,
        CKR_PIN_LOCKED                  = 0x000000A4,
        /// <summary>
        /// The session block skips 0xB2, so a raw 0xB2 does not cast to any named session member.
        /// </summary>
        CKR_SESSION_CLOSED              = 0x000000B0,
        CKR_SESSION_COUNT               = 0x000000B1,
        CKR_SESSION_HANDLE_INVALID      = 0x000000B3,
        CKR_SESSION_PARALLEL_NOT_SUPPORTED = 0x000000B4,
        CKR_SESSION_READ_ONLY           = 0x000000B5,
        CKR_SESSION_EXISTS              = 0x000000B6,
        CKR_SESSION_READ_ONLY_EXISTS    = 0x000000B7,
        CKR_SESSION_READ_WRITE_SO_EXISTS    = 0x000000B8,
        CKR_SIGNATURE_INVALID           = 0x000000C0,
        CKR_SIGNATURE_LEN_RANGE         = 0x000000C1,
        CKR_TEMPLATE_INCOMPLETE         = 0x000000D0,
        CKR_TEMPLATE_INCONSISTENT       = 0x000000D1,
        CKR_TOKEN_NOT_PRESENT           = 0x000000E0,
        CKR_TOKEN_NOT_RECOGNIZED        = 0x000000E1,
        CKR_TOKEN_WRITE_PROTECTED       = 0x000000E2,
        /// <summary>
        /// The unwrapping-key codes (0xF0 to 0xF2) and the wrapping-key codes (0x113 to 0x115) are
        /// separate blocks, so handling a bad key in both directions means naming both.
        /// </summary>
        CKR_UNWRAPPING_KEY_HANDLE_INVALID       = 0x000000F0,
        CKR_UNWRAPPING_KEY_SIZE_RANGE           = 0x000000F1,
        CKR_UNWRAPPING_KEY_TYPE_INCONSISTENT    = 0x000000F2,
        /// <summary>
        /// Codes 0x100 to 0x105 describe login state rather than the PIN itself. For example,
        /// CKR_USER_ALREADY_LOGGED_IN reports an existing login, not a rejected PIN.
        /// </summary>
        CKR_USER_ALREADY_LOGGED_IN      = 0x00000100,
        CKR_USER_NOT_LOGGED_IN          = 0x00000101,
        CKR_USER_PIN_NOT_INITIALIZED    = 0x00000102,
        CKR_USER_TYPE_INVALID           = 0x00000103,
        CKR_USER_ANOTHER_ALREADY_LOGGED_IN  = 0x00000104,
        CKR_USER_TOO_MANY_TYPES         = 0x00000105,
        CKR_WRAPPED_KEY_INVALID         = 0x00000110,
        CKR_WRAPPED_KEY_LEN_RANGE       = 0x00000112,
        CKR_WRAPPING_KEY_HANDLE_INVALID = 0x00000113,
        CKR_WRAPPING_KEY_SIZE_RANGE     = 0x00000114,
        CKR_WRAPPING_KEY_TYPE_INCONSISTENT  = 0x00000115,
        CKR_RANDOM_SEED_NOT_SUPPORTED   = 0x00000120,
        CKR_RANDOM_NO_RNG               = 0x00000121,
        CKR_DOMAIN_PARAMS_INVALID       = 0x00000130,
        /// <summary>
        /// Under PKCS #11, this code means the output buffer was too short for the result, so the
        /// call can be repeated with a larger buffer.
        /// </summary>
        CKR_BUFFER_TOO_SMALL            = 0x00000150,
        CKR_SAVED_STATE_INVALID         = 0x00000160,
        CKR_INFORMATION_SENSITIVE       = 0x00000170,
        CKR_STATE_UNSAVEABLE            = 0x00000180,
        CKR_CRYPTOKI_NOT_INITIALIZED    = 0x00000190,
        CKR_CRYPTOKI_ALREADY_INITIALIZED    = 0x00000191,
        CKR_MUTEX_BAD                   = 0x000001A0,
        CKR_MUTEX_NOT_LOCKED            = 0x000001A1,
        CKR_NEW_PIN_MODE                = 0x000001B0,
        CKR_NEXT_OTP                    = 0x000001B1,
        CKR_FUNCTION_REJECTED           = 0x00000200,
        /// <summary>
        /// As an int, this member is -2147483648, the smallest int value. Every vendor code
        /// therefore sorts below CKR_OK, and a test such as (int)code &gt;= (int)CKR_VENDOR is true
        /// for every value; a vendor code has to be recognised by its top bit or its unsigned value
        /// instead.
        /// </summary>
        CKR_VENDOR                      = unchecked((int)0x80000000)
    };
}
