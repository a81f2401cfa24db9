/*
 * Drives the Android head in-process. Each fact calls Start, which launches the program through
 * MainActivity and keeps the activity, the app folder and the platform service in fields that the
 * helpers and assertions share. OnMain runs UI work on the main thread and blocks the test thread
 * until it finishes, rethrowing any failure. Render builds whichever renderer Forms has registered
 * for an element, so native properties can be read back. The facts cover the login flows, renderer
 * styling and input handling, file and compression helpers, code and image output, theming and
 * location.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Authorization;
using Components;
using Components.Interfaces;
using Core;
using DroidHost;
using GalleVio.Components;
using GalleVio.Droid;
using GalleVio.Pages;
using GalleVio.Pages.Desktop;
using GalleVio.Pages.Login;
using GalleVio.Style;
using GalleVio.Themes;
using GalleVio.ViewModels;
using GalleVio.Views;
using Logic.DBContext;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using YourTime.Droid;
using AButton = Android.Widget.Button;
using Button = Xamarin.Forms.Button;
using Color = Xamarin.Forms.Color;
using Path = System.IO.Path;
using View = Xamarin.Forms.View;
using XApp = Xamarin.Forms.Application;

namespace Tests
{
    /// <summary>The Android head's jobs, each on a program started from MainActivity in a new temp app folder.</summary>
    public class DroidTests
    {
        /// <summary>
        /// Expected (Text, Descr) pairs of the main menu's title rows after a demo login, in menu
        /// order. Login returns the same shape, so one Assert.Equal compares them; the offline fact
        /// expects the identical array, which shows the cached tree matches the demo one.
        /// </summary>
        static readonly (string, string)[] DemoTitles = { ("Усі документи", "1"), ("Вхідні", "1"), ("Вихідні", "0"), ("Проєкти", "0"), ("Архів", "0") };

        MainActivity activity;
        string folder;
        IPlatformInfo platform;

        /// <summary>
        /// Passing a previous run's folder restarts the program over the data it left, as the
        /// offline fact does. All three fields are overwritten on each call.
        /// </summary>
        void Start(string appFolder = null)
        {
            activity = MainLoop.StartProgram(appFolder);
            // The folder is taken from HOME rather than from the platform service, so the platform
            // fact has an independent value to check AppFolder against.
            folder = System.Environment.GetEnvironmentVariable("HOME");
            platform = Config.PlatformInfo;
        }

        /// <summary>
        /// Blocks the calling thread until work has run on the UI thread. The result and any
        /// exception come back together as one tuple because the exception cannot propagate across
        /// threads; renderers and Forms elements in these facts are touched only inside this call.
        /// </summary>
        static T OnMain<T>(Func<T> work)
        {
            var (result, error) = TestPlatform.Wait<(T, Exception)>(done => Device.BeginInvokeOnMainThread(() =>
            {
                // If work throws, done receives the default result and the exception, so Wait gets
                // an answer in both cases.
                try { done((work(), null)); }
                catch (Exception e) { done((default, e)); }
            }));
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        // The renderer Forms registered for the element's type, made for the activity and given the element.
        ViewRenderer<TElement, TNative> Render<TElement, TNative>(TElement element) where TElement : View where TNative : Android.Views.View
        {
            // The registered handler type is constructed with the activity as its single argument.
            // The cast throws if that renderer's type arguments are not TElement and TNative.
            var renderer = (ViewRenderer<TElement, TNative>)Activator.CreateInstance(Registrar.Registered.GetHandlerType(element.GetType()), activity);
            // Callers read Control straight after this returns, so the element must be set before
            // the renderer is handed out.
            renderer.SetElement(element);
            return renderer;
        }

        static (int, int) PngSize(byte[] png)
        {
            // InJustDecodeBounds makes DecodeByteArray fill only OutWidth and OutHeight without
            // building a bitmap. The call's return value is therefore not used.
            var bounds = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeByteArray(png, 0, png.Length, bounds);
            return (bounds.OutWidth, bounds.OutHeight);
        }

        // Taps the login page's button, waits for the main menu's tree and returns its title rows.
        static (string, string)[] Login(Func<DBAddPage, Button> button)
        {
            // The click is raised on the main thread on the DBAddPage at the root of the
            // NavigationPage; the chooser decides which button is pressed.
            OnMain(() => { button((DBAddPage)((NavigationPage)XApp.Current.MainPage).RootPage).SendClicked(); return 0; });
            MainMenuViewModel menu = null;
            // Polls until MainMenuPage is on top, is no longer busy and its view model has items.
            // Because && short-circuits, menu is assigned only once the page test succeeds, so it
            // is never read while still null.
            TestPlatform.Until(() => OnMain(() => ((NavigationPage)XApp.Current.MainPage).CurrentPage is MainMenuPage page && !page.IsBusy
                && (menu = (MainMenuViewModel)page.ViewMainMenu.BindingContext).Items.Count > 0));
            // Keeps only the rows flagged IsTitle, projected to (Text, Descr) in menu order.
            return OnMain(() => menu.Items.Where(i => i.IsTitle).Select(i => (i.Text, i.Descr)).ToArray());
        }

        [Fact]
        public void Start_shows_the_login_page_with_the_camera_granted_and_writes_the_config()
        {
            Start();
            Assert.IsType<DBAddPage>(((NavigationPage)XApp.Current.MainPage).CurrentPage);
            Assert.IsType<PlatformInfo>(platform);
            // The camera permission is already granted when Start returns; no prompt is answered
            // here.
            Assert.Equal(Permission.Granted, activity.CheckSelfPermission(Android.Manifest.Permission.Camera));
            // The config file is polled for rather than checked once, since Start does not wait
            // for it to be written.
            TestPlatform.Until(() => File.Exists(Path.Combine(folder, "Config.xml")));
            Assert.Contains(XApp.Current.Resources.MergedDictionaries, d => d is LightTheme);
        }

        [Fact]
        public void Demo_login_shows_the_demo_tree_in_the_main_menu()
        {
            Start();
            Assert.Equal(DemoTitles, Login(page => page.DemoButton));
        }

        [Fact]
        public void Offline_login_after_a_demo_login_shows_the_tree_from_the_cache()
        {
            Start();
            // With nothing cached yet the menu opens empty, with no error.
            var screen = new TextScreen(activity);
            screen.Attach();
            // With an empty cache, tapping the offline button shows no error text and still leaves
            // DemoUser as the authorised login.
            Assert.DoesNotContain(Errors.Error, screen.Do("tap Офлайн"));
            Assert.Equal("DemoUser", Auth.Instance().AutorizeUser.user.Login);
            screen.Do("back");
            Login(page => page.DemoButton);
            // Polls for both the Demo row in the logins table and a non-empty item cache, so the
            // restart below finds what the demo login stored.
            TestPlatform.Until(() => LoginsDBContext.Instance().getRecords().Any(r => r.Fio == "Demo") && StoreItemDBContext.Instance().getRecordsAsync().Result.Count > 0);
            // Restarting in the same folder keeps the cache database for the offline login.
            Start(folder);
            Assert.Equal(DemoTitles, Login(page => page.OfflineButton));
        }

        [Fact]
        public void Text_sizes_are_dip_whatever_the_system_font_scale()
        {
            Start();
            // The font scale is set on the shared configuration and reset to 1 in the finally
            // block, so later facts see the normal scale.
            activity.Resources.Configuration.FontScale = 1.3f;
            try
            {
                var sizes = OnMain(() =>
                {
                    var label = new Label { FontSize = 20 };
                    var labelText = Render<Label, TextView>(label).Control;
                    var first = labelText.TextSize;
                    // The label is resized after its renderer exists; the second TextSize read
                    // below shows the change reaching the existing control.
                    label.FontSize = 10;
                    var button = new Button();
                    var buttonText = Render<Button, AButton>(button).Control;
                    var plain = buttonText.TextSize;
                    button.FontSize = 16;
                    var search = Render<SearchBar, SearchView>(new ISSearchBar { FontSize = 20 }).Control;
                    // Reaches the SearchView's inner text view by walking its child views, since
                    // the renderer exposes only the SearchView itself.
                    var searchText = ((ViewGroup)((ViewGroup)((ViewGroup)search.GetChildAt(0)).GetChildAt(2)).GetChildAt(1)).GetChildAt(0);
                    return new[] { first, labelText.TextSize, plain, buttonText.TextSize, Render<Entry, EditText>(new ISEntry { FontSize = 20 }).Control.TextSize,
                        Render<DatePicker, EditText>(new ISDatePicker { FontSize = 20 }).Control.TextSize, Render<Picker, EditText>(new ISPicker { FontSize = 20 }).Control.TextSize,
                        ((TextView)searchText).TextSize };
                });
                // Every expected pixel size is the font size times three, not times 3 × 1.3 = 3.9.
                // So 20 gives 60 and 10 gives 30, a plain button reads 42 (14 units), and setting
                // it to 16 gives 48.
                Assert.Equal(new float[] { 60, 30, 42, 48, 60, 60, 60, 60 }, sizes);
            }
            finally { activity.Resources.Configuration.FontScale = 1; }
        }

        [Fact]
        public void Entry_dims_when_disabled_takes_decimal_digits_and_mirrors_focus_until_the_keyboard_hides()
        {
            Start();
            // The entry starts disabled, so the first colour read is the disabled one.
            var entry = new ISEntry { IsDisabled = true, Keyboard = Keyboard.Numeric, HorizontalTextAlignment = TextAlignment.End };
            var (dim, keys, input, focused, enabled, hidden, gravity) = OnMain(() =>
            {
                var field = Render<Entry, EditText>(entry).Control;
                var dimColour = field.CurrentTextColor;
                // Focusing the native field must set IsSetFocus on the element, and hiding the
                // keyboard must clear it again; both flags are read inside the same main-thread
                // call.
                field.RequestFocus();
                var hasFocus = entry.IsSetFocus;
                entry.IsDisabled = false;
                platform.HideKeyboard();
                return (dimColour, ((DigitsKeyListener)field.KeyListener).Accepted, field.InputType, hasFocus, field.CurrentTextColor, !entry.IsSetFocus, field.Gravity);
            });
            Assert.Equal(GravityFlags.End | GravityFlags.CenterVertical, gravity);
            // The disabled and enabled colours share their low three bytes and differ only in the
            // top (alpha) byte of the ARGB int.
            Assert.Equal((unchecked((int)0x9B0187AA), unchecked((int)0xFF0187AA)), (dim, enabled));
            // A numeric keyboard gives a DigitsKeyListener that accepts the ten digits and a dot,
            // with decimal number input.
            Assert.Equal(("1234567890.", InputTypes.ClassNumber | InputTypes.NumberFlagDecimal), (keys, input));
            Assert.True(focused && hidden);
        }

        [Fact]
        public void Pickers_use_the_app_language_and_the_picker_pads_and_wraps()
        {
            Start();
            // The configuration is switched to English before rendering. Afterwards, the pickers
            // and the configuration itself all report "uk".
            activity.Resources.Configuration.SetLocale(new Java.Util.Locale("en"));
            var (date, picker, system, padding, single, colour) = OnMain(() =>
            {
                var dateField = Render<DatePicker, EditText>(new ISDatePicker()).Control;
                var pickerField = Render<Picker, EditText>(new ISPicker { IsDisabled = true }).Control;
                return (dateField.TextLocale.Language, pickerField.TextLocale.Language, activity.Resources.Configuration.Locale.Language,
                    pickerField.PaddingLeft, pickerField.IsSingleLine, pickerField.CurrentTextColor);
            });
            Assert.Equal(("uk", "uk", "uk"), (date, picker, system));
            // The disabled picker has a left padding of 20, is not single-line so long text wraps,
            // and uses the same disabled colour as the entry.
            Assert.Equal((20, false, unchecked((int)0x9B0187AA)), (padding, single, colour));
        }

        [Fact]
        public void Search_icon_is_tinted_with_the_text_colour()
        {
            Start();
            var filter = OnMain(() =>
            {
                var search = Render<SearchBar, SearchView>(new ISSearchBar()).Control;
                // GetIdentifier with the fully qualified "android:id/..." name and null type and
                // package resolves the framework's magnifier icon id.
                return (PorterDuffColorFilter)((ImageView)search.FindViewById(search.Resources.GetIdentifier("android:id/search_mag_icon", null, null))).ColorFilter;
            });
            Assert.Equal((StyleColor.BlackText.ToAndroid().ToArgb(), PorterDuff.Mode.SrcIn), (filter.Color.ToArgb(), filter.Mode));
        }

        [Fact]
        public void Carousel_turns_touches_into_pans_in_layout_units()
        {
            Start();
            var pages = OnMain(() =>
            {
                // Two pages, with the current page set to the first, so a long enough leftward pan
                // moves to index 1.
                var carousel = new ISCarouselViewsContent(new ISBaseContentPage()) { Pages = { new ISBasePageView(), new ISBasePageView() } };
                carousel.IntCurrentPage = 0;
                // The carousel renderer is built by hand as a VisualElementRenderer because Render
                // only handles ViewRenderer types.
                var renderer = (VisualElementRenderer<ISCarouselViewsContent>)Activator.CreateInstance(Registrar.Registered.GetHandlerType(typeof(ISCarouselViewsContent)), activity);
                renderer.SetElement(carousel);
                int Swipe(float dx)
                {
                    // Each swipe is a down at x 600, a move by dx and an up at the moved point,
                    // all at y 300. The current page is read after the up.
                    foreach (var (action, x) in new[] { (MotionEventActions.Down, 600f), (MotionEventActions.Move, 600 + dx), (MotionEventActions.Up, 600 + dx) })
                        renderer.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, x, 300, MetaKeyStates.None));
                    return carousel.IntCurrentPage;
                }
                // 120 px are 40 units, short of the 50 a page turn needs; 300 px are 100.
                return new[] { Swipe(-120), Swipe(-300) };
            });
            // The 120 px swipe leaves the page at 0; the 300 px swipe turns it to 1.
            Assert.Equal(new[] { 0, 1 }, pages);
        }

        [Fact]
        public void Year_calendar_reports_the_tapped_month_and_draws_marked_days()
        {
            Start();
            var (month, left, right) = OnMain(() =>
            {
                // One month with day 1 marked in two colours, one for each half of its circle.
                var calendar = new YTYearCalendar { Year = 2024, Months = { new YTCalMonthInfo { Year = 2024, Month = 1, Days = { new YTCalDayInfo { Day = 1, BackgroundColor = Color.Orange, BackgroundColorHalf = Color.Blue } } } } };
                int tapped = 0;
                calendar.SelectedMonth += (s, m) => tapped = m;
                var renderer = Render<YTYearCalendar, LinearLayout>(calendar);
                // Laying out at 1080 × 1440 fixes the geometry that both the tap position and the
                // pixel reads below depend on.
                renderer.Layout(0, 0, 1080, 1440);
                foreach (var action in new[] { MotionEventActions.Down, MotionEventActions.Up })
                    renderer.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, 540, 900, MetaKeyStates.None));
                var bitmap = Bitmap.CreateBitmap(1080, 1440, Bitmap.Config.Argb8888);
                renderer.Draw(new Canvas(bitmap));
                // 1 January 2024, a Monday, is the first cell: a circle of radius 15 about (24, 66) on this canvas.
                return (tapped, bitmap.GetPixel(12, 66), bitmap.GetPixel(36, 66));
            });
            // Pixels 12 px left and right of the circle's centre at x 24 fall inside the radius of
            // 15. The left one must be the day's orange colour and the right one its blue half
            // colour.
            Assert.Equal((8, Color.Orange.ToAndroid().ToArgb(), Color.Blue.ToAndroid().ToArgb()), (month, left, right));
        }

        [Fact]
        public void Platform_files_live_under_the_app_folder()
        {
            Start();
            // The canonical sdcard download folder lies under the app folder, while
            // sdcardCertFolder keeps the fixed /mnt/sdcard path.
            Assert.Equal((folder, Path.Combine(folder, "cert"), Path.Combine(folder, "sdcard", "Download"), "/mnt/sdcard/Download"), (platform.AppFolder, platform.CertFolder, platform.sdcardCertFolderCanonical, platform.sdcardCertFolder));
            var file = platform.PathCombine(platform.AppFolder, "a.bin");
            platform.FileWriteAllBytes(file, new byte[] { 1, 2 });
            // DirectoryGetFiles returns full paths, so the list equals the combined path written
            // above.
            Assert.Equal(new[] { file }, platform.DirectoryGetFiles(folder, "*.bin", false));
            // The tuple is evaluated left to right. Given only the file name, the first delete
            // finds the file under the app folder and returns true; the second finds nothing and
            // returns false.
            Assert.Equal((true, false), (platform.FileDeleteWithCheck("a.bin"), platform.FileDeleteWithCheck("a.bin")));
        }

        [Fact]
        public void Compress_round_trips_through_gzip_and_keeps_what_does_not_shrink()
        {
            Start();
            // Sixty-seven copies of the 9-byte "document " make 603 highly repetitive bytes, so
            // the gzip output stays under 100.
            var text = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("document ", 67)));
            var packed = platform.Compress(text);
            Assert.True(platform.IsCompressed(packed) && packed.Length < 100);
            Assert.Equal(text, platform.Decompress(packed));
            var tiny = new byte[] { 1, 2, 3 };
            // A 3-byte input comes back as the same array instance, since gzip output would be
            // larger. Decompress on data that is not gzip returns null rather than throwing.
            Assert.Same(tiny, platform.Compress(tiny));
            Assert.Null(platform.Decompress(tiny));
        }

        [Fact]
        public void Codes_are_drawn_as_png_and_read_back()
        {
            Start();
            var png = platform.ConvertImageStream("hello", 200, 200, true);
            var bitmap = BitmapFactory.DecodeByteArray(png, 0, png.Length, null);
            var gray = new byte[bitmap.Width * bitmap.Height];
            // The QR code is drawn in black and white, so one channel is enough for luminance. The
            // low byte of each ARGB pixel is taken, in row-major order, into the Gray8 buffer
            // ZXing reads.
            for (int i = 0; i < gray.Length; i++)
                gray[i] = (byte)(bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width) & 0xFF);
            var read = new ZXing.BarcodeReaderGeneric().Decode(new ZXing.RGBLuminanceSource(gray, bitmap.Width, bitmap.Height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8));
            Assert.Equal(("hello", ZXing.BarcodeFormat.QR_CODE, (200, 200)), (read.Text, read.BarcodeFormat, (bitmap.Width, bitmap.Height)));
            // Called with only the text, ConvertImageStream produces a 300 × 80 image.
            Assert.Equal((300, 80), PngSize(platform.ConvertImageStream("4006381333931")));
        }

        [Fact]
        public void Images_shrink_by_a_power_of_two()
        {
            Start();
            // A 200-pixel image asked to fit 40 halves to 100 and then to 50. A further halving
            // would give 25, below 40, so 50 × 50 is expected.
            Assert.Equal((50, 50), PngSize(platform.BitmapResize(platform.ConvertImageStream("hello", 200, 200, true), 40)));
        }

        [Fact]
        public void Theme_follows_the_system_night_mode_and_colours_the_bars()
        {
            Start();
            var configuration = Android.App.Application.Context.Resources.Configuration;
            Assert.Equal(Theme.Light, platform.GetOperatingSystemTheme().Result);
            // The UI mode is changed on the shared application configuration and put back to day
            // mode in the finally block, so later facts start in the light theme.
            configuration.UiMode = UiMode.NightYes | UiMode.TypeNormal;
            try { Assert.Equal(Theme.Dark, platform.GetOperatingSystemTheme().Result); }
            finally { configuration.UiMode = UiMode.NightNo | UiMode.TypeNormal; }
            OnMain(() => { platform.ChangeTheme(Theme.Light); return 0; });
            var window = activity.Window;
            // After ChangeTheme both the status bar and the navigation bar take the MainBack
            // colour.
            Assert.Equal((StyleColor.MainBack.ToAndroid().ToArgb(), StyleColor.MainBack.ToAndroid().ToArgb()), (window.StatusBarColor, window.NavigationBarColor));
            Assert.Equal((WindowManagerFlags.DrawsSystemBarBackgrounds, 0x2000), (window.Attributes.Flags, (int)window.DecorView.SystemUiVisibility));
        }

        [Fact]
        public void Location_comes_from_the_last_known_fix()
        {
            Start();
            // A fix injected through the GPS test provider is what GeoLoc must report; the
            // callback's value is handed to Wait and compared as floats.
            Android.App.Application.Context.GetLocationManager().SetTestProviderLocation(LocationManager.GpsProvider, new Location("gps") { Latitude = 50.45, Longitude = 30.52, Speed = 2 });
            var fix = TestPlatform.Wait<GeoLocation>(done => platform.GeoLoc(g => done((GeoLocation)g)));
            Assert.Equal((50.45f, 30.52f, 2f), (fix.lat, fix.lng, fix.speed));
        }
    }
}
