// Stands in for the product's back-end: a small HTTP server on 127.0.0.1 that answers the commands
// the client sends, computed from the data it holds (seeded from seed.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class ServerApp
    {
        public static void Main(string[] args)
        {
            var app = Create(args);
            app.Start();
            Console.WriteLine("Listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }

        /// <summary>
        /// Options: --urls http://127.0.0.1:PORT (default 5080; loopback only), --seed PATH,
        /// --security 0|2 (2 = requests and replies in the encrypted crdata envelope).
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            string urls = Arg(args, "--urls") ?? "http://127.0.0.1:5080";
            foreach (var u in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string host = new Uri(u.Trim()).Host;
                if (host != "127.0.0.1" && host != "localhost")
                    throw new ArgumentException("Only 127.0.0.1 or localhost may be bound: " + u);
            }
            int security = int.Parse(Arg(args, "--security") ?? "0");
            if (security != 0 && security != 2) throw new ArgumentException("--security takes 0 or 2");
            var store = new Store(Arg(args, "--seed") ?? Path.Combine(AppContext.BaseDirectory, "seed.json"), security);

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = new string[0] });
            builder.WebHost.UseUrls(urls);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();

            var routes = new Dictionary<string, Func<Call, object>>(StringComparer.OrdinalIgnoreCase);
            SessionApi.Map(routes);
            WorkflowApi.Map(routes);
            CspApi.Map(routes);
            LinkApi.Map(routes);
            app.Run(ctx => Handle(ctx, store, routes));
            return app;
        }

        static string Arg(string[] args, string name)
        {
            int i = Array.IndexOf(args, name);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        static async Task Handle(HttpContext ctx, Store store, Dictionary<string, Func<Call, object>> routes)
        {
            if (!HttpMethods.IsPost(ctx.Request.Method)) { ctx.Response.StatusCode = 405; return; }
            if (!routes.TryGetValue(ctx.Request.Path.Value ?? "", out var handler)) { ctx.Response.StatusCode = 404; return; }
            string text;
            using (var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8)) text = await reader.ReadToEndAsync();
            var (status, reply) = Run(ctx, store, handler, text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = status == 200 ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
            await ctx.Response.WriteAsync(reply);
        }

        static (int, string) Run(HttpContext ctx, Store store, Func<Call, object> handler, string text)
        {
            lock (store)
            {
                var call = new Call(ctx, store, text);
                // The reply goes back in the form of the request, with the key the station had
                // when the request came (Signin and Register change it for the next request).
                byte[] key = null;
                var crdata = call.Body.GetValue("crdata", StringComparison.OrdinalIgnoreCase);
                if (crdata != null)
                {
                    key = call.Station?.Key;
                    try { call.Body = Parse(Encoding.UTF8.GetString(Symmetric.Run(Convert.FromBase64String((string)crdata), false, key))); }
                    catch (Exception) { return (400, "Cannot decrypt crdata"); }
                }
                string reply = JsonConvert.SerializeObject(handler(call));
                if (key != null)
                    reply = JsonConvert.SerializeObject(new { crdata = Symmetric.Run(Encoding.UTF8.GetBytes(reply), true, key) });
                return (200, reply);
            }
        }

        internal static JObject Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return new JObject();
            return JToken.Parse(text) as JObject ?? new JObject();
        }
    }

    public enum Level { None, Station, User, Firm, Worker }

    /// <summary>One request: its body, the station it names and the signed-in user.</summary>
    public class Call
    {
        public HttpContext Http;
        public Store S;
        public JObject Body;
        public Station Station;

        public Call(HttpContext http, Store store, string body)
        {
            Http = http; S = store; Body = ServerApp.Parse(body);
            string token = http.Request.Headers["sessiontoken"].ToString();
            if (string.IsNullOrEmpty(token)) token = http.Request.Cookies["station"];
            Station = string.IsNullOrEmpty(token) ? null : store.Stations.FirstOrDefault(s => s.Token == token);
        }

        /// <summary>The user bound to the station when the bearer token matches it.</summary>
        public JObject User
        {
            get
            {
                string auth = Http.Request.Headers["Authorization"].ToString();
                if (Station?.User == null || !auth.StartsWith("Bearer ") || auth.Substring(7).Trim() != Station.Bearer) return null;
                return Station.User;
            }
        }

        public long Worker => (long)User["WorkerRcd"];
        public long UserRcd => (long)User["Rcd"];

        /// <summary>Null when the session reaches the level, else the failure reply.</summary>
        public object Require(Level level)
        {
            if (level >= Level.Station && Station == null) return Fail(401, "Сесію не знайдено", 1);
            if (level >= Level.User && User == null) return Fail(401, "Сесію не знайдено", 1);
            if (level >= Level.Firm && Station.FirmCd == 0) return Fail(403, Errors.UnknownFirm, 0, "-1001");
            if (level >= Level.Worker && Worker == 0) return Fail(403, Errors.UnknownWorker, 0, "-1002");
            return null;
        }

        public JToken Get(string name) => Get(Body, name);
        public static JToken Get(JToken t, string name) => (t as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);
        public string Str(string name) { var v = Get(name); return v == null || v.Type == JTokenType.Null ? null : v.ToString(); }
        public long Long(string name) { var v = Get(name); return v == null || v.Type == JTokenType.Null ? 0 : Convert.ToInt64(((JValue)v).Value); }
        public bool Bool(string name) { var v = Get(name); return v != null && v.Type == JTokenType.Boolean && (bool)v; }

        public static object Ok(object data) => new { result = "1", message = "", data, statusCode = 200, userCode = 0 };
        public static object Fail(int status, string message, int userCode = 0, string result = "-1") =>
            new { result, message, data = (object)null, statusCode = status, userCode };
    }

    static class Errors
    {
        public const string UnknownFirm = "Підприємство не вибрано";
        public const string UnknownWorker = "Користувач не є працівником";
    }
}
