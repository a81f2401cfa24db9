// Stands in for the back-end's contacts commands: address book, firm structure, contact detail and photo.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static Server.Call;

namespace Server
{
    static class LinkApi
    {
        public static void Map(Dictionary<string, Func<Call, object>> r)
        {
            r["/api/link/Contacts/GetFullInfoList"] = c => c.Require(Level.Firm) ??
                Ok(new JArray(Contacts(c).Where(x => !(c.Bool("ExcludDismiss") && (bool)x["Dismissed"])).Select(x => View(x, false))));
            r["/api/link/FirmStructure/GetList"] = c => c.Require(Level.Firm) ??
                Ok(new JArray(c.S.Items("pdr").Where(p => (long)p["FirmCd"] == c.Station.FirmCd).Select(p => { var v = (JObject)p.DeepClone(); v.Remove("FirmCd"); return v; })));
            r["/api/link/Contacts/GetDetail"] = c => c.Require(Level.Firm) ??
                (Contact(c) is JObject x ? Ok(new JArray(View(x, c.Bool("IncludePhoto")))) : Fail(404, "Контакт не знайдено"));
            r["/api/link/Contacts/GetPhoto"] = c => c.Require(Level.Firm) ?? SessionApi.Photo(Contact(c));
        }

        static IEnumerable<JObject> Contacts(Call c) => c.S.Items("contacts").Where(x => (long)x["FirmCd"] == c.Station.FirmCd);
        static JObject Contact(Call c) => Contacts(c).FirstOrDefault(x => (long)x["Rcd"] == c.Long("Rcd"));

        static JObject View(JObject contact, bool photo)
        {
            var v = (JObject)contact.DeepClone();
            v.Remove("FirmCd");
            v.Remove("Dismissed");
            if (!photo) v.Remove("Photo");
            return v;
        }
    }
}
