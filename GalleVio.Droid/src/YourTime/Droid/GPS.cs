using Android.Locations;
using Core;
using static Core.Events;

namespace YourTime.Droid
{
    /// <summary>
    /// The device's last known position, GPS first, then network.
    /// </summary>
    public class GPS
    {
        public event Obj OnLocation;

        /// <summary>Raises OnLocation when some provider knows a position; nothing otherwise.</summary>
        public void GetLoacation()
        {
            var manager = Android.App.Application.Context.GetLocationManager();
            Android.Locations.Location location = manager.GetLastKnownLocation(LocationManager.GpsProvider) ?? manager.GetLastKnownLocation(LocationManager.NetworkProvider);
            if (location != null)
                OnLocation?.Invoke(new GeoLocation { lat = (float)location.Latitude, lng = (float)location.Longitude, speed = location.Speed });
        }
    }
}
