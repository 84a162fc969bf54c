namespace NorvaTro.NetworkDrivers.BleAdapter.Contracts
{
    /// <summary>
    /// State of the phone's Bluetooth radio. Unknown until the stack has reported one.
    /// </summary>
    public enum BluetoothState
    {
        Unknown,
        Unsupported,
        Unauthorized,
        TurningOn,
        On,
        TurningOff,
        Off,
    }
}
