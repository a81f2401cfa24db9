/*
 * Static helpers that copy, compare, join and hex-format values for the crypto I/O code.
 */
using System;
using System.Text;

namespace CryptoIO
{
    class Util
    {

        public static byte[] GetClone(byte[] src)
        {
            return src != null ? (byte[])src.Clone() : null;
        }

        public static string GetClone(string src)
        {
            return new StringBuilder(src).ToString();
        }

        /// <summary>
        /// Rebuilt from whole fields, so sub-second ticks are lost and Kind becomes Unspecified:
        /// 12:00:05.750 copies as 12:00:05.
        /// </summary>
        public static DateTime GetClone(DateTime src)
        {
            return new DateTime(src.Year, src.Month, src.Day, src.Hour, src.Minute, src.Second);
        }

        /**
        * Сравнить буфера на равенство.
        * 
        * @param buf1 Буфер 1
        * @param buf2 Буфер 2
        * @return Результат сравнения.
        */
        public static bool Equals(byte[] buf1, byte[] buf2, int length)
        {
            // A null or too-short buffer gives false; with length 0 and two non-null arrays the
            // loop is skipped and the result is true.
            if (buf1 == null || buf2 == null || buf1.Length < length || buf2.Length < length)
            {
                return false;
            }
            for (int i = 0; i < length; i++)
            {
                if (buf1[i] != buf2[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool Equals(byte[] buf1, byte[] buf2)
        {
            // Two nulls are equal; one null or a length mismatch is not, otherwise every byte is
            // compared.
            if (buf1 == null && buf2 == null)
            {
                return true;
            }
            if (buf1 == null || buf2 == null || buf1.Length != buf2.Length)
            {
                return false;
            }
            return Equals(buf1, buf2, buf1.Length);
        }

        public static string GetStr(string src)
        {
            // Turns null into the empty string.
            return !String.IsNullOrEmpty(src) ? src : "";
        }

        /**
        * Объединить два буфера.
        * 
        * @param buf1 Первый буфер
        * @param buf2 Второй буфер
        * @return Результат объединения буферов.
        */
        public static byte[] Concat(byte[] buf1, byte[] buf2)
        {
            // Neither buffer may be null, since each Length is read without a check.
            byte[] arrConc = new byte[buf1.Length + buf2.Length];
            Buffer.BlockCopy(buf1, 0, arrConc, 0, buf1.Length);
            Buffer.BlockCopy(buf2, 0, arrConc, buf1.Length, buf2.Length);
            return arrConc;
        }

        public static string HexStrFromBytes(byte[] inBuf)
        {
            string outStr = string.Empty;

            for (int i = 0; i < inBuf.Length; i++)
            {
                // Base-16 conversion gives one digit for values under 16, so a zero is prepended:
                // {0x0A, 0xFF} yields "0AFF".
                string s = Convert.ToString(inBuf[i], 16).ToUpper();
                outStr += s.Length < 2 ? ("0" + s) : s;
            }

            return outStr;
        }
    }
}
