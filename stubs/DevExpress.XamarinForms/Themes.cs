// Stands in for the DevExpress Xamarin.Forms controls: the theme manager that tells registered handlers about a theme change.
using System.Collections.Generic;

namespace DevExpress.XamarinForms.Core.Themes
{
    public interface IThemeChangingHandler
    {
        void OnThemeChanged();
    }

    public static class ThemeManager
    {
        static readonly List<IThemeChangingHandler> handlers = new List<IThemeChangingHandler>();
        static string themeName = "Light";

        public static string ThemeName
        {
            get => themeName;
            set
            {
                if (themeName == value) return;
                themeName = value;
                foreach (var h in handlers.ToArray()) h.OnThemeChanged();
            }
        }

        public static void AddThemeChangedHandler(IThemeChangingHandler handler)
        {
            if (handler != null && !handlers.Contains(handler)) handlers.Add(handler);
        }
    }
}
