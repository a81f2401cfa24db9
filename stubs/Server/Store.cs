// Stands in for the back-end's data: the seed (seed.json) held in memory, the registered stations,
// and the document rules (visibility, folders, route status) the workflow commands share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class Station
    {
        public long Id;
        public string Token;
        public JObject User;
        public string Bearer;
        public long FirmCd;
        public long UnitRcd;
        public string Language;
        /// <summary>Session key of the encrypted exchange; null in plain mode.</summary>
        public byte[] Key;
    }

    public class Store
    {
        public readonly JObject Seed;
        public readonly int Security;
        public readonly List<Station> Stations = new List<Station>();
        /// <summary>Signed targets ("a:&lt;attachment id&gt;" or "b:&lt;blank rcd&gt;") and their CMS envelopes.</summary>
        public readonly Dictionary<string, byte[]> Envelopes = new Dictionary<string, byte[]>();
        long nextStation, nextId = 100000;

        public Store(string seedPath, int security)
        {
            Seed = JObject.Parse(File.ReadAllText(seedPath));
            Security = security;
        }

        public long NextId() => ++nextId;
        public long NextStation() => ++nextStation;
        public IEnumerable<JObject> Items(string name) => ((JArray)Seed[name]).Cast<JObject>();
        public JObject Find(string name, string key, long value) => Items(name).FirstOrDefault(o => (long)o[key] == value);
        public JObject UserByRcd(long rcd) => Find("users", "Rcd", rcd);

        // ---- documents ----

        public static IEnumerable<JObject> Route(JObject d) => ((JArray)d["DocumentRoute"]).Cast<JObject>();
        public static int Stt(JToken t) => (int)t["Stt"];
        public static int Flow(JObject d) => (int)d["DocflowStatus"];
        static bool Own(JObject d, Call c) => (long)d["UserCodeCreated"] == c.UserRcd;

        public bool Visible(JObject d, Call c) =>
            (long)d["FirmCd"] == c.Station.FirmCd && (Own(d, c) || Route(d).Any(s => (long)s["Kpu_Rcd"] == c.Worker));

        public IEnumerable<JObject> VisibleDocs(Call c) => Items("documents").Where(d => Visible(d, c));
        public JObject Doc(Call c, long rcd) => VisibleDocs(c).FirstOrDefault(d => (long)d["Rcd"] == rcd);

        /// <summary>The worker's step among the waiting steps with the lowest RouteNum, if the document is on route.</summary>
        public static JObject CurrentStep(JObject d, long worker)
        {
            if (Flow(d) != 1) return null;
            var waiting = Route(d).Where(s => Stt(s) == 0).ToList();
            if (waiting.Count == 0) return null;
            long first = waiting.Min(s => (long)s["RouteNum"]);
            return waiting.FirstOrDefault(s => (long)s["RouteNum"] == first && (long)s["Kpu_Rcd"] == worker);
        }

        /// <summary>Folder membership by NodeType: AllDocuments=1, Recived=2, Sent=3, Project=4, Archive=5.</summary>
        public static bool InFolder(JObject d, int nodeType, Call c) => nodeType switch
        {
            1 => true,
            2 => CurrentStep(d, c.Worker) != null,
            3 => Own(d, c) && Flow(d) == 1,
            4 => Own(d, c) && Flow(d) == 0,
            5 => Flow(d) == 2,
            _ => false,
        };

        public static string StateText(int flow) => flow switch { 0 => "Проект", 1 => "На погодженні", 2 => "Погоджено", _ => "" };

        public static JObject Status(JObject d, Call c)
        {
            if (Own(d, c) && Flow(d) == 0) return new JObject { ["Rcd"] = 0, ["Code"] = "true", ["Name"] = "Відправити на погодження" };
            if (CurrentStep(d, c.Worker) != null) return new JObject { ["Rcd"] = 0, ["Code"] = "true", ["Name"] = "Погодити" };
            return new JObject { ["Rcd"] = Flow(d), ["Code"] = "false", ["Name"] = StateText(Flow(d)) };
        }

        /// <summary>The document as the client sees it: status computed, attachments without content.</summary>
        public JObject DocView(JObject d, Call c)
        {
            var v = (JObject)d.DeepClone();
            v.Remove("FirmCd");
            v["DocumentStatus"] = Status(d, c);
            foreach (JObject a in (JArray)v["AttachmentLinks"])
            {
                a.Remove("Content");
                a["Res"] = Envelopes.ContainsKey("a:" + a["Id"]) ? 1 : 0;
            }
            return v;
        }

        public void AddHistory(JObject d, long routeNum, int stt, string sttNm, Call c)
        {
            var h = (JObject)Seed["history"];
            string key = ((long)d["Rcd"]).ToString();
            if (h[key] == null) h[key] = new JArray();
            ((JArray)h[key]).Add(new JObject
            {
                ["Rcd"] = NextId(), ["DocRcd"] = d["Rcd"], ["RouteNum"] = routeNum, ["Stt"] = stt, ["SttNm"] = sttNm,
                ["Kpu_Rcd"] = c.Worker, ["Kpu_Fio"] = c.User["Fio"], ["SSW_DolNm"] = c.User["Job"], ["RouteDate"] = DateTime.Now,
            });
        }

        /// <summary>Sets a step's state, records it, and closes the route when no step is waiting.</summary>
        public void SetStep(JObject d, JObject step, int stt, Call c)
        {
            string name = stt switch { 0 => "Очікує", 1 => "Погоджено", _ => "Підписано" };
            step["Stt"] = stt;
            step["SttNm"] = name;
            step["RouteDate"] = DateTime.Now;
            AddHistory(d, (long)step["RouteNum"], stt, name, c);
            if (Flow(d) == 1 && !Route(d).Any(s => Stt(s) == 0)) d["DocflowStatus"] = 2;
            d["UserCodeChanged"] = c.UserRcd;
        }
    }
}
