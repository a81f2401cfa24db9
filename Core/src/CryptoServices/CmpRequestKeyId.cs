/*
 * Declares a sequential, byte-packed record that the marshaler maps field by field: three ints,
 * three 32-byte inline arrays and three more ints, 120 bytes in all.
 */
using System.Runtime.InteropServices;

namespace CryptoServices
{
    /// <summary>
    /// Pack = 1 removes padding, so offsets are fixed: the first array starts at byte 12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class CmpRequestKeyId
    {
        // Код объекта CmpRequestKeyId (0)
        public int Code;
        public int UnknownIITCode1;
        // Количество сертификатов
        public int CertCount;
        // SubjectKeyIdentifier первого сертификата
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] SubjectKeyIdentifier1;
        // SubjectKeyIdentifier второго сертификата
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] SubjectKeyIdentifier2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] UnknownIITBuffer1;
        public int UnknownIITCode2;
        public int UnknownIITCode3;
        public int UnknownIITCode4;
    }
}
