// Stand-in for the password-block encoder library that derives the session key of the encrypted
// server exchange; the same rule is used by the client (Authorization) and the replacement server.
using System;
using System.Security.Cryptography;
using System.Text;

namespace IsPro.Hasher.PasswordEncoder
{
    public static class PasswordBlockEncoder
    {
        /// <summary>16-byte MD5 of the seed (4 little-endian bytes) followed by the UTF-8 bytes of data.</summary>
        public static byte[] PBL_MD5_CreateKey(uint seed, string data)
        {
            byte[] text = Encoding.UTF8.GetBytes(data ?? "");
            byte[] buf = new byte[4 + text.Length];
            buf[0] = (byte)seed; buf[1] = (byte)(seed >> 8); buf[2] = (byte)(seed >> 16); buf[3] = (byte)(seed >> 24);
            Array.Copy(text, 0, buf, 4, text.Length);
            return MD5.HashData(buf);
        }
    }
}
