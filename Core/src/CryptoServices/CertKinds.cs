using System;

namespace CryptoServices
{
    /// <summary>
    /// These are plain Int32 constants rather than an enum, so nothing limits the values passed
    /// where they are expected. 0 means etUnknown.
    /// </summary>
    public struct EnvelopeType
    {
        public const Int32 etUnknown        = 0;
        public const Int32 etSignedData     = 1;
        public const Int32 etEnvelopedData  = 2;
    }

    public enum OcspCertStatus
    {
            //Все ок
        Ok          = 0,
            //Сертификат запрошенного открытого ключа отозван
        Revoked     = 1,
            //Статус запрошенного сертификата неизвестен
        Unknown     = 2
    };
}
