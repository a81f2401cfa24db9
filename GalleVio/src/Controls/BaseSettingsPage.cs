/*
 * Builds the settings screen on top of the page shell and ties its controls to the shared state.
 * The theme switch updates the colours and the grid theme at once. The clear button asks for
 * confirmation, masks the page and runs the overridable DataBaseDel, which must call back to lift
 * the mask. Appearing selects the current language in the picker and loads the user's stored
 * login. SetUserLanguage reports the picked language to the server and, only on success, saves it
 * and re-reads texts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Authorization;
using Components;
using Core;
using Core.Common;
using DevExpress.XamarinForms.Core.Themes;
using GalleVio.Language;
using GalleVio.Pages;
using GalleVio.Style;
using Logic.DBContext;
using Xamarin.Forms;

namespace GalleVio.Controls
{
    /// <summary>
    /// The settings controls: language, dark theme and clearing the local data. The app's page
    /// says what a language change and the clearing do.
    /// </summary>
    public class BaseSettingsPage : ISBaseContentPage
    {
        public Picker LanguagePicker;
        public ISButton ChangeLanguageButton;
        public Switch DarkThemeSwitch;
        public ISButton ClearDataButton;

        /// <summary>The stored login of the current user, read on appearing.</summary>
        protected Autorize UserFind;
        /// <summary>The picked key of Settings.Languages.</summary>
        protected string LanguageValue;

        readonly ISLabel languageLabel = new ISLabel(), themeLabel = new ISLabel { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };

        public BaseSettingsPage()
        {
            LanguagePicker = new Picker { ItemsSource = Settings.Languages.Keys.ToList() };
            // LanguageValue follows the picker, including the selection made in OnAppearing.
            LanguagePicker.SelectedIndexChanged += (s, e) => LanguageValue = LanguagePicker.SelectedItem as string;
            ChangeLanguageButton = new ISButton();
            ChangeLanguageButton.Clicked += ChangeLanguageButton_Clicked;

            DarkThemeSwitch = new Switch { IsToggled = StyleColor.DeviceTheme == Theme.Dark };
            DarkThemeSwitch.Toggled += (s, e) =>
            {
                // DeviceTheme and the grid theme name change together. SetThemeMenuPage then reads
                // MainBack, whose value is computed from DeviceTheme on each read.
                StyleColor.DeviceTheme = e.Value ? Theme.Dark : Theme.Light;
                ThemeManager.ThemeName = e.Value ? "Dark" : "Light";
                SetThemeMenuPage();
            };

            ClearDataButton = new ISButton();
            ClearDataButton.Clicked += (s, e) => ShowMessageYesNo(Errors.Warning, Lang.Text("Видалити локальні дані?", "Удалить локальные данные?"), async (result, value) =>
            {
                if (result != DialogResultType.Yes)
                    return;
                // The mask is lifted by DataBaseDel's callback on success, or in the catch on
                // failure. An override that never calls back leaves it shown.
                ShowMask();
                try
                {
                    // The exception is caught inside this async callback, because the dialog's
                    // caller does not observe it.
                    await DataBaseDel(() => HideMask());
                }
                catch (Exception ex)
                {
                    Logger.LogException("DataBaseDel", ex);
                    HideMask();
                    ShowMessage(Errors.Error, ex.Message);
                }
            });

            SetCaptions();
            PageContent = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(20),
                    Spacing = 15,
                    Children =
                    {
                        languageLabel, LanguagePicker, ChangeLanguageButton,
                        new StackLayout { Orientation = StackOrientation.Horizontal, Children = { themeLabel, DarkThemeSwitch } },
                        ClearDataButton
                    }
                }
            };
        }

        void SetCaptions()
        {
            PageTitle = Lang.Text("Налаштування", "Настройки");
            languageLabel.Text = LanguagePicker.Title = Lang.Text("Мова", "Язык");
            ChangeLanguageButton.Text = Lang.Text("Змінити мову", "Изменить язык");
            themeLabel.Text = Lang.Text("Темна тема", "Темная тема");
            ClearDataButton.Text = Lang.Text("Очистити локальні дані", "Очистить локальные данные");
        }

        protected override void ChangeLanguage()
        {
            base.ChangeLanguage();
            SetCaptions();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // First cannot fail, since CurrentCulture is always one of Settings.Languages. Setting
            // SelectedItem also updates LanguageValue through the picker's handler.
            LanguagePicker.SelectedItem = Settings.Languages.First(l => l.Value == Settings.CurrentCulture).Key;
            // Null when no stored login has the current user's KpuRcd as its WorkerRcd.
            UserFind = LoginsDBContext.Instance().getRecords().FirstOrDefault(m => m.WorkerRcd == CurentUser.KpuRcd);
        }

        /// <summary>Clears the local data; the base only reports that it is done.</summary>
        public virtual Task DataBaseDel(Events.EmptyDelegate callback)
        {
            // The base calls back synchronously, so the mask is lifted before the await returns.
            callback?.Invoke();
            return Task.CompletedTask;
        }

        protected virtual void ChangeLanguageButton_Clicked(object sender, EventArgs e) { }

        /// <summary>
        /// Tells the server the current language; on success stores it in the config and
        /// re-reads this page's texts.
        /// </summary>
        protected void SetUserLanguage()
        {
            // HideMask below expects the caller to have shown the mask first. The reply is handled
            // on the main thread because it touches the page's views.
            Auth.Instance().SetUserLanguage(Lang.Current, (error, obj) => Device.BeginInvokeOnMainThread(() =>
            {
                HideMask();
                if (error)
                {
                    ShowMessage(Errors.Error, Errors.SetUserLanguageMsg);
                    return;
                }
                // The picker's key is stored, not the culture, matching the keys of
                // Settings.Languages.
                Config.Values["Language"] = LanguageValue;
                Config.Save();
                // ChangeLanguage also refreshes the slide menu captions through the base.
                ChangeLanguage();
            }));
        }

        public virtual void SetThemeMenuPage()
        {
            // Only the page background is repainted here; overrides can restyle more.
            BackgroundColor = StyleColor.MainBack;
        }
    }
}
