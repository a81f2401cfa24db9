/*
 * Exercises the logic layer without UI. Start creates a platform folder, points the cache database
 * into it, starts the main loop and sets the auth mode on CurentUser, which decides whether
 * workflow calls answer from demo data or from the cache. Services report through callbacks taking
 * an error flag and data, and Call turns each one into a blocking call that fails on error. Demo
 * answers are compared with offline reads through their JSON form. The logins table, cache
 * clearing and the bundled demo data are checked directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Core.Common;
using Logic.DBContext;
using Logic.Link;
using Logic.Workflow;
using Service.Demo;
using Service.Models;
using Service.Models.Link;
using Service.Models.Profile;
using Service.Models.Workflow;
using Xunit;
using static Core.Events;

namespace Tests
{
    public class LogicTests
    {
        /// <summary>A new app folder and cache file, the main loop running, and the given mode.</summary>
        static void Start(AuthType mode)
        {
            var p = TestPlatform.Init();
            // The cache file is placed in the folder Init returns, so each fact's database starts
            // in that folder.
            AppDatabaseContext.DatabasePath = Path.Combine(p.AppFolder, "cache.db");
            MainLoop.Start();
            CurentUser.authType = mode;
        }

        static object Call(Action<ModifyObjDelegate> call)
        {
            // The callback's flag and data are passed through Wait. When data is a string,
            // Assert.False shows it as the failure message, so a service's error text appears in
            // the report.
            var (error, data) = TestPlatform.Wait<(bool, object)>(done => call((e, d) => done((e, d))));
            Assert.False(error, data as string);
            return data;
        }

        static List<StoreItem> Cache() => StoreItemDBContext.Instance().getRecordsAsync().Result;

        /// <summary>
        /// Compares by serialised content, so a copy read back from the cache matches the original
        /// without sharing identity or overriding Equals.
        /// </summary>
        static void Same(object expected, object actual) => Assert.Equal(JSON.Serialize(expected), JSON.Serialize(actual));

        /// <summary>
        /// Takes lists of different element types through IEnumerable and requires each to have at
        /// least one item.
        /// </summary>
        static void Filled(params IEnumerable[] lists) => Assert.All(lists, l => Assert.NotEmpty(l));

        [Fact]
        public void Workflow_reads_answer_with_the_demo_data_and_then_offline_from_the_cache()
        {
            Start(AuthType.Demo);
            var env = WorkflowEnv.Instance();
            // The tree is in the cache by the time it is reported.
            var tree = (List<MenuNode>)Call(s => env.BuildTaskTree((e, d) => s(e, Cache().Count == 1 ? d : "not saved")));
            // Five root nodes, with NodeType 1 to 5 in that order.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, tree.Select(n => n.NodeType));
            var docs = (RespDocumentModel)Call(s => env.GetDocuments(tree[0].Children[0], s));
            // Record rows are positional; the field aliased DocFlw_Rcd gives the column index of
            // the document id in each row.
            var rcdIndex = docs.ResultFields.Find(f => f.AliasName == "DocFlw_Rcd").Index;
            // The cell is an object, so Convert.ToInt64 turns it into the id that
            // GetDocumentDetail takes.
            var doc = (DocumentModel)Call(s => env.GetDocumentDetail(Convert.ToInt64(docs.Records[0][rcdIndex]), s));
            Assert.Equal(1001, doc.Rcd);
            var form = (DocumentFormModel)Call(s => env.GetDocumentDetailForm(doc, s));
            // Every field on every tab of the form must have a value in the document's view model.
            Assert.All(form.UiComponent.Tabs.SelectMany(t => t.Fields), f => Assert.True(doc.ViewModel.ContainsKey(f.Id)));
            // The demo history is stored under 0 whatever document asks (documented), so it is read under 0.
            var history = (List<DocumentRoute>)Call(s => env.GetProcessHistory(0, s));
            Assert.Equal(doc.DocumentRoute.Select(r => r.Kpu_Fio), history.Select(r => r.Kpu_Fio));
            var messages = (List<MessageDiscuss>)Call(s => env.GetMessagesForDiscuss(doc.Rcd, doc.DocumentCode, s));
            Assert.All(messages, m => Assert.Equal(doc.Rcd, m.DocumentId));
            var blank = (BlankModel)Call(s => env.GetBlank(doc, s));
            Assert.Equal(doc.DocumentLinks[0].Id, blank.Id);
            // The blank's Model is base64 text whose decoded bytes must start with the PDF header.
            Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(Convert.FromBase64String(blank.Model)));
            var attach = (AttachmentLink)Call(s => env.AttachmentGet(doc.AttachmentLinks[0], s));
            // Bytes 1 to 3 of a PNG file's signature spell "PNG", which identifies the
            // attachment's decoded content.
            Assert.Equal("PNG", Encoding.ASCII.GetString(Convert.FromBase64String(attach.Content), 1, 3));
            var stamps = (List<BusinessProcessStampModel>)Call(s => env.GetProcessStamps(s));
            Assert.NotEmpty(stamps);
            Same(docs.Records, ((RespDocumentModel)Call(s => env.CreateDocumentFields(s))).Records);

            // Nine rows: the list is written twice under 0.
            TestPlatform.Until(() => Cache().Count == 9);
            // From here the same calls answer from the cache, and each answer must serialise
            // exactly as the demo answer did.
            CurentUser.authType = AuthType.Offline;
            Same(tree, Call(s => env.BuildTaskTree(s)));
            Same(docs.Records, ((RespDocumentModel)Call(s => env.GetDocuments(tree[0].Children[0], s))).Records);
            Same(doc.ViewModel, ((DocumentModel)Call(s => env.GetDocumentDetail(doc.Rcd, s))).ViewModel);
            Same(form.UiComponent, ((DocumentFormModel)Call(s => env.GetDocumentDetailForm(doc, s))).UiComponent);
            Same(history, Call(s => env.GetProcessHistory(0, s)));
            Same(messages, Call(s => env.GetMessagesForDiscuss(doc.Rcd, doc.DocumentCode, s)));
            Same(blank, Call(s => env.GetBlank(doc, s)));
            Same(attach, Call(s => env.AttachmentGet(doc.AttachmentLinks[0], s)));
            Same(stamps, Call(s => env.GetProcessStamps(s)));
        }

        [Fact]
        public void Discussion_writes_in_demo_mode_echo_the_message_and_delete_reports_nothing()
        {
            Start(AuthType.Demo);
            var env = WorkflowEnv.Instance();
            var message = new MessageDiscuss { Id = 3, DocumentId = 1001, CommentText = "Так" };
            // Add and Update return the very message passed in, not a copy.
            Assert.Same(message, Call(s => env.AddMessagesForDiscuss(1001, message, s)));
            Assert.Same(message, Call(s => env.UpdateMessagesForDiscuss(1001, message, s)));
            // Delete succeeds with null data.
            Assert.Null(Call(s => env.DeleteMessagesForDiscuss(1001, message, s)));
        }

        [Fact]
        public void Logins_keep_every_user_and_an_unset_sync_date_keeps_the_stored_one()
        {
            Start(AuthType.Offline);
            var logins = LoginsDBContext.Instance();
            var date = new DateTime(2024, 5, 6, 7, 8, 9);
            logins.AddOrUpdateRecordsAsync(new Autorize { Rcd = 4, Fio = "Четвер", DateSync = date }).Wait();
            logins.AddOrUpdateRecordsAsync(new Autorize { Rcd = 6, Fio = "П'ятниця", DateSync = date }).Wait();
            // A second write for Rcd 4 replaces the name, but its DateTime.MinValue sync date does
            // not overwrite the stored date.
            logins.AddOrUpdateRecordsAsync(new Autorize { Rcd = 4, Fio = "Четвер І. М.", DateSync = DateTime.MinValue }).Wait();
            // The synchronous method stores a record just as the async one does.
            logins.AddOrUpdateRecords(new Autorize { Rcd = 9, Fio = "Субота" });

            // Sorted by Rcd so the check does not depend on the table's read order.
            var all = logins.getRecordsAsync().Result.OrderBy(a => a.Rcd).ToList();
            Assert.Equal(new long[] { 4, 6, 9 }, all.Select(a => a.Rcd));
            Assert.Equal("Четвер І. М.", all[0].Fio);
            Assert.Equal(date, all[0].DateSync);
        }

        [Fact]
        public void Clearing_the_data_empties_the_cache()
        {
            Start(AuthType.Offline);
            StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(new BusinessProcessStamp().Item, null).Wait();
            Assert.Single(Cache());
            BaseDBContext.Instance().DelDataAsync().Wait();
            Assert.Empty(Cache());
        }

        [Fact]
        public void Directory_in_demo_mode_reports_and_stores_the_demo_contacts()
        {
            Start(AuthType.Demo);
            var link = LinkEnv.Instance();
            // GetAddressBook and GetStructUnits report counts rather than lists: 5 contacts and 0
            // units.
            Assert.Equal(5, Call(s => link.GetAddressBook(s)));
            Assert.Equal(0, Call(s => link.GetStructUnits(s)));
            Assert.Equal("Неділя Яна Янівна", ((List<ContactDetailInfo>)Call(s => link.GetDetail(8, s))).Single().FIO);
            // The cache writes land after the answers, so the stored (type, id) keys are polled
            // for. They are sorted to ignore insertion order: the contact list and unit list under
            // 0, and contact 8's detail under its own id.
            TestPlatform.Until(() => Cache().Select(i => (i.RTYPE, i.ID)).OrderBy(k => k).SequenceEqual(
                new[] { (StoreType.ContactsLink, 0L), (StoreType.ContactsLink, 8L), (StoreType.StructUnitsLink, 0L) }));
        }

        [Fact]
        public void Demo_classes_answer_with_their_bundled_data()
        {
            // Only the platform is set up; the demo classes answer without the main loop or the
            // cache database.
            TestPlatform.Init();
            var bpm = DemoBPM.Instance();
            Assert.Equal(10, bpm.GetDemoTaskBPM().Count);
            Assert.Equal(12, bpm.GetDemoHistoryTasks().Count);
            Assert.Equal(5, bpm.GetDemoUsersTask().Count);
            Assert.Equal(4, ((IList)Call(s => bpm.GetTaskVariables("6", s))).Count);
            Assert.Single((IList)Call(s => bpm.GetDemoHistoryTask("1", s)));
            Assert.Single((IList)Call(s => bpm.GetDemoUserTask("2", s)));
            var process = bpm.GetDemoProcessTask();
            Assert.Equal("process1", process.Id);
            Assert.Contains("userTask", process.Bpmn20Xml);

            var cabinet = DemoCabinet.Instance().GetDemoData();
            Assert.Equal(35, cabinet.Count);
            // The 35 cabinet items fall into 10 distinct record types, and every item carries
            // data.
            Assert.Equal(10, cabinet.Select(i => i.RTYPE).Distinct().Count());
            Assert.All(cabinet, i => Assert.False(string.IsNullOrEmpty(i.data)));

            var request = DemoRequest.Instance();
            // Item counts of the order groups, orders, short client info and full client info
            // lists, in that order.
            Assert.Equal(new[] { 4, 6, 2, 6 }, new IList[] { request.GetOrderGroups(), request.GetOrders(), request.GetShortInfoClient(), request.GetFullInfoClient() }.Select(l => l.Count));

            var stock = DemoStock.Instance();
            Filled(stock.GetDemoNomenclature(), stock.GetUnits(), stock.GetUnitsTree(), stock.GetNumGroup(), stock.GetNumGroupTree(), stock.GetDemoStores(),
                stock.GetDemoMOL(), stock.GetDemoStorCards(), stock.GetDemoStorInventory(), stock.GetDemoInventoryHeader(), stock.GetDemoCardsOS(),
                stock.GetDemoMolOS(), stock.GetDemoTerritorialDivisionOS(), stock.GetDemoOSInventiry(), stock.GetDemoOSInventoryStr(), stock.GetDemoOSInventoryNums());

            var task = DemoTask.Instance();
            Filled(task.GetDemoTaskProjects(), task.GetDemoJobStatuses(), task.GetDemoJobPriority(), task.GetDemoTaskJobs(), task.GetShortInfoClient(), task.GetFullInfoClient());
            // Every demo job's project, matched by Rcd, must be among the demo projects.
            Assert.All(task.GetDemoTaskJobs(), j => Assert.Contains(task.GetDemoTaskProjects(), p => p.Rcd == j.Project.Rcd));
        }
    }
}
