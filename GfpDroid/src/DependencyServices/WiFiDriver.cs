/*
 * Android implementation of the Wi-Fi driver service: it creates the Android Wi-Fi IP adapter once
 * at construction and, to enable Wi-Fi, opens the system Wi-Fi settings panel where the platform
 * offers one.
 */
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Plugin.CurrentActivity;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(NorvaTro.Gfp.Droid.DependencyServices.WiFiDriver))]
namespace NorvaTro.Gfp.Droid.DependencyServices
{
    internal class WiFiDriver : IWiFiDriver
    {
        #region IWiFiDriver Members

        public IAdapter Adapter { get; }

        public WiFiDriver()
        {
            this.Adapter = new NorvaTro.NetworkDrivers.WiFiIpAdapter.Android.Adapter();
        }

        public bool RequestEnableAdapter()
        {
            // The settings panel exists from Android 10; older versions return false and show
            // nothing, leaving the caller to handle enabling.
            if(DeviceInfo.Version.Major >= 10)
            {
                global::Android.Content.Intent panelIntent = new global::Android.Content.Intent(global::Android.Provider.Settings.Panel.ActionWifi);

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'StartActivityForResult(Intent, int)' is unsupported on: 'android' 29.0 and later
                CrossCurrentActivity.Current.Activity.StartActivityForResult(panelIntent, 0);
#pragma warning restore CA1416

                // True means the panel was launched, not that Wi-Fi is on.
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion IWiFiDriver Members
    }
}
