// Stands in for the back-end's side of the encrypted exchange: the same byte layout as the client's
// session cipher (IV(8) + GOST 28147 gamming of the data + MAC(8) over the plain data).
using System;
using System.Security.Cryptography;
using CSPLibNET;

namespace Server
{
    static class Symmetric
    {
        /// <summary>The session key is cut or zero-padded to 32 bytes. Null on a bad length or MAC.</summary>
        public static byte[] Run(byte[] data, bool encryption, byte[] key)
        {
            try
            {
                var baseKey = new byte[32];
                Array.Copy(key, baseKey, Math.Min(key.Length, 32));
                if (encryption)
                {
                    var mac = new Gost28147MAC(null, baseKey);
                    mac.processBuffer(data, 0, data.Length);
                    byte[] iv = RandomNumberGenerator.GetBytes(8);
                    var ret = new byte[8 + data.Length + 8];
                    Array.Copy(iv, ret, 8);
                    Array.Copy(data, 0, ret, 8, data.Length);
                    new Gost28147Gamming(null, baseKey, iv).processBuffer(ret, 8, data.Length);
                    Array.Copy(Utils.toByteArray(mac.getMAC()), 0, ret, 8 + data.Length, 8);
                    return ret;
                }
                if (data.Length < 16) return null;
                byte[] iv2 = new byte[8];
                Array.Copy(data, iv2, 8);
                byte[] plain = new byte[data.Length - 16];
                Array.Copy(data, 8, plain, 0, plain.Length);
                new Gost28147Gamming(null, baseKey, iv2).processBuffer(plain, 0, plain.Length);
                var check = new Gost28147MAC(null, baseKey);
                check.processBuffer(plain, 0, plain.Length);
                return Utils.Equals(data, 8 + plain.Length, Utils.toByteArray(check.getMAC()), 0, 8) ? plain : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
