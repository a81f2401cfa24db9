/*
 * Shows the application name in bold with its platform version below, inside a padded scroll view.
 */
using Components;
using Core;
using Xamarin.Forms;

namespace GalleVio.Pages.Info
{
    /// <summary>
    /// The application's name and version.
    /// </summary>
    public class AboutApplicationPage : ISBaseContentPage
    {
        public AboutApplicationPage() : base()
        {
            // The Lang.Text arguments are the Ukrainian text and then the Russian text.
            PageTitle = Lang.Text("Про додаток", "О приложении");
            PageContent = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(20),
                    Children =
                    {
                        new ISLabel { Text = App.AppName, FontSize = 18, FontAttributes = FontAttributes.Bold },
                        new ISLabel { Text = Lang.Text("Версія: ", "Версия: ") + Config.PlatformInfo.GetVersion() }
                    }
                }
            };
        }
    }
}
