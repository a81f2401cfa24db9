/*
 * Supplies the Android asset folder URL as the base address, registered for Xamarin.Forms
 * dependency lookup.
 */
using Components.Interfaces;
[assembly: Xamarin.Forms.Dependency(typeof(GalleVio.Droid.BaseUrl))]

namespace GalleVio.Droid
{
    public class BaseUrl : IBaseUrl
    {
        public string Get()
        {
            return "file:///android_asset/";
        }
    }
}
