namespace NorvaTro.NetworkDrivers.BleAdapter.Contracts
{
    /// <summary>
    /// The characteristic an error came from, by its short id: the low 16 bits of the first field
    /// of its UUID (the four hex digits in which the controller's UUIDs differ). None when the
    /// error came from no characteristic.
    /// </summary>
    public enum CharacteristicCode
    {
        None = 0x0000,
        Encryption = 0x0001,
        /// <summary>
        /// The Id characteristic of the GenericWt service.
        /// </summary>
        Gwt = 0xF001,
        /// <summary>
        /// The controller's safety configuration.
        /// </summary>
        Safety = 0x0204,
    }
}
