/*
 * Opens the system Wi-Fi settings screen, starting it from the application context rather than
 * from an activity.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Android
{
	public class Adapter : AdapterBase
	{
		public override void OpenSettings()
		{
            Intent intent = new Intent(global::Android.Provider.Settings.ActionWifiSettings);
            // Starting an activity from a non-activity context needs the new-task flag, or Android
            // throws.
            intent.AddFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(intent);

        }

    }
}
