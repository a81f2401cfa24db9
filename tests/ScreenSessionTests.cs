/*
 * Drives the app through its text screen as a user would and then checks both what is shown and
 * the static CurentUser state and local stores behind it. User starts the program, and when online
 * it also starts an in-process server. Each test creates its own User in a using block, so any
 * server it started is stopped at the end. Post talks to the same server directly, outside the
 * app, to end or change a session behind the app's back. Cached counts the locally stored items,
 * so tests can watch data appear and be cleared.
 */
using System;
using System.Linq;
using System.Net.Http;
using Authorization;
using Core;
using Core.Common;
using GalleVio.Language;
using Logic.DBContext;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>Session, settings and menu jobs run as a user runs them, from the program's start.</summary>
    public class ScreenSessionTests
    {
        // A command sent to the server as the app sends it, on the app's session unless other tokens are given.
        static string Post(User user, string command, string body = "{}", string session = null, string bearer = null)
        {
            using var http = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, user.Url + command) { Content = new StringContent(body) };
            // Tokens default to the app's current ones at the time of the call. Passing saved ones
            // lets a test reuse a session the app has already left.
            request.Headers.Add("sessiontoken", session ?? CurentUser.SessionToken);
            request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + (bearer ?? CurentUser.Token));
            // Sends the request synchronously and returns the body whatever the status code, so a
            // test can look for an error text in a refused answer.
            return http.Send(request).Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Blocks on the async read and counts every cached store item row. The count is zero after
        /// a clear and above zero once the tree has loaded.
        /// </summary>
        static int Cached() => StoreItemDBContext.Instance().getRecordsAsync().Result.Count;

        [Fact]
        public void Online_login_offers_the_units_and_the_chosen_one_opens_the_menu()
        {
            using var user = new User(online: true);
            // A wrong password comes first, so the error dialog and its OK button are checked
            // before the real login.
            user.Do("type Адреса сервера=" + user.Url, "type Логін=demo", "type Пароль=wrong", "tap Увійти");
            user.Sees("Невірний користувач / пароль");
            user.Do("tap OK");
            user.Login("demo");
            user.Sees("Оберіть підприємство", "Демо Підприємство", "Друге Підприємство");
            // Going back from the unit list lands on the login page with the login still filled
            // in, so a second tap of Увійти signs in again without retyping.
            user.Do("back");
            user.Sees("Вхід", "[Логін: demo]", "(Увійти)");
            user.Do("tap Увійти", "tap Друге Підприємство");
            user.Sees("Оберіть підрозділ", "Головний офіс", "Філія");
            user.Do("tap Філія");
            user.Sees("ВСІ ДОКУМЕНТИ  0");
            Assert.True(CurentUser.isSet);
            // The tuple checks firm, unit and auth type in one assertion, against the second firm
            // and the branch picked above.
            Assert.Equal((2, 22L, AuthType.Login), (CurentUser.FirmID, CurentUser.CdSte, CurentUser.authType));
        }

        [Fact]
        public void Switching_the_unit_from_the_slide_menu_reloads_the_tree_for_it()
        {
            using var user = new User(online: true);
            user.Login("demo");
            user.Do("tap Демо Підприємство", "tap Підрозділ 1", "tap ≡", "tap Підрозділ");
            user.Sees("Оберіть підрозділ");
            user.Do("tap Підрозділ 2");
            user.Sees("ВСІ ДОКУМЕНТИ  8", "Підрозділ 2");
            Assert.Equal(12, CurentUser.CdSte);
            // The expected file name ends with the login and the unit id just asserted, so
            // switching the unit must also switch the local database file.
            Assert.EndsWith("_demo_1_12.db", AppDatabaseContext.DatabasePath);
            Assert.True(Cached() > 0);
            // The stored login record is polled until one with the signed-in user's Rcd appears,
            // rather than checked once.
            TestPlatform.Until(() => LoginsDBContext.Instance().getRecords().Any(r => r.Rcd == Auth.Instance().AutorizeUser.Rcd));
        }

        [Fact]
        public void Exit_returns_to_the_login_page_and_ends_the_session_on_the_server()
        {
            using var user = new User(online: true);
            user.Login("nedilia");
            // Both tokens are saved before Exit, so the later direct request carries the ended
            // session rather than whatever CurentUser holds afterwards.
            var (session, bearer) = (CurentUser.SessionToken, CurentUser.Token);
            user.Do("tap ≡", "tap Вихід");
            user.Sees("Вхід", "[Логін: nedilia]", "[Пароль: ]", "(Увійти)");
            // The server's answer for the old session must say that the session is not found.
            Assert.Contains("Сесію не знайдено", Post(user, "/api/sys/users/GetAvailableFirms", session: session, bearer: bearer));
            // With no station left, a further Exit still answers its caller.
            Assert.False(TestPlatform.Wait<bool>(done => Auth.Instance().Exit((e, r) => done(e))));
        }

        [Fact]
        public void An_expired_session_on_resume_is_reported_and_OK_returns_to_the_login_page()
        {
            using var user = new User(online: true);
            user.Login("nedilia");
            user.Do("pause");
            // Meanwhile the password is changed and the server ends the session, so it cannot be renewed.
            Post(user, "/api/core/usermanagement/change-password", "{\"login\":\"nedilia\",\"oldPassword\":\"nedilia\",\"newPassword\":\"x\"}");
            // Signing out with the app's current tokens ends the session on the server while the
            // app is paused.
            Post(user, "/api/session/signout");
            user.Do("resume");
            // On resume the app finds its session gone and shows the no-session message with an OK
            // button.
            user.Sees(Errors.NotSessionMsg, "(OK)");
            user.Do("tap OK");
            user.Sees("Вхід", "(Увійти)");
            Assert.False(CurentUser.isSet);
            // After OK the user state is reset: empty userid, zero firm and station, and the
            // FAILED auth type.
            Assert.Equal(("", 0L, 0L, AuthType.FAILED), (CurentUser.userid, CurentUser.FirmID, CurentUser.stationId, CurentUser.authType));
        }

        [Fact]
        public void Settings_switch_the_language_and_the_theme_and_clear_the_local_data()
        {
            using var user = new User(online: true);
            user.Login("nedilia");
            user.Do("tap ≡", "tap Налаштування", "type Мова=RU", "tap Змінити мову");
            user.Sees("Настройки", "<Язык: RU>", "(Изменить язык)", "(Очистить локальные данные)");
            // The language is also read back from the server, which shows the change was saved
            // there and not only in the UI.
            Assert.Equal("RU", TestPlatform.Wait<object>(done => Auth.Instance().GetUserLanguage((e, r) => done(((ApiResponce)r).data))));

            // The page is taken once, and the same object is checked before and after the switch,
            // so the colour must change on that page in place.
            var page = ((NavigationPage)Application.Current.MainPage).CurrentPage;
            Assert.Equal(Color.FromHex("#E8E8E8"), page.BackgroundColor);
            user.Do("tap [off]");
            Assert.Equal(Color.FromHex("#454545"), page.BackgroundColor);

            // Clearing only proves something if there is cached data and a stored photo and sync
            // date to lose, so these are checked or awaited first.
            Assert.True(Cached() > 0);
            Autorize Stored() => LoginsDBContext.Instance().getRecords().Single(r => r.WorkerRcd == CurentUser.KpuRcd);
            TestPlatform.Until(() => Stored().Photo != null && Stored().DateSync > DateTime.MinValue);
            user.Do("tap Очистить", "tap Да");
            Assert.Equal(0, Cached());
            // After confirming, the cache is empty and the stored login record remains but has
            // lost its photo and sync date.
            Assert.Equal((null, DateTime.MinValue), (Stored().Photo, Stored().DateSync));
        }

        [Fact]
        public void Contacts_about_apps_units_and_diagram_open_from_the_menu()
        {
            // With no server, Login with the default login taps the demo mode button.
            using var user = new User();
            user.Login();
            user.Do("tap ≡", "tap Контакти");
            user.Sees("Контакти", "Неділя Яна Янівна  Економіст", "Середа Петро Іванович");
            user.Do("back", "tap Про додаток");
            user.Sees(GalleVio.App.AppName, "Версія: 1.0");
            user.Do("back", "tap Додатки");
            user.Sees("Додатки", GalleVio.App.AppName);
            // The two backs leave the apps page and the menu before the icons on the page beneath
            // are tapped.
            user.Do("back", "back", "tap icon1");
            user.Sees("Документ");
            user.Do("back", "tap icon2");
            user.Sees("Організаційна структура");
        }
    }
}
