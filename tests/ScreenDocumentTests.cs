/*
 * Plays whole user sessions through a User that logs in, takes text commands such as "tap", "swipe
 * left", "type" and "back", and exposes the screen as text for Sees and Shown. Where the screen
 * cannot show state, OnPage posts a read of the PostDetailPage on top of the navigation stack to
 * the main looper and waits for the value; Answered polls that page's message. Open walks from
 * login to a document, going through the company and unit first when online. In the page's
 * carousel, each swipe left moves one page on: the attachments are at index 1, the discussion at
 * 2, the form at 3 and the process view at 4.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Core;
using GalleVio.Pages.Documents;
using GalleVio.Pages.Workflow;
using GalleVio.ViewModels;
using GalleVio.Views;
using DevExpress.XamarinForms.DataGrid;
using Service.Demo;
using Xamarin.Forms;
using Xunit;
using Handler = Android.OS.Handler;
using Looper = Android.OS.Looper;

namespace Tests
{
    /// <summary>The document jobs run as a user runs them, from the program's start: tree, document page and its five views.</summary>
    public class ScreenDocumentTests
    {
        // State the screen cannot show, read on the main thread from the document page on top.
        static T OnPage<T>(Func<PostDetailPage, T> read) => TestPlatform.Wait<T>(done => new Handler(Looper.MainLooper)
            .Post(() => done(read((PostDetailPage)((NavigationPage)Application.Current.MainPage).CurrentPage))));

        // Waits for the message the page shows once the server has answered.
        static void Answered(string message) => TestPlatform.Until(() => OnPage(p => p.MessageText.Text) == message, 30000);

        /// <summary>
        /// Online sessions first go through the company and unit the online tree shows. The caller
        /// disposes the returned user with using.
        /// </summary>
        static User Open(string node, string document, bool online = false)
        {
            var user = new User(online);
            user.Login();
            if (online)
                user.Do("tap Демо Підприємство", "tap Підрозділ 1");
            user.Do("tap " + node, "tap " + document);
            return user;
        }

        [Fact]
        public void Task_tree_opens_a_document_with_its_fields_online_and_offline()
        {
            using var user = Open("Службова записка", "СЗ-002", online: true);
            user.Sees("Документ номер: СЗ-002", "Номер", "[: СЗ-002]", "<20.01.2025>", "[: Середа Петро Іванович]", "[: Кошторис додано]");
            // The attachment and the blank come from the server too.
            user.Do("swipe left", "tap Кошторис");
            // The pattern match yields the zoom container's content only once the attachment view
            // reports an open attachment. Otherwise it yields null and IsType fails.
            Assert.IsType<Image>(OnPage(p => ((AttachmentView)p.Carousel.Pages[1]) is var v && v.ViewModel.IsOpenAttach ? v.ContainerZoom.Content : null));
            user.Do("swipe left", "swipe left");
            // Polls until the form view holds HTML that embeds the blank's base64 in an atob call.
            TestPlatform.Until(() => OnPage(p => (((FormView)p.Carousel.Pages[3]).MyWebView.Source as HtmlWebViewSource)?.Html)?.Contains("atob('JVBERi0") == true);
            // Leaves through the menu's exit, logs in offline and reopens the same document.
            user.Do("back", "back", "tap ≡", "tap Вихід", "tap Офлайн", "tap Службова записка", "tap СЗ-002");
            // The same fields now come from the cache.
            user.Sees("Документ номер: СЗ-002", "[: СЗ-002]", "<20.01.2025>", "[: Середа Петро Іванович]", "[: Кошторис додано]");
        }

        [Fact]
        public void Attachments_are_listed_and_a_tap_previews_the_image()
        {
            using var user = Open("Службові записки", "СЗ-1");
            user.Do("swipe left");
            // Each row's cells are joined by two spaces in the screen text.
            user.Sees("Вкладення", "Схема  scheme.png  .png");
            // The type column is wider than the sign icon's 24; a header tap opens nothing.
            Assert.True(OnPage(p => ((DataGridView)p.Carousel.Pages[1].FindByName<StackLayout>("GridContainer").Children[0]).Columns[2].Width) > 24);
            user.Do("tap Тип", "tap Схема");
            var image = Assert.IsType<Image>(OnPage(p => ((AttachmentView)p.Carousel.Pages[1]) is var v && v.ViewModel.IsOpenAttach ? v.ContainerZoom.Content : null));
            using var shown = new MemoryStream();
            ((StreamImageSource)image.Source).Stream(default).Result.CopyTo(shown);
            Assert.Equal(Convert.FromBase64String(DemoWorkflow.Instance().GetAttach().Content), shown.ToArray());
        }

        [Fact]
        public void Discussion_adds_replies_edits_and_deletes_on_the_server()
        {
            using var user = Open("Службова записка", "СЗ-001", online: true);
            // The shown messages' texts (part 2) or authors (part 0).
            string[] Rows(int part = 2) => user.Shown.Split(Environment.NewLine).Where(l => l.Contains("Відповісти")).Select(l => l.Split("  ")[part]).ToArray();
            // Opens the discussion again, as the server has it; the messages load without a mask.
            string[] Reopen(int count)
            {
                user.Do("back", "tap СЗ-001");
                // Waits until the discussion view model holds the server's count before swiping to
                // it.
                TestPlatform.Until(() => OnPage(p => ((DiscussionViewModel)p.Carousel.Pages[2].BindingContext).Items.Count) == count);
                user.Do("swipe left", "swipe left");
                return Rows();
            }
            TestPlatform.Until(() => OnPage(p => ((DiscussionViewModel)p.Carousel.Pages[2].BindingContext).Items.Count) == 2);
            user.Do("swipe left", "swipe left");
            user.Sees("Додав рахунок постачальника", "Чи є інші пропозиції?");
            // A comment sent after a declined delete is a row of its own; a reply, even after a second tap, sits under its message.
            user.Do("tap icon1", "type =Нове повідомлення", "tap Видалити", "tap Ні", "tap icon1",
                "tap Відповісти", "tap Відповісти", "type =Відповідь", "tap icon1");
            Assert.Equal(new[] { "Додав рахунок постачальника", "Відповідь", "Чи є інші пропозиції?", "Нове повідомлення" }, Rows());
            user.Do("tap Редагувати", "type =Змінено", "tap icon1");
            // After the edit and a reopen, the server's four messages come back with the change.
            Assert.Equal(new[] { "Змінено", "Відповідь", "Чи є інші пропозиції?", "Нове повідомлення" }, Reopen(4));
            user.Do("tap Видалити", "tap Так");
            Assert.DoesNotContain("Змінено", user.Shown);
            // Deleting the edited message also removes its reply, so four rows drop to two.
            Assert.Equal(new[] { "Чи є інші пропозиції?", "Нове повідомлення" }, Reopen(2));
            // In demo mode a new message takes an id no deleted message had, so its edit keeps its author.
            user.Do("back", "back", "tap ≡", "tap Вихід", "tap Демо-режим", "tap Службові записки", "tap СЗ-1");
            TestPlatform.Until(() => OnPage(p => ((DiscussionViewModel)p.Carousel.Pages[2].BindingContext).Items.Count) == 2);
            user.Do("swipe left", "swipe left", "tap Видалити", "tap Так", "tap Видалити", "tap Так",
                "tap icon1", "type =Нове", "tap icon1", "tap Редагувати", "type =Змінено", "tap icon1");
            // The two demo messages are deleted, then a new one is added and edited. The single
            // remaining row's author must still be "Demo".
            Assert.Equal(new[] { "Demo" }, Rows(0));
        }

        // The file picker returns the files given.
        static void Pick(User user, string command, params string[] files)
        {
            // The files are joined with the platform's path separator. The variable is cleared in
            // the finally block so later commands and facts pick nothing.
            Environment.SetEnvironmentVariable("ESSENTIALS_PICK_FILES", string.Join(Path.PathSeparator, files));
            try { user.Do(command); }
            finally { Environment.SetEnvironmentVariable("ESSENTIALS_PICK_FILES", null); }
        }

        [Fact]
        public void Keys_and_certificates_are_added_through_the_picker_and_deleted()
        {
            // A uniquely named temp folder keeps runs from sharing key files; TestKeys writes
            // signer.cer and signer.zs2 into it.
            var source = Path.Combine(Path.GetTempPath(), "gallevio-" + Guid.NewGuid().ToString("N"));
            TestKeys.Write(source, "signer", "secret");
            using var user = Open("Службові записки", "СЗ-1");
            var folder = Config.PlatformInfo.CertFolder;
            user.Do("swipe left", "tap icon1", "tap Підписати");
            // With no files, the certificate section has icons 1 and 2 and the key section icons 3
            // and 4.
            user.Sees("Сертифікатів (0)  (icon1)  (icon2)", "Ключів (0)  (icon3)  (icon4)");
            Pick(user, "tap icon1", Path.Combine(source, "signer.cer"));
            Pick(user, "tap icon4", Path.Combine(source, "signer.zs2"));
            // Once a certificate and a key are listed, the icon numbers shift: icon3 is now the
            // certificate's delete and icon6 the key's.
            user.Sees("Сертифікатів (1)", "Test Signer signer  (icon3)", "Ключів (1)", "signer.zs2  (icon6)");
            // Picked files are copied into the platform's certificate folder under their own
            // names.
            Assert.Equal(new[] { "signer.cer", "signer.zs2" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
            // Deletes the key and then the certificate, each confirmed, closes both popups and
            // reopens the signing popup to read the counts again.
            user.Do("tap icon6", "tap Так", "tap icon3", "tap Так", "tap Закрити", "tap Закрити", "tap icon1", "tap Підписати");
            user.Sees("Сертифікатів (0)", "Ключів (0)");
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void Sign_verify_and_remove_a_signature_online()
        {
            using var user = new User(online: true);
            // The key files go straight into the certificate folder before login, so the signing
            // popup lists them without the picker.
            TestKeys.Write(Config.PlatformInfo.CertFolder, "signer", "secret");
            user.Login();
            // Popups stack in the order Actions, Information, Sign; "Закрити" closes the first one open. The answer's
            // message is awaited.
            user.Do("tap Демо Підприємство", "tap Підрозділ 1", "tap Службова записка", "tap СЗ-001", "swipe left", "tap icon1", "tap Підписати", "tap Закрити");
            // Chooses the certificate and the key, enters the key's password and signs.
            user.Do("tap Test Signer", "tap signer.zs2", "type =secret", "tap Підписати");
            Answered("Вкладення підписано");
            user.Do("tap OK", "tap icon1", "tap Інформація про підпис");
            user.Sees("ПІБ  ЄДРПОУ  Тіп  Організація  ЄДРПОУ організації", "Test Signer signer  Test  signer");
            // A tap on the grid's header marks nothing.
            user.Do("tap Закрити", "tap Закрити", "tap icon1", "tap Зняти підпис", "tap Закрити", "tap ПІБ", "tap Test Signer", "tap Зняти підпис", "tap Закрити");
            // With the signer row chosen, removal needs the same certificate, key and password as
            // signing.
            user.Do("tap Test Signer", "tap signer.zs2", "type =secret", "tap Зняти підпис");
            Answered("Підпис знятий");
            user.Do("tap OK", "tap icon1", "tap Інформація про підпис");
            // Only the header remains once the signature is removed.
            user.Sees("ПІБ  ЄДРПОУ");
            Assert.DoesNotContain("Test Signer", user.Shown);
        }

        [Fact]
        public void Form_view_loads_the_blank()
        {
            using var user = Open("Службові записки", "СЗ-1");
            user.Do("swipe left", "swipe left", "swipe left");
            user.Sees("Бланк");
            string html = null;
            // Polls until the form view's source is HTML; any other source type reads as null.
            TestPlatform.Until(() => (html = OnPage(p => (((FormView)p.Carousel.Pages[3]).MyWebView.Source as HtmlWebViewSource)?.Html)) != null);
            Assert.Contains("atob('" + DemoWorkflow.Instance().GetBlanc().Model + "')", html);

            // Each script the form's and the diagram's pages load (comments aside) is among the head's built assets.
            var diagram = TestPlatform.Wait<string>(done => new Handler(Looper.MainLooper)
                .Post(() => done(((HtmlWebViewSource)((WebView)((StackLayout)new DocumentPage().PageContent).Children[0]).Source).Html)));
            // The assets are looked up in an Assets folder beside the Android head's assembly.
            var assets = Path.Combine(Path.GetDirectoryName(typeof(GalleVio.Droid.MainActivity).Assembly.Location), "Assets");
            // HTML comments are removed first, with Singleline letting the pattern span lines, so
            // commented-out scripts are not counted. The capture takes each script src or
            // workerSrc value up to its closing quote.
            var scripts = Regex.Matches(Regex.Replace(html + diagram, "<!--.*?-->", "", RegexOptions.Singleline), "(?:<script src=\"|workerSrc = ')([^\"']+)")
                .Select(m => m.Groups[1].Value).ToList();
            // Together the two pages reference four scripts.
            Assert.Equal(4, scripts.Count);
            Assert.All(scripts, script => Assert.True(File.Exists(Path.Combine(assets, script)), script));
        }

        [Fact]
        public void Route_approval_is_sent_and_the_document_list_reloads()
        {
            // From the incoming folder, which the approved document leaves.
            using var user = Open("Наказ  1", "Н-002", online: true);
            // Four swipes reach the process view at carousel index 4.
            user.Do("swipe left", "swipe left", "swipe left", "swipe left");
            user.Sees("[off]  Погодити  (Відправити)", "ПІБ  Четвер Іван Миколайович  ПОСАДА  Керівник апарату  ПІДРОЗДІЛ  Підрозділ 1");
            // Turns on approval for the route entry and sends it. The send button then disappears
            // and the only entry is marked as an agreement.
            user.Do("tap [off]", "tap Відправити");
            Assert.DoesNotContain("(Відправити)", user.Shown);
            Assert.True(OnPage(p => ((ProcessViewModel)p.Carousel.Pages[4].BindingContext).Items.Single().IsAgreement));
            user.Do("back");
            // Back on the incoming list, the approved document is gone.
            Assert.DoesNotContain("Н-002", user.Shown);
            user.Do("back", "tap Наказ");
            // The document's folder now lists it with its approved status.
            user.Sees("25.01.2025  Н-002  Наказ  Середа Петро Іванович  Погоджено");
        }

        [Fact]
        public void Route_history_lists_the_entries()
        {
            using var user = Open("Службова записка", "СЗ-002", online: true);
            // The process history opens from the process view.
            user.Do("swipe left", "swipe left", "swipe left", "swipe left", "tap Історія процесу");
            user.Sees("Історія процеса", "Користувач  Статус  Дата і час", "Середа Петро Іванович  Відправлено на погодження  20.01.2025 11:30");
        }
    }
}
