using Xamarin.Forms;

namespace GalleVio
{
    /// <summary>
    /// Optional platform hook told about each theme dictionary the App merges.
    /// </summary>
    public interface IThemeLoader
    {
        void LoadTheme(ResourceDictionary theme, bool isLight);
    }
}
