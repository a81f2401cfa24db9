using Core;
using Xamarin.Forms;

namespace GalleVio.Style
{
    /// <summary>
    /// Colours of the current theme, the same values as Themes/LightTheme.xaml and DarkTheme.xaml.
    /// </summary>
    public static class StyleColor
    {
        public static Theme DeviceTheme { get; set; } = Theme.Light;
        public static Theme SystemTheme { get; set; } = Theme.Light;

        static bool IsLight => DeviceTheme == Theme.Light;

        public static Color MainBack => Color.FromHex(IsLight ? "#E8E8E8" : "#454545");
        public static Color BorderColor => Color.FromHex(IsLight ? "#EBEBEB" : "#555555");
        public static Color BlackText => Color.FromHex(IsLight ? "#404144" : "#E7E7E7");
        public static Color TurquoiseText => Color.FromRgb(1, 135, 170);
    }

    public static class StyleSize
    {
        /// <summary>
        /// The page size in layout units, kept current by ISBaseContentPage.OnSizeAllocated.
        /// </summary>
        public static Size ScreenSize { get; set; } = new Size(360, 640);
    }
}
