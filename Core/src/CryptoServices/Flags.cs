using System;

namespace CryptoServices
{
    /// <summary>
    /// 0x10000 lies above every CPTokenReturnCodes value (the largest is 0x200) and every
    /// CPReturnCodes value (the largest is 106). A code ORed with it stays apart from both sets:
    /// 0xA0 | 0x10000 gives 0x100A0.
    /// </summary>
    public static class CPTokenMask
    {
        //используется для сообщений об ошибках
        public const Int32 Mask = 0x10000;
    };

    /// <summary>
    /// Bits 0x200 to 0x4000 are unused, so enKuDecipherOnly at 0x8000 stands apart from the rest.
    /// enKuDummy is -1 with every bit set, so HasFlag on it returns true for any member. enKuNone
    /// is 0, so HasFlag(enKuNone) is true for every value.
    /// </summary>
    [Serializable]
    [Flags] //флажки
    public enum TenKeyUsage
    {
        enKuNone              = 0,
        enKuDecipherOnly      = 0x8000,
        enKuEncipherOnly      = 0x1,
        enKuCRLSign           = 0x2,
        enKuKeyCertSign       = 0x4,          
        enKuKeyAgreement      = 0x8,          
        enKuDataEncipherment  = 0x10,          
        enKuKeyEncipherment   = 0x20,          
        enKuNonRepudiation    = 0x40,          
        enKuDigitalSignature  = 0x80,          
        enKuUnknown           = 0x100,         
        enKuDummy             = -1             
    };
    /// <summary>
    /// Uses the same numbers as TenKeyUsage, so a cast between the two keeps each bit's meaning. It
    /// has no [Flags], so a combined value prints as a number unless it equals one of the
    /// composites below.
    /// </summary>
    public enum TKeyUsage
    {
        kuNone              = 0,
        kuDecipherOnly      = 0x8000,
        kuEncipherOnly      = 0x1,
        kuCRLSign           = 0x2,
        kuKeyCertSign       = 0x4,
        kuKeyAgreement      = 0x8,
        kuDataEncipherment  = 0x10,
        kuKeyEncipherment   = 0x20,
        kuNonRepudiation    = 0x40,
        kuDigitalSignature  = 0x80,
        kuUnknown           = 0x100,
        kuDummy             = -1,

        /// <summary>
        /// Worked values: kuUserKey is 0x80 | 0x40 | 0x20 = 0xE0, kuCA is 0xC4 and kuCRL is 0xC2.
        /// </summary>
        kuUserKey           = kuDigitalSignature | kuNonRepudiation | kuKeyEncipherment,
        kuCA                = kuDigitalSignature | kuNonRepudiation | kuKeyCertSign,
        kuCRL               = kuDigitalSignature | kuNonRepudiation | kuCRLSign,

        /// <summary>
        /// 0x08 | 0x10 | 0x20 gives 0x38.
        /// </summary>
        kuAllEnciphermentApps = kuKeyAgreement | kuDataEncipherment | kuKeyEncipherment,
    };

    /// <summary>
    /// Values 0 to 9 are DSTU 4145 key roles. Values 10 to 23 pair a hash with RSA, with 1024 bits
    /// on even values and 2048 on odd ones (enSHA256_RSA_2048 is 19). Value 24 covers any other
    /// scheme.
    /// </summary>
    public enum TenSigningScheme
    {
        /// <summary>
        /// стамп СГ ДСТУ 4145
        /// </summary>
        enDSTU4145_PB0                  = 0,
        /// <summary>
        ///  цифровая подпись СГ ДСТУ 4145
        /// </summary>
        enDSTU4145_PB1                  = 1,
        /// <summary>
        /// цифровая подпись ЦС ДСТУ 4145
        /// </summary>
        enDSTU4145_PB2                  = 2,
        /// <summary>
        /// стамп ЦС ДСТУ 4145
        /// </summary>
        enDSTU4145_PB3                  = 3,
        /// <summary>
        /// мастер-ключи ДСТУ 4145
        /// </summary>
        enDSTU4145_PB4                  = 4,
        /// <summary>
        /// ключи шифrования ДСТУ 4145
        /// </summary>
        enDSTU4145_PB5                  = 5,
        /// <summary>
        /// ключи ключей ДСТУ 4145
        /// </summary>
        enDSTU4145_PB6                  = 6,
        /// <summary>
        /// ключи сертификации ДСТУ 4145
        /// </summary>
        enDSTU4145_PB7                  = 7,
        /// <summary>
        /// инициирующие ключи ДСТУ 4145
        /// </summary>
        enDSTU4145_PB8                  = 8,
        /// <summary>
        /// ключи из DST17007
        /// </summary>
        enDSTU4145_PB9                  = 9,

        enMD2_RSA_1024                  = 10,
        enMD2_RSA_2048                  = 11,
        enMD4_RSA_1024                  = 12,
        enMD4_RSA_2048                  = 13,
        enMD5_RSA_1024                  = 14,
        enMD5_RSA_2048                  = 15,
        
        /// <summary>
        /// стамп ЮЛ с алгоритмом RSA
        /// </summary>
        enSHA1_RSA_1024                 = 16,
        /// <summary>
        /// стамп ЦС с алгоритмом RSA
        /// </summary>
        enSHA1_RSA_2048                 = 17,
        enSHA256_RSA_1024               = 18,
        enSHA256_RSA_2048               = 19,
        enSHA384_RSA_1024               = 20,
        enSHA384_RSA_2048               = 21,

        /// <summary>
        /// стамп СГ с алгоритмом RSA
        /// </summary>
        enSHA512_RSA_1024               = 22,
        /// <summary>
        /// ключи ДКПО с алгоритмом RSA
        /// </summary>
        enSHA512_RSA_2048               = 23,

        enOTHER_SCHEME                  = 24
    };

    /// <summary>
    /// enPK_Dummy is -1, outside the 0 to 2 range of the named algorithms.
    /// </summary>
    public enum TenPublicKeyAlgorithm
    {
        enDSTU4145_ALG = 0,
        enRSA_ALG = 1,
        enOTHER_ALG = 2,
        enPK_Dummy = -1
    };

    /// <summary>
    /// Usage bits run from 0x1 to 0x200. ekuCertTypes (0xFF0000) masks the certificate-type bits,
    /// so (ekuAuthClient | ekuCertTypeStamp) &amp; ekuCertTypes gives 0x40000. Within that mask
    /// 0x400000 has no name. Without [Flags], combinations print as numbers.
    /// </summary>
    public enum TExtKeyUsage
    {
        ekuNone = 0,
        ekuDef = 0x1,
        ekuOCSP = 0x2,
        ekuTSP = 0x4,
        ekuAuthServer = 0x8,
        ekuAuthClient = 0x10,
        ekuAuthCode = 0x20,
        ekuAuthEmail = 0x40,
        ekuOrgStamp = 0x80,
        ekuRegClaim = 0x100,
        ekuAnyUsage = 0x200,
        ekuCertTypeDir = 0x10000,
        ekuCertTypeBuhg = 0x20000,
        ekuCertTypeStamp = 0x40000,
        ekuCertTypeSgNlNk = 0x80000,
        ekuCertTypeAdmReg = 0x100000,
        ekuCertTypes = 0xFF0000,
        ekuCertTypePhys = 0x200000,
        ekuCertType7 = 0x800000,
        ekuDummy = -1
    };

    /// <summary>
    /// Bits are tested with &amp;. A slot value of 0x3 holds a removable device with a token
    /// present.
    /// </summary>
    public static class UADonglesSlotFlags
    {
	    //слот содержит устройство
	    public const Int32 UADonglesSlotFlags_TokenPresent = 0x00000001;
	    //устройство возможно удалить
	    public const Int32 UADonglesSlotFlags_RemovableDevice = 0x00000002;
	    //аппаратная реализация алгоритмов
	    public const Int32 UADonglesSlotFlags_HwSlot = 0x00000004;
    };
    /// <summary>
    /// The user PIN state bits run from 0x10000 to 0x80000. The administrator (So) bits repeat the
    /// same four in the same order, four bits higher: SoPinLocked is UserPinLocked &lt;&lt; 4, or
    /// 0x400000. 0x10 and 0x80 are unassigned.
    /// </summary>
    public static class UADonglesTokenFlags
    {
	    //устройство имеет встроенный датчик случайных чисел
        public const Int32 UADonglesTokenFlags_Rng                      = 0x00000001; 
	    //устройство защищено от записи
	    public const Int32 UADonglesTokenFlags_WriteProtected           = 0x00000002; 
	    //требуется аутенфикация пользователя для доступа к ресурсам  
	    public const Int32 UADonglesTokenFlags_LoginRequired            = 0x00000004; 
	    //Установлен пользовательский пароль, это может означать, что пароль по-умолчанию
	    //был сменен
	    public const Int32 UADonglesTokenFlags_UserPinInitialized       = 0x00000008; 
	    //флаг используется для внутренних операций
	    //показывает что повторная печать процесса генерации ключей не
	    //требуется
	    public const Int32 UADonglesTokenFlags_RestoreKeyNotNeeded      = 0x00000020; 
	    //часы на устройстве
	    public const Int32 UADonglesTokenFlags_ClockOnToken             = 0x00000040; 
        //защищенный канал ввода пароля
        public const Int32 UADonglesTokenFlags_ProtectedAuthenticationPath  = 0x00000100; 
	    //две криптографические операции могут выполняться одновременно
	    public const Int32 UADonglesTokenFlags_DualCryptoOperations         = 0x00000200; 
	    //устройство было инициализовано, т.е. установлена метка
	    public const Int32 UADonglesTokenFlags_TokenInitialized             = 0x00000400; 
	    //вторичная аутентификацяи
	    public const Int32 UADonglesTokenFlags_SecondaryAuthentication      = 0x00000800; 
	    //последний вход в систему пользователя окончился неудачей.
	    //Если в течении некоторого
	    //времени падает последний вход и не происходит удачного входа, то
	    //рекомендуется блокировать устройство, поскольку весьма возможно
	    //идет попытка несанкционированного доступа
	    public const Int32 UADonglesTokenFlags_UserPinCountLow              = 0x00010000; 
	    //последний вход в устройство окончился неудачей и
	    //следующая неудачная попытка входа приведет к блокировке
	    //устройства
	    public const Int32 UADonglesTokenFlags_UserPinFinalTry              = 0x00020000; 
	    //пользователь заблокирован
	    public const Int32 UADonglesTokenFlags_UserPinLocked                = 0x00040000; 
	    //пароль пользователя подлежит изменению, это устанавливает
	    //администратор при блокировке, например пароль пользователя
	    //подбирался
	    public const Int32 UADonglesTokenFlags_UserPinToBeChanged           = 0x00080000; 
	    //последний вход администратора устройства окончился неудачей. Если в течении некоторого
	    //времени падает последний вход и не происходит удачного входа, то
	    //рекомендуется блокировать устройство, поскольку весьма возможно
	    //идет попытка несанкционированного доступа
	    public const Int32 UADonglesTokenFlags_SoPinCountLow                = 0x00100000; 
	    //последний вход администратора в устройство окончился неудачей и
	    //следующая неудачная попытка входа приведет к блокировке
	    //устройства
	    public const Int32 UADonglesTokenFlags_SoPinFinalTry                = 0x00200000; 
	    //устройство заблокировано администратором
	    public const Int32 UADonglesTokenFlags_SoPinLocked                  = 0x00400000; 
	    //пароль администратора подлежит изменению
	    public const Int32 UADonglesTokenFlags_SoPinToBeChanged             = 0x00800000;
    };
}
