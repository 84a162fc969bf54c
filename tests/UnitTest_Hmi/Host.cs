using System;
using System.IO;
using NorvaTro.Gfp.Services;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using NorvaTro.NetworkDrivers.BleAdapter.EventArgs;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using IAdapter = NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IAdapter;
using NorvaTro.Stubs.Forms;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnitTest_Hmi
{
    /// <summary>
    /// The host's part for the tests: the platform stand-in, this machine's drivers, and a data
    /// folder of the tests' own.
    /// </summary>
    internal static class Host
    {
        static bool started;

        internal static void Start()
        {
            if (started) return;
            started = true;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("gfp").FullName);
            ConsolePlatform.Init();
            DependencyService.RegisterSingleton<IWiFiDriver>(new LocalWiFiDriver());
            DependencyService.RegisterSingleton<IBleDriver>(new NoBleDriver());
        }

        class LocalAdapter : AdapterBase
        {
            public override void OpenSettings() { }
        }

        class LocalWiFiDriver : IWiFiDriver
        {
            public IAdapter Adapter { get; } = new LocalAdapter();

            public bool RequestEnableAdapter() => Adapter.Start() == 0;
        }

        /// <summary>This machine has no Bluetooth radio: the stack reports it unsupported and finds nothing.</summary>
        class NoBleDriver : IBleDriver, IBluetoothLE, NorvaTro.NetworkDrivers.BleAdapter.Contracts.IAdapter
        {
            public IBluetoothLE BluetoothLE => this;
            public BluetoothState State => BluetoothState.Unsupported;
            public bool IsAuthorized => false;
            public NorvaTro.NetworkDrivers.BleAdapter.Contracts.IAdapter Adapter => this;
            public bool IsOn => false;
            public string DeviceName => Environment.MachineName;
            public event EventHandler<BluetoothStateChanged> StateChanged;
            public event EventHandler<NorvaTro.NetworkDrivers.BleAdapter.Exceptions.BleErrorCode> OnException;
            public event EventHandler<DeviceChanged> DeviceAdvertised, DeviceConnected, DeviceDisconnected, DeviceConnectionLost;
            public event Action<IDevice> OnDeviceCreated;
            public void OpenSettings() { }
            public Task<bool> RequestEnableAdapter() => Task.FromResult(false);
            public Task<bool> RequestBluetoothOnAsync() => Task.FromResult(false);
            public Task<bool> SetBtAdapterState(bool on) => Task.FromResult(false);
            public bool StartDeviceDiscovery(byte[] manufacturerDataFilter) => false;
            public Task StopScanningForDevicesAsync() => Task.CompletedTask;
            public Task<bool> ConnectToDevice(Guid id) => Task.FromResult(false);
            public void CancelConnection(IDevice device) { }
            public Task<bool> DisconnectDevice(IDevice device) => Task.FromResult(false);
        }
    }
}
