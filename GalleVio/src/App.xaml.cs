/*
 * Sets up the app: initializes the DevExpress grid and popup libraries, picks a logo and theme,
 * and shows a navigation stack rooted at a database page that leads to the main menu. The
 * lifecycle hooks set Auth.IsActiveApp. On start and on resume they ask the platform for the OS
 * theme and apply it to static style state, the DevExpress theme name and both held pages. On
 * resume, Ping also checks the session in the background; if the check fails, it clears the static
 * CurentUser fields and pops to the root page. ThemeLoader is a lazily created singleton that
 * merges a light or dark resource dictionary when the theme changes.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Authorization;
using Core;
using Core.Common;
using DevExpress.XamarinForms.Core.Themes;
using GalleVio.Language;
using GalleVio.Pages;
using GalleVio.Pages.Desktop;
using GalleVio.Pages.Info;
using GalleVio.Pages.Login;
using GalleVio.Style;
using Theme = Core.Theme;

namespace GalleVio
{
    public partial class App : Application
    {
        public static string AppName = "ISpro";
        public static bool isDissabledForm = false;
        public static bool IsAutorization = false;
        public static PagePosition _PagePosition;
        public static DateTime SessionTime;
        public static MainMenuPage MenuPage;
        DBAddPage DBPage;
        public App()
        {
            InitializeComponent();
            // Set before any page is constructed, so texts built in page constructors use the
            // saved culture.
            AppResources.Culture = Settings.CurrentCulture;
            // Initialize the DevExpress.XamarinForms.DataGrid library.
            DevExpress.XamarinForms.DataGrid.Initializer.Init();
            DevExpress.XamarinForms.Popup.Initializer.Init();
            ISBaseContentPage.Logo = StyleColor.DeviceTheme == Theme.Light ?
                ImageSource.FromResource("GalleVio.Images.logo2.png") :
                ImageSource.FromResource("GalleVio.Images.logo2_d.png");
            MenuPage = new MainMenuPage();


            // The page receives the menu page and two callbacks. The first switches the culture to
            // the language stored under "Language" in Config.Values, then sets the app type and
            // the settings page. The second does nothing.
            DBPage = new DBAddPage(MenuPage, () =>
            {
                Settings.ChangeCurrentCultureInfo(Settings.Languages[(string)Config.Values["Language"]]);
                
                ISBaseContentPage.TypeApp = ISAppsType.MAIN_APPS;
                ISBaseContentPage.SettingsPage = new SettingsPage();
            },
            () =>
            {
            });

            MainPage = new NavigationPage(DBPage);
            MainPage.BackgroundColor = StyleColor.MainBack;
            // At this point SetTheme has not run yet, so the current ThemeManager.ThemeName
            // decides the dictionary. The first Instance access also registers the loader for
            // later theme changes.
            ThemeLoader.Instance.LoadTheme();

        }
        /// <summary>
        /// The OS theme is applied inside a main-thread callback because StyleColor and the pages
        /// are UI state.
        /// </summary>
        private async Task AppTheme(bool isResume = false)
        {
            Theme theme = await DependencyService.Get<IPlatformInfo>().GetOperatingSystemTheme();
            Device.BeginInvokeOnMainThread(() =>
            {
                StyleColor.SystemTheme = theme;
                SetTheme(theme);
            });
        }
        protected override void OnStart()
        {
            Auth.IsActiveApp = true;
            // Not awaited, so OnStart returns while the theme lookup is still pending.
            AppTheme();
        }

        protected override void OnSleep()
        {
            Auth.IsActiveApp = false;

        }

        protected override void OnResume()
        {
            Auth.IsActiveApp = true;
            // The session check shows the mask, and the theme refresh starts right after without
            // waiting for the check.
            Ping(true);
            AppTheme(true);
        }
        void SetTheme(Theme theme)
        {
            // The event is raised before the queued update below runs, so handlers still see the
            // previous StyleColor.DeviceTheme.
            ThemeChagedEvent?.Invoke(this, new EventArgs());
            Device.BeginInvokeOnMainThread(() =>
            {
                StyleColor.DeviceTheme = theme;
                if (StyleColor.DeviceTheme == Theme.Light)
                {
                    // Changing ThemeName notifies handlers registered with ThemeManager, including
                    // ThemeLoader, which then merges the matching dictionary.
                    ThemeManager.ThemeName = "Light";
                    ISBaseContentPage.Logo = ImageSource.FromResource("GalleVio.Images.logo2.png");
                }
                else
                {
                    ThemeManager.ThemeName = "Dark";
                    ISBaseContentPage.Logo = ImageSource.FromResource("GalleVio.Images.logo2_d.png");
                }
                DBPage.SetTheme();
                MenuPage.SetTheme();
            });

        }
        /// <summary>
        /// Does nothing unless the top page of the navigation stack is an ISBaseContentPage. The
        /// check runs on a pool thread, and its callback is moved back to the main thread.
        /// </summary>
        public static void Ping(bool isShowMask = false)
        {
            ISBaseContentPage basePage = Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault() as ISBaseContentPage;
            if (basePage != null)
            {
                if (isShowMask)
                    basePage.ShowMask();
                Task.Run(() =>
                {
                    Auth.Instance().StartPing((error, responce) =>
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (isShowMask)
                                basePage.HideMask();
                            // On success, a non-empty string response is shown as a warning; any
                            // other response is ignored.
                            if (!error)
                            {
                                string message = responce as string;
                                if (!string.IsNullOrEmpty(message))
                                    basePage.ShowMessage(Errors.Warning, message, null);
                            }
                            else
                            {
                                // A failure with a null response shows nothing and leaves the user
                                // state as it is.
                                if (basePage != null && responce != null)
                                {
                                    string alert = responce.ToString();
                                    basePage.ShowMessage(Errors.Warning, alert, (result, value) =>
                                    {
                                        // Runs after the warning is dismissed. WWW or PING becomes
                                        // PING_FAILED, and any other type becomes FAILED; for
                                        // example, PING gives PING_FAILED. The identity fields are
                                        // then cleared and navigation returns to the root page
                                        // without awaiting.
                                        CurentUser.authType = (CurentUser.authType == AuthType.WWW || CurentUser.authType == AuthType.PING) ? AuthType.PING_FAILED : AuthType.FAILED;
                                        CurentUser.FirmID = 0;
                                        CurentUser.userid = "";
                                        CurentUser.stationId = 0;
                                        CurentUser.isSet = false;
                                        App.Current.MainPage.Navigation.PopToRootAsync();
                                    });
                                }
                            }
                        });

                    });

                });
            }
        }
        internal event EventHandler ThemeChagedEvent;
    }
    /// <summary>
    /// The constructor registers the single instance with ThemeManager, so after the first Instance
    /// access every theme change reloads the resources.
    /// </summary>
    internal class ThemeLoader : IThemeChangingHandler
    {
        private static ThemeLoader instance;
        public static ThemeLoader Instance
        {
            get {
                if(instance == null)
                    instance = new ThemeLoader();
                return instance;
            }
        }
        /// <summary>
        /// DependencyService.Get returns null when no platform implementation is registered;
        /// LoadTheme then merges only the shared dictionary.
        /// </summary>
        IThemeLoader platformLoader;
        private ThemeLoader()
        {
            platformLoader = DependencyService.Get<IThemeLoader>();
            ThemeManager.AddThemeChangedHandler(this);
        }
        public void LoadTheme()
        {
            // Any theme name other than "Light" selects DarkTheme.
            bool isLight = ThemeManager.ThemeName == "Light";
            ResourceDictionary themeResource = null;
            if (isLight)
            {
                themeResource = new GalleVio.Themes.LightTheme();
            }
            else
            {
                themeResource = new GalleVio.Themes.DarkTheme();
            }

            if (themeResource != null)
            {
                // The dictionary is merged into the application resources first, then passed to
                // the platform loader together with the light flag.
                Application.Current.Resources.MergedDictionaries.Add(themeResource);
                platformLoader?.LoadTheme(themeResource, isLight);
            }
        }
        void IThemeChangingHandler.OnThemeChanged()
        {
            LoadTheme();
        }
    }
}
