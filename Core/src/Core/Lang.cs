using System;
using System.Globalization;

namespace Core
{
    public static class Lang
    {
        public const string RU = "RU";
        public const string UA = "UA";
        const int ID_UA = 1;
        const int ID_RU = 2;

        public static string[] Codes = new string[] { Lang.RU, Lang.UA };

        public static CultureInfo UACulture { get { return new CultureInfo("uk-UA"); } }

        /// <summary>
        /// This value is public and is not checked. Change(int) stores any number: with 3, Current
        /// reports UA, but Text with two arguments returns an empty string.
        /// </summary>
        public static int currentId = ID_UA;

        public static string Current
        {
            get
            {
                switch (currentId)
                {
                    case ID_UA: return UA;
                    case ID_RU: return RU;
                    default: return UA;
                }
            }
        }

        public static void Change() { Change(currentId == ID_UA ? ID_RU : ID_UA); }
        public static void Change(int lng) { currentId = lng; }

        /// <summary>
        /// Returns argument currentId - 1, so UA (1) takes the first argument and RU (2) the
        /// second. Three arguments lead with English, as in Array, so UA takes the second and RU
        /// the third. Too few arguments, or an id of 0 or below, gives an empty string.
        /// </summary>
        public static string Text(params string[] v)
        {
            try { return v.Length >= currentId ? v[v.Length > 2 ? currentId : currentId - 1] : string.Empty; }
            catch { return string.Empty; }
        }

        public static string[] Array(params string[][] v)
        {
            try { return v.Length > currentId ? v[currentId] : new string[0]; }
            catch { return new string[0]; }
        }

        public static bool IsChangeLanguage { get; set; }

        /// <summary>
        /// Prepends filler (cnt - s.Length) times: PadLeft("7", 3, "0") gives "007". A filler
        /// longer than one character can go past cnt. A longer s is returned unchanged, and a null
        /// s throws.
        /// </summary>
        public static string PadLeft(string s, int cnt, string filler)
        {
            string padding = "";
            for (int i = s.Length; i < cnt; i++)
            {
                padding = padding + filler;
            }
            return padding + s;
        }
    }
}
