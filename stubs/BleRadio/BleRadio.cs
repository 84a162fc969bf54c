using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using NorvaTro.NetworkDrivers.BleAdapter.EventArgs;
using BleException = NorvaTro.NetworkDrivers.BleAdapter.Exceptions.BleErrorCode;

namespace NorvaTro.Stubs
{
    /// <summary>
    /// Stands in for the phone's Bluetooth LE stack (the platform's IBluetoothLE that the host hands
    /// out through CrossBluetoothLE.Current): an in-process radio, on and allowed unless set otherwise,
    /// that hears the advertisements of its simulated fireplaces while scanning and connects to them.
    /// </summary>
    public class BleRadio : IBluetoothLE, IAdapter
    {
        /// <summary>The fireplaces within reach.</summary>
        public readonly List<BleFireplace> Fireplaces = new();
        Timer scan;
        BluetoothState state = BluetoothState.On;

        /// <summary>On, off or not allowed, as the phone's user set it; a change is reported as the phone's stack does.</summary>
        public BluetoothState State
        {
            get => state;
            set
            {
                if (state == value) return;
                state = value;
                if (!IsOn)
                    StopScanningForDevicesAsync();     // a radio switched off hears nothing more
                StateChanged?.Invoke(this, new BluetoothStateChanged(value));
            }
        }

        public bool IsAuthorized => State != BluetoothState.Unauthorized;
        public IAdapter Adapter => this;
        public bool IsOn => State == BluetoothState.On;
        public string DeviceName { get; set; } = Environment.MachineName;

        public event EventHandler<BluetoothStateChanged> StateChanged;
#pragma warning disable CS0067 // the radio never fails or loses a link by itself
        public event EventHandler<BleException> OnException;
        public event EventHandler<DeviceChanged> DeviceConnectionLost;
#pragma warning restore CS0067
        public event EventHandler<DeviceChanged> DeviceAdvertised, DeviceConnected, DeviceDisconnected;
        public event Action<IDevice> OnDeviceCreated;

        /// <summary>Asks the user to switch the radio on, which the user accepts; a radio not allowed stays as it is.</summary>
        public Task<bool> RequestBluetoothOnAsync()
        {
            if (State == BluetoothState.Off)
                State = BluetoothState.On;
            return Task.FromResult(IsOn);
        }

        public Task<bool> SetBtAdapterState(bool on) => on ? RequestBluetoothOnAsync() : Task.FromResult(false);

        /// <summary>Hears every fireplace whose manufacturer data starts with the filter, ten times a second.</summary>
        public bool StartDeviceDiscovery(byte[] manufacturerDataFilter)
        {
            scan?.Dispose();
            scan = new Timer(_ =>
            {
                foreach (var fp in Reachable().Where(f => f.ManufacturerData.Take(manufacturerDataFilter.Length).SequenceEqual(manufacturerDataFilter)))
                    DeviceAdvertised?.Invoke(this, new DeviceChanged(new Link(fp, DeviceState.Disconnected)));
            }, null, 0, 100);
            return true;
        }

        public Task StopScanningForDevicesAsync()
        {
            scan?.Dispose();
            scan = null;
            return Task.CompletedTask;
        }

        public Task<bool> ConnectToDevice(Guid id)
        {
            var fp = Reachable().FirstOrDefault(f => f.Id == id);
            if (fp == null)
                return Task.FromResult(false);
            var link = fp.Connect();
            OnDeviceCreated?.Invoke(link);
            DeviceConnected?.Invoke(this, new DeviceChanged(link));
            return Task.FromResult(true);
        }

        public void CancelConnection(IDevice device) => (device as Link)?.Close();

        public Task<bool> DisconnectDevice(IDevice device)
        {
            if (device is not Link { State: DeviceState.Connected } link)
                return Task.FromResult(false);
            link.Close();
            Task.Run(() => DeviceDisconnected?.Invoke(this, new DeviceChanged(link)));
            return Task.FromResult(true);
        }

        BleFireplace[] Reachable()
        {
            lock (Fireplaces) return Fireplaces.ToArray();
        }
    }

    /// <summary>
    /// A simulated fireplace as the stack hands it out: advertised, or connected with its GATT
    /// characteristics and the notifications subscribed to on this connection.
    /// </summary>
    class Link : IDevice
    {
        readonly BleFireplace fp;
        readonly Dictionary<Guid, Action<byte[]>> subscribed = new();

        internal Link(BleFireplace fp, DeviceState state)
        {
            this.fp = fp;
            State = state;
        }

        public Guid Id => fp.Id;
        public string Name => fp.Name;
        public int Rssi => fp.Rssi;
        public IReadOnlyList<AdvertisementRecord> AdvertisementRecords => new[] { new AdvertisementRecord(AdvertisementRecordType.CompleteManufacturerSpecificData, fp.ManufacturerData) };
        public DeviceState State { get; private set; }

#pragma warning disable CS0067
        public event EventHandler<BleException> OnException;
#pragma warning restore CS0067

        public Task<bool> DiscoverServices() => Task.FromResult(State == DeviceState.Connected);

        public bool IsDiscovered(Guid serviceId, Guid characteristicId) => State == DeviceState.Connected && BleFireplace.Serves(serviceId, characteristicId);

        public bool RefreshDeviceCache() => true;

        public Task<bool> ReadCharacteristic(Guid serviceId, Guid characteristicId, Action<byte[]> onRead)
        {
            if (!IsDiscovered(serviceId, characteristicId))
                return Task.FromResult(false);
            onRead(fp.Read(characteristicId));
            return Task.FromResult(true);
        }

        public Task<bool> WriteCharacteristic(Guid serviceId, Guid characteristicId, byte[] data, Action<bool> onWritten)
        {
            bool written = IsDiscovered(serviceId, characteristicId) && fp.Write(this, characteristicId, data);
            onWritten(written);
            return Task.FromResult(written);
        }

        public Task<bool> RegisterCharacteristic(Guid serviceId, Guid characteristicId, Action<byte[]> onNotification, UpdateType type)
        {
            if (!IsDiscovered(serviceId, characteristicId))
                return Task.FromResult(false);
            lock (subscribed)
            {
                if (type == UpdateType.Disable) subscribed.Remove(characteristicId);
                else subscribed[characteristicId] = onNotification;
            }
            return Task.FromResult(true);
        }

        /// <summary>Hands the notification to the subscriber, if any, as the stack would: on another thread.</summary>
        internal void Notify(Guid characteristicId, byte[] frame)
        {
            Action<byte[]> onNotification;
            lock (subscribed)
                if (State != DeviceState.Connected || !subscribed.TryGetValue(characteristicId, out onNotification))
                    return;
            Task.Run(() => onNotification(frame));
        }

        internal void Close() => State = DeviceState.Disconnected;

        public void Dispose()
        {
            lock (subscribed) subscribed.Clear();
        }
    }
}
