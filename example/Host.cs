using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.Stubs;
using NorvaTro.Stubs.Forms;
using Xamarin.Forms;
using IAdapter = NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IAdapter;

namespace NorvaTro.Example
{
    /// <summary>
    /// What GfpDroid's MainActivity does before LoadApplication: Xamarin.Forms on this machine's
    /// platform, and this machine's drivers in the DependencyService.
    /// </summary>
    public static class Host
    {
        /// <summary>This machine's Bluetooth LE stack: the stand-in radio.</summary>
        public static readonly BleRadio Radio = new BleRadio();

        public static void Start()
        {
            ConsolePlatform.Init();
            DependencyService.RegisterSingleton<IWiFiDriver>(new WiFiDriver());
            // This must come before the BleDriver is created, because its BluetoothLE property
            // reads CrossBluetoothLE.Current once, at construction.
            CrossBluetoothLE.Current = Radio;
            DependencyService.RegisterSingleton<IBleDriver>(new BleDriver());
            DependencyService.RegisterSingleton<ILocation>(new Location());
            DependencyService.RegisterSingleton<IStop>(new Stop());
        }

        /// <summary>The WiFi adapter over this machine's network interfaces.</summary>
        class Adapter : AdapterBase
        {
            public override void OpenSettings() => Device.OpenUri(new System.Uri("settings:wifi"));
        }

        class WiFiDriver : IWiFiDriver
        {
            public IAdapter Adapter { get; } = new Adapter();

            /// <summary>
            /// A start result of 0 counts as the adapter being enabled.
            /// </summary>
            public bool RequestEnableAdapter() => Adapter.Start() == 0;
        }

        class BleDriver : IBleDriver
        {
            public IBluetoothLE BluetoothLE { get; } = CrossBluetoothLE.Current;

            public void OpenSettings() => Device.OpenUri(new System.Uri("settings:bluetooth"));

            public Task<bool> RequestEnableAdapter() => BluetoothLE.Adapter.SetBtAdapterState(true);
        }

        class Stop : IStop
        {
            public void CloseApplication() => Device.PlatformServices.QuitApplication();
        }
    }
}
