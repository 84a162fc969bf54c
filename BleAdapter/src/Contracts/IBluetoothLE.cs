using System;
using NorvaTro.NetworkDrivers.BleAdapter.EventArgs;

namespace NorvaTro.NetworkDrivers.BleAdapter.Contracts
{
    /// <summary>
    /// The phone's Bluetooth LE stack: radio state, the app's permission to use it, and its adapter.
    /// </summary>
    public interface IBluetoothLE
    {
        BluetoothState State { get; }

        /// <summary>
        /// True when the app is allowed to use Bluetooth.
        /// </summary>
        bool IsAuthorized { get; }

        IAdapter Adapter { get; }

        event EventHandler<BluetoothStateChanged> StateChanged;
    }
}
