/*
 * Online sign-in is a chain of callbacks. LoginOnline registers and gets the firms, SelectFirm
 * signs in to one and fetches the structural units, SelectUnit stores the chosen unit, and
 * FinishLogin names and opens the local database and stores the offline user before Enter pushes
 * the menu. Each step that offers more than one choice pushes a selection page and passes that
 * page on, so masks and errors show on whichever page is in front. Demo and offline logins skip
 * the chain and go straight to Enter. The loggedIn flag links Enter to OnAppearing, which resets
 * the form when navigation returns here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Authorization;
using Components;
using Core;
using Core.Common;
using Core.Interfaces;
using GalleVio.Pages.Desktop;
using GalleVio.Pages.StructUnits;
using GalleVio.Style;
using Logic.DBContext;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalleVio.Pages.Login
{
    /// <summary>
    /// The login page and root of the navigation: logs in online (server, login, password), with
    /// the bundled demo data, or offline as the last user, then pushes the main menu page. Exit
    /// and session expiry return here.
    /// </summary>
    public class DBAddPage : ISBaseContentPage
    {
        public ISEntry ServerEntry, LoginEntry, PasswordEntry;
        public ISButton LoginButton, DemoButton, OfflineButton;

        /// <summary>
        /// The caller builds the menu page once, and that same instance is pushed on every login.
        /// </summary>
        readonly MainMenuPage menuPage;
        /// <summary>
        /// onLogin runs just before the menu is pushed; onReturn runs when this page shows again
        /// after a login.
        /// </summary>
        readonly Action onLogin, onReturn;
        /// <summary>
        /// Enter sets this flag and OnAppearing clears it, so OnAppearing can tell a return from
        /// the menu apart from a first appearance.
        /// </summary>
        bool loggedIn;

        public DBAddPage(MainMenuPage menuPage, Action onLogin, Action onReturn)
        {
            this.menuPage = menuPage;
            this.onLogin = onLogin;
            this.onReturn = onReturn;
            SetHeaderBackButton(false);
            SetHeaderMenuButton(false);
            PageTitle = Lang.Text("Вхід", "Вход");

            // The server address is prefilled from the value LoginOnline saved on the last
            // attempt; login and password start empty.
            ServerEntry = new ISEntry { Placeholder = Lang.Text("Адреса сервера", "Адрес сервера"), Keyboard = Keyboard.Url, Text = Preferences.Get("ServerURL", "") };
            LoginEntry = new ISEntry { Placeholder = Lang.Text("Логін", "Логин") };
            PasswordEntry = new ISEntry { Placeholder = Lang.Text("Пароль", "Пароль"), IsPassword = true };
            LoginButton = new ISButton { Text = Lang.Text("Увійти", "Войти"), TypeButton = "Primary" };
            LoginButton.Clicked += (s, e) => LoginOnline();
            DemoButton = new ISButton { Text = Lang.Text("Демо-режим", "Демо-режим") };
            DemoButton.Clicked += (s, e) => LoginDemo();
            OfflineButton = new ISButton { Text = Lang.Text("Офлайн", "Оффлайн") };
            OfflineButton.Clicked += (s, e) => LoginOffline();

            PageContent = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(20),
                    Spacing = 15,
                    Children = { ServerEntry, LoginEntry, PasswordEntry, LoginButton, DemoButton, OfflineButton }
                }
            };
        }

        /// <summary>
        /// Points the local database at the file named by the "DataBaseName" config value.
        /// </summary>
        public static void SetDatabasePath()
        {
            // The value is read at call time, so FinishLogin and LoginDemo must store the new name
            // first, while LoginOffline reuses whatever name is already there.
            string name = (string)Config.Values["DataBaseName"];
            AppDatabaseContext.databaseName = name;
            // The path comes from the platform's IPath implementation, given only the bare file
            // name.
            AppDatabaseContext.DatabasePath = DependencyService.Get<IPath>().GetDatabasePath(name);
        }

        public void SetTheme()
        {
            BackgroundColor = StyleColor.MainBack;
            LogoImage.Source = Logo;
        }

        /// <summary>
        /// Register (which signs in and lists the firms), sign in to the firm: the only one at once,
        /// one of several on a choice page.
        /// </summary>
        void LoginOnline()
        {
            // Server and login are trimmed; the password is passed as typed and may be empty.
            string url = ServerEntry.Text?.Trim(), login = LoginEntry.Text?.Trim();
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(login))
            {
                ShowMessage(Errors.Warning, Errors.FillAllFields);
                return;
            }
            // The URL is saved before the request because FinishLogin later builds the database
            // name from this stored value.
            Preferences.Set("ServerURL", url);
            ShowMask();
            Auth.Instance().Register(login, PasswordEntry.Text, (error, obj) =>
            {
                // Anything other than a non-empty firm list counts as failure: the error object is
                // shown when the call failed, and otherwise Errors.UnknownFirm.
                var firms = obj as List<AvailableFirmDTO>;
                if (error || firms == null || firms.Count == 0)
                {
                    Fail(this, error ? obj : Errors.UnknownFirm);
                    return;
                }
                // With one firm there is nothing to choose, so it is signed in from this page,
                // which keeps its mask on.
                if (firms.Count == 1)
                {
                    SelectFirm(firms[0], this);
                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    HideMask();
                    // The selection page becomes the page passed along, so later masks and errors
                    // show on it and FinishLogin pops back to the root from it.
                    Navigation.PushAsync(new SelectPage<AvailableFirmDTO>(Lang.Text("Оберіть підприємство", "Выберите предприятие"), firms, (errorSelect, objSelect) =>
                    {
                        var page = (SelectPage<AvailableFirmDTO>)objSelect;
                        // This mask covers the remaining requests; a later failure (through Fail)
                        // or FinishLogin hides it.
                        page.ShowMask();
                        SelectFirm(page.SelectedItem, page);
                    }), true);
                });
            });
        }

        /// <summary>
        /// Sign in to the firm, then pick the structural unit: the only one at once, one of several
        /// on SelectStructUnitPage.
        /// </summary>
        void SelectFirm(AvailableFirmDTO firm, ISBaseContentPage page)
        {
            Auth.Instance().FirmSignin(firm.Cd, (errorFirm, objFirm) =>
            {
                if (errorFirm)
                {
                    Fail(page, objFirm);
                    return;
                }
                Auth.Instance().GetAvailableToUserStructuralUnits((errorUnits, objUnits) => Device.BeginInvokeOnMainThread(() =>
                {
                    if (errorUnits)
                    {
                        Fail(page, objUnits);
                        return;
                    }
                    var units = objUnits as List<StructuralUnit>;
                    // The list is stored even when it is null or empty, so the static property
                    // always holds the result of the last online login.
                    SelectStructUnitPage.StructuralUnits = units;
                    // With no units, FinishLogin gets 0 and the database name has no unit part;
                    // one unit is taken without asking; two or more push a SelectStructUnitPage
                    // whose choice goes to SelectUnit.
                    if (units == null || units.Count == 0)
                        FinishLogin(0, page);
                    else if (units.Count == 1)
                        SelectUnit(units[0], page);
                    else
                    {
                        page.HideMask();
                        Navigation.PushAsync(new SelectStructUnitPage(units, (errorSelect, objSelect) =>
                        {
                            var unitPage = (SelectStructUnitPage)objSelect;
                            unitPage.ShowMask();
                            SelectUnit(unitPage.SelectedItem, unitPage);
                        }), true);
                    }
                }));
            });
        }

        void SelectUnit(StructuralUnit unit, ISBaseContentPage page)
        {
            Auth.Instance().SetUserInfoS(unit, (error, obj) => Device.BeginInvokeOnMainThread(() =>
            {
                if (error)
                {
                    Fail(page, obj);
                    return;
                }
                // CurentUser changes only after the server accepts the unit, so a failed choice
                // leaves the previous values.
                CurentUser.CdSte = unit.Rcd;
                CurentUser.CdSteName = unit.Name;
                FinishLogin(unit.Rcd, page);
            }));
        }

        /// <summary>
        /// As MainMenuPage.SetLogin: the database of this server, user, firm and unit, the keys the
        /// offline login reads, the user with photo stored for offline use; then the menu and the
        /// session ping.
        /// </summary>
        void FinishLogin(long cdSte, ISBaseContentPage page)
        {
            // Dots in the host become underscores, and the unit code is appended only when
            // positive: host a.b.c, user u1, firm 7 and unit 12 give a_b_c_u1_7_12.db, while unit
            // 0 gives a_b_c_u1_7.db. new Uri needs the stored URL to be absolute.
            Config.Values["DataBaseName"] = new Uri(Preferences.Get("ServerURL", "")).Host.Replace(".", "_") + "_" + CurentUser.userid + "_" + Config.Values["FirmID"] + (cdSte > 0 ? "_" + cdSte : "") + ".db";
            Config.Save();
            // This must come after the assignment above, because SetDatabasePath reads the name
            // from Config.Values.
            SetDatabasePath();
            // The storage writes and the photo request run off the UI thread; the UI is touched
            // again only through BeginInvokeOnMainThread or Fail.
            Task.Run(async () =>
            {
                await SecureStorage.SetAsync("offlineUserLogin", CurentUser.userid);
                await SecureStorage.SetAsync("KpuRcd", CurentUser.KpuRcd.ToString());
                Auth.Instance().GetPersonPhoto(async (errorPhoto, objPhoto) =>
                {
                    try
                    {
                        var user = Auth.Instance().AutorizeUser;
                        // A failed or missing photo leaves the user without one and does not stop
                        // the login.
                        if (!errorPhoto && objPhoto is PersonPhoto photo)
                            user.Photo = photo.Body;
                        await Auth.Instance().SetOfflineUser(user);
                        Preferences.Set("IsDemo", false);
                        Config.Values["LastUpdateDate"] = DateTime.Now;
                        Config.Values["OfflineUser"] = CurentUser.userid;
                        Config.Save();
                    }
                    catch (Exception ex)
                    {
                        // An exception while storing the offline user or saving Config is logged
                        // and shown, and the menu is not entered.
                        Logger.LogException("FinishLogin", ex);
                        Fail(page, ex.Message);
                        return;
                    }
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        page.HideMask();
                        // If the login ended on a selection page, the stack is popped to this root
                        // without animation, so the choice pages do not stay under the menu.
                        if (page != this)
                            await Navigation.PopToRootAsync(false);
                        Enter();
                        // Only a full online login reaches App.Ping; demo and offline logins call
                        // Enter alone.
                        App.Ping();
                    });
                });
            });
        }

        void LoginDemo()
        {
            // The demo name is set in memory only, with no Config.Save.
            Config.Values["DataBaseName"] = "demo.db";
            SetDatabasePath();
            ShowMask();
            Auth.Instance().SetLoginDemo((error, obj) => Device.BeginInvokeOnMainThread(() =>
            {
                // The callback's error flag is not read, so IsDemo is set and the menu entered in
                // every case.
                Preferences.Set("IsDemo", true);
                HideMask();
                Enter();
            }));
        }

        void LoginOffline()
        {
            SetDatabasePath();
            ShowMask();
            Auth.Instance().SetLoginOffline((error, obj) => Device.BeginInvokeOnMainThread(() =>
            {
                HideMask();
                Enter();
            }));
        }

        void Enter()
        {
            // Setting the flag before the push lets the next OnAppearing recognize a return from
            // the menu.
            loggedIn = true;
            onLogin?.Invoke();
            Navigation.PushAsync(menuPage, true);
        }

        /// <summary>
        /// This runs on the main thread because callers are service callbacks; the mask is hidden
        /// on the given page, which may be a selection page rather than this one.
        /// </summary>
        void Fail(ISBaseContentPage page, object message) => Device.BeginInvokeOnMainThread(() =>
        {
            page.HideMask();
            page.ShowMessage(Errors.Error, message?.ToString());
        });

        /// <summary>
        /// Back here after a logout or an expired session: the password is cleared.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // On the first appearance, or any appearance with no login in between, nothing is
            // reset.
            if (!loggedIn)
                return;
            loggedIn = false;
            // Only the password is cleared; the server and login stay filled for the next attempt.
            PasswordEntry.Text = "";
            onReturn?.Invoke();
        }
    }
}
