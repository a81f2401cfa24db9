/*
 * Calls the client's Auth, WorkflowEnv and LinkEnv methods directly, without the screens, against
 * a server started in-process on a port the OS picks. Each test calls Start first. Start sets up
 * the main loop and a fresh app folder, starts the server, points the ServerURL preference at it,
 * and resets the static CurentUser fields an earlier test may have left. Call and Fails turn a
 * callback into a returned value and assert its error flag, so each step reads as a plain call.
 * Dispose stops whatever server the test left running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Authorization;
using Core;
using Core.Common;
using Core.ServerIO;
using Logic.DBContext;
using Logic.Link;
using Logic.Workflow;
using Microsoft.AspNetCore.Builder;
using Service.Models.Link;
using Service.Models.Workflow;
using Xamarin.Essentials;
using Xunit;
using static Core.Events;

namespace Tests
{
    /// <summary>The client's online jobs against the replacement back-end, started in-process on a free loopback port.</summary>
    public class ServerTests : IDisposable
    {
        WebApplication server;
        TestPlatform platform;

        void Start(bool secure = false)
        {
            platform = TestPlatform.Init();
            AppDatabaseContext.DatabasePath = Path.Combine(platform.AppFolder, "cache.db");
            MainLoop.Start();
            // Port 0 lets the OS choose a free port. The secure form adds the --security option,
            // after which the encrypted test expects CurentUser.IsCript to be set.
            server = Server.ServerApp.Create(secure ? new[] { "--urls", "http://127.0.0.1:0", "--security", "2" } : new[] { "--urls", "http://127.0.0.1:0" });
            server.StartAsync().Wait();
            // The real address is known only after StartAsync, so the preference is set from
            // server.Urls afterwards.
            Preferences.Set("ServerURL", server.Urls.First());
            Services.SecureServer = "";
            // CurentUser is static, so these fields are cleared for every test; otherwise a token
            // or encryption flag from the previous test would carry over.
            CurentUser.IsCript = false; CurentUser.sessionKey = null; CurentUser.Token = ""; CurentUser.SessionToken = "";
            CurentUser.stationId = 0; CurentUser.FirmID = 0; CurentUser.CdSte = 0; CurentUser.userid = null;
            CurentUser.authType = AuthType.Offline;
        }

        /// <summary>
        /// The null check covers a test that failed before Start created a server.
        /// </summary>
        public void Dispose() => server?.StopAsync().Wait();

        static object Call(Action<ModifyObjDelegate> call)
        {
            // The callback's error flag and data come through as a tuple. On error, the data text
            // becomes the assertion message.
            var (error, data) = TestPlatform.Wait<(bool, object)>(done => call((e, d) => done((e, d))));
            Assert.False(error, data?.ToString());
            return data;
        }

        static string Fails(Action<ModifyObjDelegate> call)
        {
            var (error, data) = TestPlatform.Wait<(bool, object)>(done => call((e, d) => done((e, d))));
            Assert.True(error);
            return data?.ToString();
        }

        /// <summary>
        /// The password defaults to the login, so Login() signs in as demo with the password demo.
        /// </summary>
        static List<AvailableFirmDTO> Login(string login = "demo", string pwd = null) =>
            (List<AvailableFirmDTO>)Call(s => Auth.Instance().Register(login, pwd ?? login, s));

        static void LoginFirm(string login = "demo")
        {
            Login(login);
            // FirmSignin relies on the Register call just before it, and every test here passes
            // firm 1.
            Call(s => Auth.Instance().FirmSignin(1, s));
        }

        [Fact]
        public void Changed_password_signs_in_and_the_old_one_fails()
        {
            Start();
            Login();
            Assert.Equal(200, ((ApiResponce)Call(s => Auth.Instance().ChangePassword("demo", "new-pass", s))).statusCode);
            Login("demo", "new-pass");
            // The old password is now refused, so Fails sees the error flag set.
            Fails(s => Auth.Instance().Register("demo", "demo", s));
        }

        [Fact]
        public void Language_round_trips_the_version_answers_and_a_unit_is_chosen()
        {
            Start();
            LoginFirm("nedilia");
            Call(s => Auth.Instance().SetUserLanguage("RU", s));
            // Setting and then reading back in the same session shows that the language is kept on
            // the server.
            Assert.Equal("RU", ((ApiResponce)Call(s => Auth.Instance().GetUserLanguage(s))).data);
            Assert.Equal("demo", ((SystemVersionDTO)Call(s => Auth.Instance().GetSystemVersion(s))).Schema);
            var units = (List<StructuralUnit>)Call(s => Auth.Instance().GetAvailableToUserStructuralUnits(s));
            // Single also asserts that exactly one unit is offered.
            Assert.Equal(11, units.Single().Rcd);
            Assert.Equal(200, ((ApiResponce)Call(s => Auth.Instance().SetUserInfoS(units[0], s))).statusCode);
        }

        /// <summary>
        /// Builds the task tree and keeps only each node's element count, in node order.
        /// </summary>
        static List<int> Counts(WorkflowEnv env) => ((List<MenuNode>)Call(s => env.BuildTaskTree(s))).Select(n => n.ElementsCount).ToList();

        [Fact]
        public void Prepare_online_gives_the_fields_of_a_new_document()
        {
            Start();
            LoginFirm();
            var prepared = (RespDocumentModel)Call(s => WorkflowEnv.Instance().CreateDocumentFields(s));
            Assert.Equal(new[] { "DocumentNumber", "DocumentDate", "Note" }, prepared.ResultFields.Select(f => f.AliasName));
        }

        [Fact]
        public void Task_tree_reports_a_reply_that_does_not_parse()
        {
            Start();
            // A server that answers every command with an empty body.
            server.StopAsync().Wait();
            // A bare WebApplication without the server's routes; its fallback answers every path
            // with an empty body.
            server = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
            server.MapFallback(() => "");
            server.StartAsync().Wait();
            Preferences.Set("ServerURL", server.Urls.First());
            // Set by hand because no login happens against this server.
            CurentUser.authType = AuthType.Login;
            Assert.Equal(Errors.UnableToParseServerResponse, Fails(s => WorkflowEnv.Instance().BuildTaskTree(s)));
        }

        [Fact]
        public void Contacts_online_list_units_detail_and_photo()
        {
            Start();
            LoginFirm();
            var link = LinkEnv.Instance();
            // The callback data here is a boxed int, so Equal compares it with 5 as an object.
            Assert.Equal(5, Call(s => link.GetAddressBook(s)));
            Assert.Equal(3, Call(s => link.GetStructUnits(s)));
            var detail = ((List<ContactDetailInfo>)Call(s => link.GetDetail(5, s))).Single();
            Assert.Equal("Середа Петро Іванович", detail.FIO);
            // Bytes 1 to 3 of a PNG file are the ASCII letters PNG, so this checks that real image
            // bytes came back.
            Assert.Equal("PNG", Encoding.ASCII.GetString((byte[])Call(s => link.GetPhoto(5, s)), 1, 3));
        }

        [Fact]
        public void Encrypted_exchange_logs_in_and_serves_the_tree()
        {
            Start(secure: true);
            LoginFirm();
            Assert.True(CurentUser.IsCript);
            // The per-node counts come back in order, read through the encrypted exchange.
            Assert.Equal(new[] { 8, 3, 1, 2, 2 }, Counts(WorkflowEnv.Instance()));
        }
    }
}
