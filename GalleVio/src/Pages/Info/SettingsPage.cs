/*
 * Settings page that specializes BaseSettingsPage in three ways. Deleting data also clears the
 * stored user's photo and sync date. Changing the language switches the culture and reapplies the
 * user's language. Refreshing the theme also updates the menu page and the shared logo.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalleVio.Controls;
using Logic;
using Core;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using GalleVio.Language;
using GalleVio.Style;

namespace GalleVio.Pages.Info
{
    public class SettingsPage : BaseSettingsPage
    {

        public SettingsPage() : base()
        {
        }

        /// <summary>
        /// The order matters: local data is deleted first, then the current user's record is reset
        /// and saved again, and the base implementation with its callback runs last. The photo is
        /// cleared both on the saved login record and on the in-memory authorized user. DateSync is
        /// set to DateTime.MinValue.
        /// </summary>
        public async override Task DataBaseDel(Core.Events.EmptyDelegate callback)
        {
            await Logic.DBContext.BaseDBContext.Instance().DelDataAsync();
            if (this.UserFind != null)
            {
                UserFind.Photo = null;
                Authorization.Auth.Instance().AutorizeUser.Photo = null;
                UserFind.DateSync = DateTime.MinValue;
                await Logic.DBContext.LoginsDBContext.Instance().AddOrUpdateRecordsAsync(UserFind);
            }

            await base.DataBaseDel(callback);
        }

        protected override void ChangeLanguageButton_Clicked(object sender, EventArgs e)
        {
            base.ChangeLanguageButton_Clicked(sender, e);

            // Acts only when a language is selected and its culture differs from the current one.
            // Picking the active language again does nothing beyond the base handler.
            if (!string.IsNullOrEmpty(LanguageValue) && Settings.CurrentCulture != Settings.Languages[LanguageValue])
            {
                Settings.ChangeCurrentCultureInfo(Settings.Languages[LanguageValue]);

                try
                {
                    ShowMask();
                    // The demo user id from config becomes the current user id before the language
                    // is applied. Any exception is logged under the handler's name and not
                    // rethrown.
                    Core.Common.CurentUser.userid = Config.Values["DemoUser"].ToString();
                    SetUserLanguage();
                }
                catch (Exception ex)
                {
                    Logger.LogException("_changeLanguageButton_Clicked", ex);
                }
            }
        }

        public override void SetThemeMenuPage()
        {
            base.SetThemeMenuPage();

            App.MenuPage.SetTheme();

            // Picks the light or dark logo variant from the device theme. The shared Logo is set
            // before this page's image reads it.
            if (StyleColor.DeviceTheme == Theme.Light)
            {
                ISBaseContentPage.Logo = ImageSource.FromResource("GalleVio.Images.logo2.png");
            }
            else
            {
                ISBaseContentPage.Logo = ImageSource.FromResource("GalleVio.Images.logo2_d.png");
            }
            LogoImage.Source = ISBaseContentPage.Logo;
        }
    }
}
