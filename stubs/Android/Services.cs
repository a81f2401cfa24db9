// Stands in for Mono.Android's system services: connectivity, telephony, media player, locations and the input method manager.
using System.Collections.Generic;
using Android.OS;

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object { }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public string Line1Number { get; set; }
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        public bool Looping { get; set; }
        public bool IsPlaying { get; private set; }

        public void SeekTo(int msec) { }
        public void SetVolume(float leftVolume, float rightVolume) { }
        public void Start() => IsPlaying = true;
        public void Pause() => IsPlaying = false;
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) { }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Speed { get; set; }
    }

    /// <summary>No receiver here: a provider knows a location only once a test provider has set one.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        readonly Dictionary<string, Location> last = new Dictionary<string, Location>();

        public Location GetLastKnownLocation(string provider)
        {
            lock (last)
                return last.TryGetValue(provider, out var location) ? location : null;
        }

        /// <summary>
        /// Android throws unless the test provider was added first; here any provider name is
        /// accepted.
        /// </summary>
        public void SetTestProviderLocation(string provider, Location loc)
        {
            lock (last)
                last[provider] = loc;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0 }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }
}
