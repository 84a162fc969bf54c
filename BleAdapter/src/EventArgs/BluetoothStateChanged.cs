using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.NetworkDrivers.BleAdapter.EventArgs
{
    /// <summary>
    /// Event data carrying the radio's new state.
    /// </summary>
    public class BluetoothStateChanged : System.EventArgs
    {
        public BluetoothStateChanged(BluetoothState newState)
        {
            NewState = newState;
        }

        public BluetoothState NewState { get; }
    }
}
