// Stands in for the back-end's session commands: station registration, sign-in, firm and unit
// choice, language, password, ping and sign-out.
using System;
using System.Collections.Generic;
using System.Linq;
using IsPro.Hasher.PasswordEncoder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using static Server.Call;

namespace Server
{
    static class SessionApi
    {
        public static void Map(Dictionary<string, Func<Call, object>> r)
        {
            r["/api/sys/IsproSrv/GetSystemVersion"] = c => c.S.Seed["systemVersion"];
            r["/api/session/station/register"] = Register;
            r["/api/session/signin"] = Signin;
            r["/api/sys/users/GetAvailableFirms"] = c => c.Require(Level.User) ?? Ok(new JArray(c.S.Items("firms").Where(f => Firms(c.User).Contains((long)f["Cd"]))));
            r["/api/session/firm/signin"] = FirmSignin;
            r["/api/session/setlanguage"] = SetLanguage;
            r["/api/sys/isprosrv/GetUserLanguage"] = c => c.Require(Level.User) ?? Ok(c.Station.Language ?? (string)c.User["Language"] ?? "UA");
            r["/api/dictionaries/Common/StructuralUnit/GetAvailableToUserStructuralUnits"] = c => c.Require(Level.Firm) ?? Ok(new JArray(Units(c)));
            r["/api/session/structuralunit"] = SetUnit;
            r["/api/kdr/card/getpersonphoto"] = c => c.Require(Level.User) ??
                (c.Worker == 0 ? Fail(403, Errors.UnknownWorker, 0, "-1002") : Photo(c.S.Find("contacts", "Rcd", c.Worker)));
            r["/api/core/usermanagement/change-password"] = ChangePassword;
            r["/api/sys/IsProSrv/ping"] = Ping;
            r["/api/session/firm/signout"] = c => c.Require(Level.User) ?? SignoutFirm(c.Station);
            r["/api/session/signout"] = Signout;
            r["/api/session/station/deregister"] = c => { if (c.Station != null) c.S.Stations.Remove(c.Station); return Ok(null); };
        }

        static long[] Firms(JObject user) => ((JArray)user["Firms"]).Select(t => (long)t).ToArray();

        static IEnumerable<JObject> Units(Call c)
        {
            var allowed = (c.User["Units"] as JArray)?.Select(t => (long)t).ToArray();
            return c.S.Items("structuralUnits").Where(u => (long)u["FirmCd"] == c.Station.FirmCd && (allowed == null || allowed.Contains((long)u["Rcd"])));
        }

        static object Register(Call c)
        {
            long asked = c.Long("station");
            if (asked != 0 && c.S.Stations.Any(s => s.Id == asked)) return Fail(409, "Станція вже використовується", 2);
            var st = new Station { Id = c.S.NextStation(), Token = Guid.NewGuid().ToString("N") };
            if (c.S.Security == 2) st.Key = PasswordBlockEncoder.PBL_MD5_CreateKey((uint)st.Id, st.Id.ToString());
            c.S.Stations.Add(st);
            c.Http.Response.Cookies.Append("station", st.Token, new CookieOptions { Path = "/" });
            return Ok(new { Station = st.Id, SessionToken = st.Token, ConnectionSecurity = new { SecurityType = c.S.Security, SecurityPort = 0 } });
        }

        static object Signin(Call c)
        {
            if (c.Station == null) return Fail(401, "Сесію не знайдено", 1);
            string login = c.Str("Login") ?? "", pwd = c.Str("Password") ?? "";
            var user = c.S.Items("users").FirstOrDefault(u => string.Equals((string)u["Login"], login, StringComparison.OrdinalIgnoreCase));
            if (user == null || (string)user["Password"] != pwd) return Fail(401, "Невірний користувач / пароль", 3);
            if ((bool?)user["Blocked"] == true) return Fail(403, "Обліковий запис заблоковано", 5);
            var st = c.Station;
            st.User = user; st.Bearer = Guid.NewGuid().ToString("N"); st.FirmCd = 0; st.UnitRcd = 0;
            if (st.Key != null) st.Key = PasswordBlockEncoder.PBL_MD5_CreateKey((uint)(long)user["Rcd"], login + "#" + pwd);
            var u = new JObject();
            foreach (var name in new[] { "Rcd", "GroupRcd", "Login", "Fio", "Job", "WorkerRcd" }) u[name] = user[name];
            var a = (JObject)u.DeepClone();
            a["IsAdmin"] = user["IsAdmin"];
            a["Token"] = st.Bearer;
            a["user"] = u;
            return Ok(a);
        }

        static object FirmSignin(Call c)
        {
            var fail = c.Require(Level.User);
            if (fail != null) return fail;
            long cd = c.Long("Firm");
            var firm = c.S.Find("firms", "Cd", cd);
            if (firm == null || !Firms(c.User).Contains(cd)) return Fail(403, "Підприємство недоступне");
            c.Station.FirmCd = cd; c.Station.UnitRcd = 0;
            return Ok(new { Cd = cd, Name = firm["Name"] });
        }

        static object SetLanguage(Call c)
        {
            var fail = c.Require(Level.User);
            if (fail != null) return fail;
            string lang = c.Str("language");
            if (string.IsNullOrEmpty(lang)) return Fail(400, "Мову не вказано");
            c.Station.Language = lang;
            c.User["Language"] = lang;
            return Ok(null);
        }

        static object SetUnit(Call c)
        {
            var fail = c.Require(Level.Firm);
            if (fail != null) return fail;
            var unit = Units(c).FirstOrDefault(u => (long)u["Rcd"] == c.Long("structuralUnitRcd"));
            if (unit == null) return Fail(404, "Підрозділ не знайдено");
            c.Station.UnitRcd = (long)unit["Rcd"];
            return Ok(new { Rcd = unit["Rcd"], Name = unit["Name"] });
        }

        /// <summary>PersonPhoto of a contact, or data null with a message.</summary>
        public static object Photo(JObject contact)
        {
            if (contact?["Photo"] == null) return new { result = "-1", message = "Фото відсутнє", data = (object)null, statusCode = 404, userCode = 0 };
            long rcd = (long)contact["Rcd"];
            return Ok(new { PersonRcd = rcd, Ext = 1, ExtStr = "png", FN = rcd + ".png", Body = contact["Photo"] });
        }

        static object ChangePassword(Call c)
        {
            var fail = c.Require(Level.User);
            if (fail != null) return fail;
            if (!string.Equals(c.Str("login"), (string)c.User["Login"], StringComparison.OrdinalIgnoreCase)) return Fail(403, "Користувач не збігається");
            if (c.Str("oldPassword") != (string)c.User["Password"]) return Fail(403, "Невірний пароль");
            if (string.IsNullOrEmpty(c.Str("newPassword"))) return Fail(400, "Новий пароль порожній");
            c.User["Password"] = c.Str("newPassword");
            return Ok(null);
        }

        static object Ping(Call c)
        {
            var st = c.Station;
            int code = st == null || c.Long("aid") != st.Id ? 1 : st.User == null ? 4 : st.FirmCd == 0 ? 5 : 0;
            return new { code, text = new string[0] };
        }

        static object SignoutFirm(Station st)
        {
            st.FirmCd = 0; st.UnitRcd = 0;
            return Ok(null);
        }

        static object Signout(Call c)
        {
            var fail = c.Require(Level.User);
            if (fail != null) return fail;
            c.Station.User = null; c.Station.Bearer = null;
            return SignoutFirm(c.Station);
        }
    }
}
