namespace NorvaTro.NetworkDrivers.BleAdapter.Contracts
{
    /// <summary>
    /// What failed, as reported with an Exceptions.BleErrorCode through OnException.
    /// </summary>
    public enum BleErrorCode
    {
        DiscoveryFailed,
        ConnectionFailed,
        ServiceDiscoveryFailed,
        ReadFailed,
        WriteFailed,
        RegisterFailed,
    }
}
