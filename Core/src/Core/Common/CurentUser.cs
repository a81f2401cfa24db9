/*
 * Process-wide session state kept in static members: station, keys, tokens, credentials, roles,
 * password rules and personal data of whoever is signed in. Any code can read or overwrite these
 * values, so there is exactly one current user per process. Setting authType notifies
 * ChangeAuthType subscribers, and DbKey derives its value from pwd on first read, so pwd must be
 * set before that read unless DbKey is assigned directly. The remaining classes describe roles
 * with their actions, the password policy and the user's contact data.
 */
using System.Collections.Generic;

namespace Core.Common
{
    public static class CurentUser
    {
        public static long CdSte = 0;
        public static string CdSteName = string.Empty;
        public static bool IsCript = false;
        public static int SecurityType;

        public static string sessionKey = string.Empty;
        public static string PCsessionKey = string.Empty;        
        public static string PCuserInn = string.Empty;        
        public static string PCSiteURL = string.Empty;
        public static bool PCSessionExpired = true;
        public static string sessionGuid = string.Empty;

        static string dbKey = string.Empty;

        private static string _Token;

        /// <summary>
        /// Plain wrapper over _Token with no checks or side effects.
        /// </summary>
        public static string Token
        {
            get { return _Token; }

            set
            {
                _Token = value;
            }
        }

        public static string SessionToken { get; set; }

        public static string name;
        public static int userRcd;
        public static long KpuRcd;
        public static long stationId;
        public static string userid;
        public static string pwd;
        public static int FirmID;
        public static bool isSet;
        public static bool IsDemo;
        public static List<string> Logins { get; set; }
        public static string DeviceUUID;
        static AuthType auth_type;
        public static event Events.Obj ChangeAuthType;
        public static TPassCfg passwordConfig { get; set; }
        public static List<RoleItem> roles;
        public static long PCKpuRcd;
        public static long PCKpuTn;
        public static bool ShowTips = false;
        public static bool ShowSetup = false;
        public static PersonalDataUser PersonalData { get; set; }

        /// <summary>
        /// Stores the new value before raising ChangeAuthType, so handlers that read authType see
        /// the new value; the event fires on every set, even when the value is unchanged.
        /// </summary>
        public static AuthType authType
        {
            get { return auth_type; }
            set
            {
                auth_type = value;
                if (ChangeAuthType != null)
                {
                    ChangeAuthType(value);
                }
            }
        }
        /// <summary>
        /// Server flag form of authType: "1" for Demo or Login, "0" for any other value.
        /// </summary>
        public static string authTypeServ
        {
            get
            {
                if (authType == AuthType.Demo) return "1";
                if (authType == AuthType.Login) return "1";

                return "0";
            }
        }

        /// <summary>
        /// Lazily cached key: while dbKey is null or empty the getter hashes pwd and keeps the
        /// result, so later changes to pwd do not alter it; assigning null or empty makes the next
        /// read hash the current pwd again.
        /// </summary>
        public static string DbKey
        {
            get
            {
                if (string.IsNullOrEmpty(dbKey)) dbKey = Crypto.Hash(pwd);//Преднамеренное затирание

                return dbKey;
            }
            set
            {
                dbKey = value;
            }
        }
    }

    public class RoleItem
    {
        public long id;
        public string cd;
        public string nm;
        public TRoleType tp;//атрибут типа РОЛИ: VIEW (0), MANAGE (1), CONFIG (2)
        public List<ActionItem> actions;//Закрепленные действия
    }

    public class ActionItem
    {
        public long id;
        public string cd;//обязательный код
        public string nm;//обязательное полное наименование
        public string shnm;//необязательное короткое наименование
    }

    /// <summary>
    /// Password policy given both as structured limits in rule and as a regular expression pattern
    /// in regex.
    /// </summary>
    public class TPassCfg
    {
        public PassStruct rule; //Структура
        public string regex; //Регулярное выражение
    }
    /// <summary>
    /// Параметры критериев определения сложности пароля
    /// </summary>
    public class PassStruct
    {
        /// <summary>
        /// Минимальная длина пароля
        /// </summary>
        public int MinLen;
        /// <summary>
        /// Максимальная длина пароля
        /// </summary>
        public int MaxLen;
        /// <summary>
        /// Минимальное кол-во цифр в пароле
        /// </summary>
        public int MinCntNumbers;
        /// <summary>
        /// Минимальное кол-во строчных букв в пароле
        /// </summary>
        public int MinCntLowerLetters;
        /// <summary>
        /// Минимальное кол-во прописных букв в пароле
        /// </summary>
        public int MinCntUpperLetters;

        /// <summary>
        /// Минимальное кол-во спецсимволов в пароле
        /// </summary>
        public int MinCntSpecChars;
    }

    public class PersonalDataUser
    {
        public string fnm { get; set; }
        public string lnm { get; set; }
        public string mnm { get; set; }
        public string tel { get; set; }
        public string code { get; set; }
        public string email { get; set; }
        public string skype { get; set; }
        public bool tel_confirm { get; set; }

    }
}
