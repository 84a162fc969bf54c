/*
 * Android implementation of the BLE driver service, registered with the Xamarin.Forms dependency
 * service; it exposes the shared CrossBluetoothLE instance and turns the Bluetooth adapter on,
 * either through a system prompt or directly depending on the Android version.
 */
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Plugin.CurrentActivity;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(NorvaTro.Gfp.Droid.DependencyServices.BleDriver))]
namespace NorvaTro.Gfp.Droid.DependencyServices
{
    internal class BleDriver : IBleDriver
    {
        #region IBleDriver Members

        public IBluetoothLE BluetoothLE { get; }

        public BleDriver()
        {
            this.BluetoothLE = CrossBluetoothLE.Current;
        }

        public void OpenSettings()
        {

        }

        public async Task<bool> RequestEnableAdapter()
        {
            // From Android 12 the system enable-Bluetooth prompt is started instead, and true is
            // returned once it launches, not when the user accepts.
            if (DeviceInfo.Version.Major >= 12)
            {
                Intent enableBluetoothAdapterIntent = new Intent("android.bluetooth.adapter.action.REQUEST_ENABLE");
                enableBluetoothAdapterIntent.AddCategory("android.intent.category.DEFAULT");
                enableBluetoothAdapterIntent.AddFlags(ActivityFlags.NewTask);
                enableBluetoothAdapterIntent.AddFlags(ActivityFlags.NoHistory);
                enableBluetoothAdapterIntent.AddFlags(ActivityFlags.ExcludeFromRecents);
                CrossCurrentActivity.Current.Activity.StartActivity(enableBluetoothAdapterIntent);
                return await Task.FromResult(true);
            }

            // Older versions switch the adapter directly and return the adapter's own result.
            return await this.BluetoothLE.Adapter.SetBtAdapterState(true);
        }

        #endregion IBleDriver Members
    }
}
