using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Authorization;
using Core;
using Core.Common;
using Core.ServerIO;
using CryptoIO;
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
            server = Server.ServerApp.Create(secure ? new[] { "--urls", "http://127.0.0.1:0", "--security", "2" } : new[] { "--urls", "http://127.0.0.1:0" });
            server.StartAsync().Wait();
            Preferences.Set("ServerURL", server.Urls.First());
            Services.SecureServer = "";
            CurentUser.IsCript = false; CurentUser.sessionKey = null; CurentUser.Token = ""; CurentUser.SessionToken = "";
            CurentUser.stationId = 0; CurentUser.FirmID = 0; CurentUser.CdSte = 0; CurentUser.userid = null;
            CurentUser.authType = AuthType.Offline;
        }

        public void Dispose() => server?.StopAsync().Wait();

        static object Call(Action<ModifyObjDelegate> call)
        {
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

        static List<AvailableFirmDTO> Login(string login = "demo", string pwd = null) =>
            (List<AvailableFirmDTO>)Call(s => Auth.Instance().Register(login, pwd ?? login, s));

        static void LoginFirm(string login = "demo")
        {
            Login(login);
            Call(s => Auth.Instance().FirmSignin(1, s));
        }

        [Fact]
        public void Login_registers_signs_in_and_saves_the_firm_and_a_wrong_password_gets_the_server_message()
        {
            Start();
            Assert.Equal(new long[] { 1, 2 }, Login().Select(f => f.Cd));
            Assert.False(string.IsNullOrEmpty(CurentUser.Token));
            Assert.False(string.IsNullOrEmpty(CurentUser.SessionToken));
            Assert.Equal(4, CurentUser.KpuRcd);
            Call(s => Auth.Instance().FirmSignin(2, s));
            Assert.Equal(2, CurentUser.FirmID);
            Assert.Equal(AuthType.Login, CurentUser.authType);
            var config = Path.Combine(platform.AppFolder, "Config.xml");
            TestPlatform.Until(() => { try { return XDocument.Load(config).Root.Element("FirmID")?.Value == "2"; } catch (Exception) { return false; } });

            Assert.Equal(Lang.Text("Невірний користувач / пароль", "Неверный пользователь / пароль"), Fails(s => Auth.Instance().Register("demo", "wrong", s)));
        }

        [Fact]
        public void Ping_is_quiet_with_a_live_session_and_reports_when_the_session_is_gone()
        {
            Start();
            LoginFirm();
            var replies = new ConcurrentQueue<(bool error, object data)>();
            Auth.DelayPing = 100;
            Auth.IsActiveApp = true;
            try
            {
                Auth.Instance().StartPing((e, d) => replies.Enqueue((e, d)));
                TestPlatform.Until(() => replies.Count > 0);
                Assert.Equal((false, (object)""), replies.First());
                // In the background the loop ends at its next turn; then the user signs out.
                Auth.IsActiveApp = false;
                TestPlatform.Until(() => replies.Any(r => r.error));
                Call(s => Auth.Instance().Signout(s));
                Auth.IsActiveApp = true;
                Assert.Equal(Errors.NotSessionMsg, Fails(s => Auth.Instance().StartPing(s)));
                Assert.Equal(0, CurentUser.stationId);
            }
            finally
            {
                Auth.IsActiveApp = false;
                Auth.DelayPing = 5000;
            }
        }

        [Fact]
        public void Changed_password_signs_in_and_the_old_one_fails()
        {
            Start();
            Login();
            Assert.Equal(200, ((ApiResponce)Call(s => Auth.Instance().ChangePassword("demo", "new-pass", s))).statusCode);
            Login("demo", "new-pass");
            Fails(s => Auth.Instance().Register("demo", "demo", s));
        }

        [Fact]
        public void Language_round_trips_the_version_answers_and_a_unit_is_chosen()
        {
            Start();
            LoginFirm("nedilia");
            Call(s => Auth.Instance().SetUserLanguage("RU", s));
            Assert.Equal("RU", ((ApiResponce)Call(s => Auth.Instance().GetUserLanguage(s))).data);
            Assert.Equal("demo", ((SystemVersionDTO)Call(s => Auth.Instance().GetSystemVersion(s))).Schema);
            var units = (List<StructuralUnit>)Call(s => Auth.Instance().GetAvailableToUserStructuralUnits(s));
            Assert.Equal(11, units.Single().Rcd);
            Assert.Equal(200, ((ApiResponce)Call(s => Auth.Instance().SetUserInfoS(units[0], s))).statusCode);
        }

        [Fact]
        public void Exit_leaves_no_session_on_the_server()
        {
            Start();
            LoginFirm();
            var (token, station) = (CurentUser.SessionToken, CurentUser.stationId);
            Call(s => Auth.Instance().Exit(s));
            Assert.Equal(0, CurentUser.stationId);
            Assert.Equal(0, CurentUser.FirmID);
            // The old station token no longer names a station: signing in on it is refused.
            CurentUser.SessionToken = token;
            Assert.Equal(Lang.Text("Невірна станція", "Неверная станция"), Fails(s => Auth.Instance().Signin("demo", "demo", s)));
        }

        static List<int> Counts(WorkflowEnv env) => ((List<MenuNode>)Call(s => env.BuildTaskTree(s))).Select(n => n.ElementsCount).ToList();

        static DocumentModel Incoming(WorkflowEnv env)
        {
            var node = ((List<MenuNode>)Call(s => env.BuildTaskTree(s)))[1].Children[0];
            var docs = (RespDocumentModel)Call(s => env.GetDocuments(node, s));
            var rcd = Convert.ToInt64(docs.Records.Single()[docs.ResultFields.Find(f => f.AliasName == "DocFlw_Rcd").Index]);
            return (DocumentModel)Call(s => env.GetDocumentDetail(rcd, s));
        }

        [Fact]
        public void Workflow_online_reads_tree_list_document_form_blank_and_attachment()
        {
            Start();
            LoginFirm();
            var env = WorkflowEnv.Instance();
            Assert.Equal(new[] { 8, 3, 1, 2, 2 }, Counts(env));
            var doc = Incoming(env);
            Assert.Equal(1003, doc.Rcd);
            Assert.Equal("true", doc.DocumentStatus.Code);
            var form = (DocumentFormModel)Call(s => env.GetDocumentDetailForm(doc, s));
            Assert.All(form.UiComponent.Tabs.SelectMany(t => t.Fields), f => Assert.True(doc.ViewModel.ContainsKey(f.Id)));
            var blank = (BlankModel)Call(s => env.GetBlank(doc, s));
            Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(Convert.FromBase64String(blank.Model)));
            var attach = (AttachmentLink)Call(s => env.AttachmentGet(doc.AttachmentLinks[0], s));
            Assert.Equal("PNG", Encoding.ASCII.GetString(Convert.FromBase64String(attach.Content), 1, 3));
            var prepared = (RespDocumentModel)Call(s => env.CreateDocumentFields(s));
            Assert.Equal(new[] { "DocumentNumber", "DocumentDate", "Note" }, prepared.ResultFields.Select(f => f.AliasName));
        }

        [Fact]
        public void Approving_a_route_changes_the_status_the_counts_and_the_history()
        {
            Start();
            LoginFirm();
            var env = WorkflowEnv.Instance();
            var doc = Incoming(env);
            doc.DocumentStatus.Rcd = 1;
            doc.DocflowStatus = 1;
            Call(s => env.UpdateRoutes(doc, s));
            Assert.Equal("false", doc.DocumentStatus.Code);
            var routes = (DocumentModel)Call(s => env.GetRoutes(doc, s));
            Assert.Equal(new[] { 1, 0 }, routes.DocumentRoute.Select(r => r.Stt));
            Assert.Equal(new[] { 8, 2, 1, 2, 2 }, Counts(env));
            var history = (List<DocumentRoute>)Call(s => env.GetProcessHistory(doc.Rcd, s));
            Assert.Equal(("Четвер Іван Миколайович", "Погоджено"), (history.Last().Kpu_Fio, history.Last().SttNm));
        }

        [Fact]
        public void Discussion_online_add_update_and_delete_are_read_back()
        {
            Start();
            LoginFirm();
            var env = WorkflowEnv.Instance();
            List<MessageDiscuss> Read() => (List<MessageDiscuss>)Call(s => env.GetMessagesForDiscuss(1003, 225, s));
            var added = (MessageDiscuss)Call(s => env.AddMessagesForDiscuss(1003,
                new MessageDiscuss { DocumentId = 1003, TypeDocumentId = 225, ParrentCommentId = 1, CommentText = "Погоджую" }, s));
            Assert.Equal("Середа Петро Іванович", Read().Single(m => m.Id == added.Id).ParentUserName);
            added.CommentText = "Погоджую з правками";
            Call(s => env.UpdateMessagesForDiscuss(1003, added, s));
            Assert.Equal("Погоджую з правками", Read().Single(m => m.Id == added.Id).CommentText);
            Call(s => env.DeleteMessagesForDiscuss(1003, added, s));
            Assert.DoesNotContain(Read(), m => m.Id == added.Id);
        }

        [Fact]
        public void Signing_online_stores_a_signature_that_verifies_and_removing_it_leaves_none()
        {
            Start();
            var keys = TestKeys.Write(platform.CertFolder, "signer", "secret1");
            LoginFirm();
            Crypto.init(() => { }, true);
            Assert.Equal(KeyItem.CheckResult.SUCCESS, Crypto.KeyChek("secret1"));
            var env = WorkflowEnv.Instance();
            var doc = Incoming(env);
            long attach = doc.AttachmentLinks[0].Id;
            var data = (CspDocument)Call(s => env.CspGetDocument(doc, attach, 0, Crypto.Cert.SubjectKeyId, s));
            Assert.Equal(1, ((CspSignDocument)Call(s => env.CspSignDocument(doc, attach, 0, Crypto.SignWorkflow(data.Result), s))).Res);
            var verify = (VerifyDocumentWorkflowModel)Call(s => env.CspVerifyDocument(doc, attach, 0, s));
            Assert.True(verify.IsDocumentValid);
            Assert.Equal("Test Signer signer", verify.Signatutes.Single().Fio);
            Call(s => env.CspRemoveSignature(doc, attach, 0, Crypto.Cert.SubjectKeyId, s));
            verify = (VerifyDocumentWorkflowModel)Call(s => env.CspVerifyDocument(doc, attach, 0, s));
            Assert.False(verify.IsDocumentValid);
            Assert.Empty(verify.Signatutes);
        }

        [Fact]
        public void Contacts_online_list_units_detail_and_photo()
        {
            Start();
            LoginFirm();
            var link = LinkEnv.Instance();
            Assert.Equal(5, Call(s => link.GetAddressBook(s)));
            Assert.Equal(3, Call(s => link.GetStructUnits(s)));
            var detail = ((List<ContactDetailInfo>)Call(s => link.GetDetail(5, s))).Single();
            Assert.Equal("Середа Петро Іванович", detail.FIO);
            Assert.Equal("PNG", Encoding.ASCII.GetString((byte[])Call(s => link.GetPhoto(5, s)), 1, 3));
        }

        [Fact]
        public void Encrypted_exchange_logs_in_and_serves_the_tree()
        {
            Start(secure: true);
            LoginFirm();
            Assert.True(CurentUser.IsCript);
            Assert.Equal(new[] { 8, 3, 1, 2, 2 }, Counts(WorkflowEnv.Instance()));
        }
    }
}
