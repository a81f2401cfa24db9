/*
 * Holds ASCII type labels as byte arrays, each ending in a zero byte, so "DATA\0" is 5 bytes. The
 * arrays are public and writable, so a change to one is seen by every user.
 */
using System.Text;

namespace CryptoServices
{
    public static class USCBuffTypes
    {
        public static byte[] cCERTCRYPT = Encoding.ASCII.GetBytes("CERTCRYPT\0");
        public static byte[] cTRANSPORTABLE = Encoding.ASCII.GetBytes("TRANSPORTABLE\0");
        public static byte[] cPACKED_XML = Encoding.ASCII.GetBytes("PACKED_XML\0");
        public static byte[] cZPOSTTRANSPORTABLE = Encoding.ASCII.GetBytes("ZPOSTTRANSPORTABLE\0");
        public static byte[] cEDI_MEDOC_XCHG = Encoding.ASCII.GetBytes("MEDOC_XCHG\0");
        public static byte[] cEDI_DATA = Encoding.ASCII.GetBytes("DATA\0");
        public static byte[] cUNI_SIGN = Encoding.ASCII.GetBytes("UA1_SIGN\0");
        public static byte[] cUNI_CRYPT = Encoding.ASCII.GetBytes("UA1_CRYPT\0");
    }
}
