using System;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.BleAdapter.EventArgs;

namespace NorvaTro.NetworkDrivers.BleAdapter.Contracts
{
    /// <summary>
    /// The phone's Bluetooth LE adapter: switches the radio, scans for advertising devices and
    /// connects to them.
    /// </summary>
    public interface IAdapter
    {
        bool IsOn { get; }

        /// <summary>
        /// Bluetooth name of this side (the phone).
        /// </summary>
        string DeviceName { get; }

        event EventHandler<BluetoothStateChanged> StateChanged;
        event EventHandler<Exceptions.BleErrorCode> OnException;
        event EventHandler<DeviceChanged> DeviceAdvertised;
        event EventHandler<DeviceChanged> DeviceConnected;
        /// <summary>
        /// Raised when a disconnect asked for through DisconnectDevice has taken place.
        /// </summary>
        event EventHandler<DeviceChanged> DeviceDisconnected;
        /// <summary>
        /// Raised when a connection drops without being asked to.
        /// </summary>
        event EventHandler<DeviceChanged> DeviceConnectionLost;
        /// <summary>
        /// Raised by ConnectToDevice with the device object it connects, before it returns.
        /// </summary>
        event Action<IDevice> OnDeviceCreated;

        /// <summary>
        /// Asks the user to switch Bluetooth on; true when it is on.
        /// </summary>
        Task<bool> RequestBluetoothOnAsync();

        /// <summary>
        /// Switches the radio on or off without asking; true when that succeeded.
        /// </summary>
        Task<bool> SetBtAdapterState(bool on);

        /// <summary>
        /// Starts a scan that raises DeviceAdvertised only for devices whose manufacturer specific
        /// data begins with these bytes; false when the scan could not start.
        /// </summary>
        bool StartDeviceDiscovery(byte[] manufacturerDataFilter);

        Task StopScanningForDevicesAsync();

        /// <summary>
        /// Connects to the device with this id; true when connected.
        /// </summary>
        Task<bool> ConnectToDevice(Guid id);

        void CancelConnection(IDevice device);

        Task<bool> DisconnectDevice(IDevice device);
    }
}
