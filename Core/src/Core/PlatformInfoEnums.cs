/*
 * Theme runs Light 0, Dark 1; PlatformType runs Adnroid 0, iOS 1.
 */
namespace Core
{
    public enum Theme
    {
        Light,
        Dark
    }
    public enum PlatformType
    {
        Adnroid,
        iOS,
    };
}
