using System.Collections.Generic;
using System.Globalization;
using Core;

namespace GalleVio.Language
{
    public static class Settings
    {
        /// <summary>
        /// The "Language" config keys and their cultures, the two languages Lang.Text can show.
        /// </summary>
        public static readonly Dictionary<string, CultureInfo> Languages = new Dictionary<string, CultureInfo>
        {
            { Lang.UA, new CultureInfo("uk-UA") },
            { Lang.RU, new CultureInfo("ru-RU") },
        };

        /// <summary>
        /// Always one of the Languages instances, so callers may compare by reference.
        /// </summary>
        public static CultureInfo CurrentCulture { get; private set; } = Languages[Lang.UA];

        public static void ChangeCurrentCultureInfo(CultureInfo culture)
        {
            CurrentCulture = culture;
            AppResources.Culture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Lang.Change(culture == Languages[Lang.RU] ? 2 : 1);
        }
    }

    public static class AppResources
    {
        public static CultureInfo Culture { get; set; }

        public static string Menu => Lang.Text("Меню", "Меню");
        public static string Reference => Lang.Text("Довідник", "Справочник");
        public static string OrganizationStructure => Lang.Text("Організаційна структура", "Организационная структура");
    }
}
