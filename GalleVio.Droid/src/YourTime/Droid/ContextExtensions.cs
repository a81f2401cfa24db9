/*
 * Extension methods that fetch the connectivity and location system services from any Context,
 * cast to their typed manager classes.
 */
using Android.Content;

namespace YourTime.Droid
{
	public static class ContextExtensions
	{
		public static Android.Net.ConnectivityManager GetConnectivityManager(this Context self) 
                {
			return (Android.Net.ConnectivityManager)self.GetSystemService(Context.ConnectivityService);
		}

		public static Android.Locations.LocationManager GetLocationManager(this Context self)
		{
		    return (Android.Locations.LocationManager)self.GetSystemService(Context.LocationService);
		}
	}
}
