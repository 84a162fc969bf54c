namespace NorvaTro.NetworkDrivers.BleAdapter.Contracts
{
    /// <summary>
    /// How a characteristic keeps the app up to date, as each characteristic driver declares it
    /// and hands it to IDevice.RegisterCharacteristic.
    /// </summary>
    public enum UpdateType
    {
        Initial,
        AlwaysOn,
        Notify,
        NotifyOnRead,
        Periodically,
        Disable,
    }
}
