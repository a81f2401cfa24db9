/*
 * Lists the application name, shown in bold only when this page's TypeApp is ISAppsType.MAIN_APPS.
 */
using Components;
using Core;
using Xamarin.Forms;

namespace GalleVio.Pages.Info
{
    /// <summary>
    /// The applications this client offers; there is one (ISAppsType.MAIN_APPS).
    /// </summary>
    public class AppsPage : ISBaseContentPage
    {
        public AppsPage() : base()
        {
            PageTitle = Lang.Text("Додатки", "Приложения");
            PageContent = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(20),
                    Children = { new ISLabel { Text = App.AppName, FontSize = 16, FontAttributes = TypeApp == ISAppsType.MAIN_APPS ? FontAttributes.Bold : FontAttributes.None } }
                }
            };
        }
    }
}
