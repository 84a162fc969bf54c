namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /// <summary>
    /// Kind of frame exchanged with the controller, as byte 0 of an encrypted frame: a data frame
    /// (read or write), a change notification or an interrupt. The values match
    /// CharacteristicNotificationType.
    /// </summary>
    internal enum DataType : byte
    {
        Data = 0x00,
        Notification = 0x02,
        Interrupt = 0x03,
    }
}
