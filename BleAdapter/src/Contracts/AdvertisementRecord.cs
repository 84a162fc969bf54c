namespace NorvaTro.NetworkDrivers.BleAdapter.Contracts
{
    /// <summary>
    /// One record of a device's advertisement: its AD type and its bytes.
    /// </summary>
    public class AdvertisementRecord
    {
        public AdvertisementRecord(AdvertisementRecordType type, byte[] data)
        {
            Type = type;
            Data = data;
        }

        public AdvertisementRecordType Type { get; }
        public byte[] Data { get; }
    }

    /// <summary>
    /// AD types of advertisement records, valued as the Bluetooth specification numbers them.
    /// </summary>
    public enum AdvertisementRecordType
    {
        CompleteManufacturerSpecificData = 0xFF,
    }
}
