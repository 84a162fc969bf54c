/*
 * Turns Wi-Fi network-state broadcasts into a plain .NET event that subscribers handle.
 */
using System;

using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Android
{
	public class ConnectivityChangeBroadcastReceiver : BroadcastReceiver
	{
		public event EventHandler WiFiStateChanged;

		public override void OnReceive(Context context, Intent intent)
		{
			// Any other broadcast action is ignored.
			if (intent.Action != WifiManager.NetworkStateChangedAction)
				return;

			// Subscribers get no state details and must query Wi-Fi themselves.
			WiFiStateChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
