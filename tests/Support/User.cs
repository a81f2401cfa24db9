using System;
using System.IO;
using System.Linq;
using DroidHost;
using GalleVio.Droid;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program as a user runs it: started from MainActivity in a new app folder, as stubs/DroidHost starts it,
    /// and driven through the host's text screen ("tap TEXT", "type FIELD=TEXT", "back"); with the replacement
    /// back-end on a free loopback port when online.
    /// </summary>
    public sealed class User : IDisposable
    {
        public readonly MainActivity Activity;
        public readonly TextScreen Screen;
        public readonly string Folder;
        public readonly WebApplication Server;
        public string Shown;

        public User(bool online = false, string folder = null)
        {
            if (online)
            {
                Server = global::Server.ServerApp.Create(new[] { "--urls", "http://127.0.0.1:0" });
                Server.StartAsync().Wait();
            }
            Activity = MainLoop.StartProgram(folder);
            Folder = Environment.GetEnvironmentVariable("HOME");
            Screen = new TextScreen(Activity);
            Screen.Attach();
        }

        public string Url => Server.Urls.First();

        /// <summary>Runs the commands one after another and returns the screen the last one leads to.</summary>
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
                Shown = Screen.Do(command);
            return Shown;
        }

        /// <summary>Logs in on the login page: online as login/login against the server, else "demo" or "offline".</summary>
        public string Login(string login = "demo") => Server == null
            ? Do(login == "offline" ? "tap Офлайн" : "tap Демо-режим")
            : Do("type Адреса сервера=" + Url, "type Логін=" + login, "type Пароль=" + login, "tap Увійти");

        public void Sees(params string[] texts) => Assert.All(texts, t => Assert.Contains(t, Shown));

        public void Dispose() => Server?.StopAsync().Wait();
    }
}
