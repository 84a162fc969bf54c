using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorvaTro.NetworkDrivers.BleAdapter.Contracts
{
    /// <summary>
    /// A remote Bluetooth LE device: what it advertised, its connection state and its GATT
    /// characteristics. Each call returns false when the operation failed.
    /// </summary>
    public interface IDevice : IDisposable
    {
        Guid Id { get; }
        string Name { get; }
        int Rssi { get; }
        IReadOnlyList<AdvertisementRecord> AdvertisementRecords { get; }
        DeviceState State { get; }

        event EventHandler<Exceptions.BleErrorCode> OnException;

        Task<bool> DiscoverServices();

        /// <summary>
        /// True when DiscoverServices found this characteristic in this service.
        /// </summary>
        bool IsDiscovered(Guid serviceId, Guid characteristicId);

        /// <summary>
        /// Drops what the stack remembers of the device's services, so the next DiscoverServices
        /// reads them afresh.
        /// </summary>
        bool RefreshDeviceCache();

        /// <summary>
        /// Reads the characteristic and hands its value to onRead.
        /// </summary>
        Task<bool> ReadCharacteristic(Guid serviceId, Guid characteristicId, Action<byte[]> onRead);

        /// <summary>
        /// Writes data to the characteristic and hands the outcome to onWritten.
        /// </summary>
        Task<bool> WriteCharacteristic(Guid serviceId, Guid characteristicId, byte[] data, Action<bool> onWritten);

        /// <summary>
        /// Subscribes to the characteristic's notifications; each one's value goes to onNotification.
        /// </summary>
        Task<bool> RegisterCharacteristic(Guid serviceId, Guid characteristicId, Action<byte[]> onNotification, UpdateType type);
    }
}
