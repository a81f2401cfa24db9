/*
 * Builds the page shell that every screen derives from: a header row, a body holding the page's
 * own view, an empty-data caption, and three overlays stacked above them in one grid. Each overlay
 * has a show and hide pair. OpenMenu and CloseMenu slide the menu and toggle its dimming backdrop.
 * OpenMessage and CloseMessage show the in-page dialog and pass the pressed button to one stored
 * callback. ShowMask and HideMask cover the page with a spinner. OnAppearing rebuilds texts when
 * the culture has changed, and OnSizeAllocated records the size and calls ChangeOrientation when
 * the aspect flips.
 */
using System;
using System.Globalization;
using Components;
using Core;
using GalleVio.Language;
using GalleVio.Style;
using Xamarin.Forms;

namespace GalleVio.Pages
{
    public enum ISAppsType { MAIN_APPS }

    public enum PagePosition { }

    /// <summary>
    /// Base of every page: a header (back and menu buttons, logo, title) over the body that holds
    /// PageContent, and three overlays: the slide menu with its backdrop, the message box and the
    /// mask. Messages are shown in the page itself, never through DisplayAlert.
    /// </summary>
    public class ISBaseContentPage : ContentPage
    {
        /// <summary>The logo of the current theme, set by the App; new pages show it.</summary>
        public static ImageSource Logo { get; set; }
        public static ISAppsType TypeApp { get; set; }
        /// <summary>The settings page, pushed from the slide menu.</summary>
        public static ISBaseContentPage SettingsPage { get; set; }

        public ISSlideMenu SlideMenu { get; }
        /// <summary>
        /// The dimming backdrop behind the open menu. It holds the tap and swipe recognizers only
        /// while the menu is open.
        /// </summary>
        protected Grid _gridBack;
        protected TapGestureRecognizer tapGridForOpenMenu;
        protected SwipeGestureRecognizer leftSwipeGesture;
        protected Image LogoImage;

        public Label MessageTitle, MessageText;
        public Button MessageOk, MessageYes, MessageNo;

        readonly Button backButton, menuButton;
        readonly StackLayout header;
        readonly Label titleLabel, emptyLabel;
        readonly ContentView body;
        readonly Grid messageBox, mask;
        /// <summary>
        /// The single pending dialog callback. Opening another message before this one closes
        /// replaces it, so only the latest caller gets an answer.
        /// </summary>
        Events.DialogResultDelegate messageCallback;
        /// <summary>
        /// The culture the page's texts were last built in, taken when the page is constructed.
        /// </summary>
        CultureInfo shownCulture = Settings.CurrentCulture;
        /// <summary>
        /// The last accepted size. Both stay 0 until the first real allocation, so that allocation
        /// never counts as a turn.
        /// </summary>
        double lastWidth, lastHeight;

        public ISBaseContentPage()
        {
            BackgroundColor = StyleColor.MainBack;
            NavigationPage.SetHasNavigationBar(this, false);

            backButton = new Button { Text = "<", WidthRequest = 44, BackgroundColor = Color.Transparent };
            backButton.Clicked += (s, e) =>
            {
                // SendBackButtonPressed runs OnBackButtonPressed, so a page that overrides it to
                // return true handles back itself. Otherwise the page pops only when one lies
                // below it, so the root page is never popped.
                if (!SendBackButtonPressed() && Navigation.NavigationStack.Count > 1)
                    Navigation.PopAsync();
            };
            menuButton = new Button { Text = "≡", WidthRequest = 44, BackgroundColor = Color.Transparent, IsVisible = false };
            menuButton.Clicked += (s, e) => OpenMenu();
            // Logo is read once here. Setting it later changes only pages built afterwards.
            LogoImage = new Image { Source = Logo, Aspect = Aspect.AspectFit, HeightRequest = 32, WidthRequest = 32 };
            titleLabel = new ISLabel { FontSize = 16, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5),
                Children = { backButton, LogoImage, titleLabel, menuButton }
            };

            body = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand };
            emptyLabel = new ISLabel { IsVisible = false, HorizontalTextAlignment = TextAlignment.Center, Margin = new Thickness(30, 25) };
            var main = new StackLayout { Spacing = 0, Children = { header, body, emptyLabel } };

            SlideMenu = new ISSlideMenu();
            // Every menu button gets the same handler with itself as sender, so an override tells
            // the buttons apart by their TypeStr.
            foreach (var button in SlideMenu.View.Buttons)
                button.Clicked += (s, e) => SlideButton_Click(s);
            // Starts hidden and without recognizers; OpenMenu adds them and CloseMenu removes
            // them.
            _gridBack = new Grid { IsVisible = false, BackgroundColor = Color.FromRgba(0, 0, 0, 0.3) };
            tapGridForOpenMenu = new TapGestureRecognizer();
            tapGridForOpenMenu.Tapped += (s, e) => CloseMenu();
            leftSwipeGesture = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
            leftSwipeGesture.Swiped += (s, e) => CloseMenu();

            MessageTitle = new ISLabel { FontSize = 16, FontAttributes = FontAttributes.Bold };
            MessageText = new ISLabel { FontSize = 14 };
            MessageOk = new Button { Text = "OK" };
            MessageOk.Clicked += (s, e) => CloseMessage(DialogResultType.Yes);
            MessageYes = new Button();
            MessageYes.Clicked += (s, e) => CloseMessage(DialogResultType.Yes);
            MessageNo = new Button();
            MessageNo.Clicked += (s, e) => CloseMessage(DialogResultType.No);
            // Buttons sit in the order No, Yes, OK. OpenMessage shows either OK alone or the Yes
            // and No pair.
            messageBox = new Grid
            {
                IsVisible = false,
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.3),
                Children =
                {
                    new Frame
                    {
                        Margin = new Thickness(30),
                        VerticalOptions = LayoutOptions.Center,
                        CornerRadius = 8,
                        BackgroundColor = StyleColor.MainBack,
                        Content = new StackLayout
                        {
                            Children =
                            {
                                MessageTitle, MessageText,
                                new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End, Children = { MessageNo, MessageYes, MessageOk } }
                            }
                        }
                    }
                }
            };

            mask = new Grid
            {
                IsVisible = false,
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.2),
                Children = { new ActivityIndicator { IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center } }
            };

            // Grid children with no row or column share one cell, and later children draw on top.
            // The mask covers the message box, which covers the menu, its backdrop and the page.
            Content = new Grid { Children = { main, _gridBack, SlideMenu, messageBox, mask } };
        }

        public View PageContent { get => body.Content; set => body.Content = value; }

        public string PageTitle { get => titleLabel.Text; set => titleLabel.Text = value; }

        /// <summary>A re-entry guard set before a push; cleared whenever the page appears.</summary>
        public bool IsDissabledForm { get; set; }

        public void SetHeaderBackButton(bool visible) => backButton.IsVisible = visible;

        public void SetHeaderMenuButton(bool visible) => menuButton.IsVisible = visible;

        /// <summary>Adds an icon button to the header, before the menu button.</summary>
        protected ImageButton AddHeaderIcon(ImageSource icon, EventHandler clicked)
        {
            var button = new ImageButton { Source = icon, WidthRequest = 32, HeightRequest = 32, BackgroundColor = Color.Transparent, VerticalOptions = LayoutOptions.Center };
            button.Clicked += clicked;
            // Each icon goes just before the menu button, so icons keep the order they were added
            // in. With back, logo, title and menu, the first icon lands at index 3 and the second
            // at index 4, after the first.
            header.Children.Insert(header.Children.IndexOf(menuButton), button);
            return button;
        }

        /// <summary>Shows the message under the body; an empty one shows nothing.</summary>
        public void SetEmptyDataView(string message)
        {
            emptyLabel.Text = message;
            // A null or empty message hides the label instead of leaving a blank gap.
            emptyLabel.IsVisible = !string.IsNullOrEmpty(message);
        }

        public void ShowMask()
        {
            mask.IsVisible = true;
            // IsBusy is raised and lowered together with the mask, so the two always match.
            IsBusy = true;
        }

        public void HideMask()
        {
            mask.IsVisible = false;
            IsBusy = false;
        }

        /// <summary>Shows the message with OK, which closes it and calls back with Yes.</summary>
        public void ShowMessage(string title, string message, Events.DialogResultDelegate callback = null) => OpenMessage(title, message, callback, false);

        public void ShowMessageYesNo(string title, string message, Events.DialogResultDelegate callback) => OpenMessage(title, message, callback, true);

        void OpenMessage(string title, string message, Events.DialogResultDelegate callback, bool yesNo)
        {
            MessageTitle.Text = title;
            MessageText.Text = message;
            // The Yes and No texts are set on every open, so they follow a language changed after
            // the page was built.
            MessageYes.Text = Lang.Text("Так", "Да");
            MessageNo.Text = Lang.Text("Ні", "Нет");
            // For a Yes/No message, OK is hidden and Yes and No are shown; for a plain message it
            // is the other way round.
            MessageOk.IsVisible = !yesNo;
            MessageYes.IsVisible = MessageNo.IsVisible = yesNo;
            messageCallback = callback;
            messageBox.IsVisible = true;
        }

        void CloseMessage(DialogResultType result)
        {
            messageBox.IsVisible = false;
            // The callback is taken and cleared before it runs. A callback that opens a new
            // message then keeps the new callback instead of having it wiped afterwards.
            var callback = messageCallback;
            messageCallback = null;
            callback?.Invoke(result, null);
        }

        void OpenMenu()
        {
            // Without this guard, a second open would add the backdrop's recognizers a second
            // time.
            if (SlideMenu.IsOpen)
                return;
            SlideMenu.Opacity = 1;
            SlideMenu.IsOpen = true;
            _gridBack.IsVisible = true;
            _gridBack.GestureRecognizers.Add(tapGridForOpenMenu);
            _gridBack.GestureRecognizers.Add(leftSwipeGesture);
            // The menu's left margin is minus MenuWidth, so a shift of plus MenuWidth brings its
            // left edge to 0. The 150 ms animation is not awaited.
            SlideMenu.TranslateTo(ISSlideMenu.MenuWidth, 0, 150, Easing.Linear);
        }

        void CloseMenu()
        {
            SlideMenu.TranslateTo(0, 0, 150, Easing.Linear);
            // Opacity drops at once, so the menu vanishes without waiting for the slide back.
            SlideMenu.Opacity = 0;
            SlideMenu.IsOpen = false;
            _gridBack.IsVisible = false;
            // The recognizers are removed so the hidden backdrop holds none while the menu is
            // closed.
            _gridBack.GestureRecognizers.Remove(tapGridForOpenMenu);
            _gridBack.GestureRecognizers.Remove(leftSwipeGesture);
        }

        /// <summary>Every slide-menu button calls this with itself as sender.</summary>
        protected virtual void SlideButton_Click(object sender) { }

        /// <summary>Re-reads the texts that follow the language.</summary>
        protected virtual void ChangeLanguage()
        {
            // The base refreshes only the menu captions. Overrides call it and then refresh their
            // own texts.
            SlideMenu.View.SetCaptions();
        }

        /// <summary>
        /// Called only from OnSizeAllocated, and only when width and height swap which one is
        /// larger.
        /// </summary>
        protected virtual void ChangeOrientation() { }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Cleared on every appearance, so a page that set the guard before pushing another
            // page reacts again once it is back on top.
            IsDissabledForm = false;
            // This is a reference comparison. It holds because CurrentCulture is always one of the
            // Settings.Languages instances.
            if (shownCulture != Settings.CurrentCulture)
            {
                shownCulture = Settings.CurrentCulture;
                ChangeLanguage();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Layout can report zero or unchanged sizes several times. Those calls change nothing
            // here.
            if (width <= 0 || height <= 0 || (width == lastWidth && height == lastHeight))
                return;
            // Example: after 360x640, an allocation of 640x360 gives (true) != (false), so it is a
            // turn. A change from 360x640 to 360x600 stays portrait and is not.
            bool turned = lastWidth > 0 && (width > height) != (lastWidth > lastHeight);
            lastWidth = width;
            lastHeight = height;
            // ScreenSize is shared by all pages, so it holds the size of whichever page was
            // allocated last.
            StyleSize.ScreenSize = new Size(width, height);
            if (turned)
                ChangeOrientation();
        }
    }

    /// <summary>
    /// The slide menu, laid out just left of the screen and hidden (Opacity 0); opening slides it
    /// in by MenuWidth.
    /// </summary>
    public class ISSlideMenu : ContentView
    {
        public const double MenuWidth = 260;

        public ISSlideMenu()
        {
            View = new ISSlideMenuView();
            Content = new ScrollView { Content = View };
            Opacity = 0;
            // The width matches MenuWidth, the distance OpenMenu slides it.
            WidthRequest = MenuWidth;
            HorizontalOptions = LayoutOptions.Start;
            // The negative margin puts the menu's right edge on the screen's left edge while it is
            // closed.
            Margin = new Thickness(-MenuWidth, 0, 0, 0);
            BackgroundColor = StyleColor.MainBack;
        }

        public bool IsOpen { get; set; }
        public ISSlideMenuView View { get; }
    }

    /// <summary>
    /// One button per action the pages handle; the StructUnit one stays hidden until a page shows it.
    /// </summary>
    public class ISSlideMenuView : StackLayout
    {
        /// <summary>
        /// The order matters: index 3 is StructUnit, and the captions in SetCaptions follow the
        /// same order.
        /// </summary>
        static readonly string[] Types = { "Settings", "AboutApplication", "Contacts", "StructUnit", "Apps", "Exit" };

        public ISSlideMenuView()
        {
            Padding = new Thickness(10, 20);
            foreach (var type in Types)
            {
                var button = new ISSlideButton { TypeStr = type, HorizontalOptions = LayoutOptions.FillAndExpand };
                Buttons.Add(button);
                Children.Add(button);
            }
            // Index 3 is the "StructUnit" entry of Types.
            StructUnitButton = Buttons[3];
            StructUnitButton.IsVisible = false;
            SetCaptions();
        }

        public System.Collections.Generic.List<ISSlideButton> Buttons { get; } = new System.Collections.Generic.List<ISSlideButton>();
        public ISSlideButton StructUnitButton { get; }

        public void SetCaptions()
        {
            string[][] captions =
            {
                new[] { "Налаштування", "Настройки" }, new[] { "Про додаток", "О приложении" }, new[] { "Контакти", "Контакты" },
                new[] { "Підрозділ", "Подразделение" }, new[] { "Додатки", "Приложения" }, new[] { "Вихід", "Выход" },
            };
            // Captions are matched by index, so captions needs at least as many rows as Types has
            // entries.
            for (int i = 0; i < Buttons.Count; i++)
                Buttons[i].Caption = Lang.Text(captions[i]);
        }
    }
}
