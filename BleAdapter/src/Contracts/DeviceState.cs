namespace NorvaTro.NetworkDrivers.BleAdapter.Contracts
{
    /// <summary>
    /// Connection state of a remote device.
    /// </summary>
    public enum DeviceState
    {
        Disconnected,
        Connected,
    }
}
