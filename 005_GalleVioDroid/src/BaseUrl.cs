using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Components.Interfaces;

namespace GalleVio.Droid
{
    public class BaseUrl : IBaseUrl
    {
        /// <summary>
        /// Android maps this URL to the APK's bundled assets folder.
        /// </summary>
        public string Get() { return "file:///android_asset/"; }
    }
}
