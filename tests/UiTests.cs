using GalleVio;
using GalleVio.Pages.Login;
using GalleVio.Themes;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class UiTests
    {
        [Fact]
        public void AppStartsOnTheLoginPageWithTheLightTheme()
        {
            MainLoop.Start();
            TestPlatform.Init();

            var app = TestPlatform.Wait<App>(done => Device.BeginInvokeOnMainThread(() => done(new App())));

            var navigation = Assert.IsType<NavigationPage>(app.MainPage);
            Assert.IsType<DBAddPage>(navigation.RootPage);
            Assert.Same(navigation.RootPage, navigation.CurrentPage);
            Assert.Contains(app.Resources.MergedDictionaries, d => d is LightTheme);
        }
    }
}
