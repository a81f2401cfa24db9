// Stands in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: loads the Forms application, forwards pause/resume as sleep/resume,
// and raises Appearing/Disappearing as pages are shown and hidden.
using System.ComponentModel;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Imitates the Android Forms activity: LoadApplication makes the app current, sends start and
    /// shows the main page, pause and resume become sleep and resume, and Appearing and
    /// Disappearing come only from main-page changes and from pushes and pops on navigation pages
    /// that are on screen.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;
        Page mainPage;
        bool paused;

        /// <summary>
        /// Nothing in this stub reads these two values, unlike Xamarin.Forms, which uses them as
        /// the tab and toolbar layouts it inflates.
        /// </summary>
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>Makes the app current, sends its start, and shows its main page.</summary>
        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new System.ArgumentNullException(nameof(application));
            Application.Current = application;
            application.PropertyChanged += OnApplicationPropertyChanged;
            application.DescendantAdded += (s, e) => Watch(e.Element);
            application.SendStart();
            ShowMainPage();
        }

        protected override void OnPause()
        {
            base.OnPause();
            paused = true;
            application?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (paused)
                application?.SendResume();
            paused = false;
        }

        /// <summary>Back goes to the app's pages first; when none of them takes it, the activity finishes.</summary>
        public override void OnBackPressed()
        {
            if (application?.MainPage?.SendBackButtonPressed() != true)
                base.OnBackPressed();
        }

        void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                ShowMainPage();
        }

        void ShowMainPage()
        {
            mainPage?.SendDisappearing();
            mainPage = application.MainPage;
            Watch(mainPage);
            mainPage?.SendAppearing();
        }

        void Watch(Element element)
        {
            if (element is NavigationPage navigation)
            {
                navigation.Pushed -= OnPushed;
                navigation.Pushed += OnPushed;
                navigation.Popped -= OnPopped;
                navigation.Popped += OnPopped;
                navigation.PoppedToRoot -= OnPoppedToRoot;
                navigation.PoppedToRoot += OnPoppedToRoot;
            }
        }

        // A page is on screen when it is the main page or the current page of a container on screen.
        bool IsShown(Page page) => page == mainPage || (page?.Parent is IPageContainer<Page> container && container.CurrentPage == page && IsShown(container as Page));

        void OnPushed(object sender, NavigationEventArgs e)
        {
            var navigation = (NavigationPage)sender;
            if (!IsShown(navigation))
                return;
            var stack = navigation.Navigation.NavigationStack;
            if (stack.Count > 1)
                stack[stack.Count - 2].SendDisappearing();
            e.Page.SendAppearing();
        }

        void OnPopped(object sender, NavigationEventArgs e)
        {
            var navigation = (NavigationPage)sender;
            if (!IsShown(navigation))
                return;
            e.Page.SendDisappearing();
            navigation.CurrentPage?.SendAppearing();
        }

        void OnPoppedToRoot(object sender, NavigationEventArgs e)
        {
            var navigation = (NavigationPage)sender;
            if (!IsShown(navigation))
                return;
            foreach (var page in ((PoppedToRootEventArgs)e).PoppedPages.Reverse())
                page.SendDisappearing();
            navigation.CurrentPage?.SendAppearing();
        }
    }
}
