using System.Security.Cryptography;

namespace Core.CryptoIO
{
    /// <summary>
    /// The 16-byte MD5 digest that Crypto.Hash encodes.
    /// </summary>
    public static class MD5Core
    {
        public static byte[] GetHash(byte[] input)
        {
            return MD5.HashData(input);
        }
    }
}
