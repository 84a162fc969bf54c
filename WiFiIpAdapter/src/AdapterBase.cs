using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter
{
    /// <summary>
    /// The platform-neutral part of a Wi-Fi adapter: the network state read from the machine's
    /// interfaces and the discovery adapter. A platform derives from it to open its settings.
    /// </summary>
    public abstract class AdapterBase : IAdapter
    {
        public event EventHandler<bool> OnWiFiStateChanged;

        public AdapterState AdapterState { get; private set; } = AdapterState.Unknown;

        public WiFiAdapter WiFiIpAdapter { get; } = new WiFiAdapter();

        public int Start()
        {
            NetworkChange.NetworkAvailabilityChanged -= NetworkAvailabilityChanged;
            NetworkChange.NetworkAvailabilityChanged += NetworkAvailabilityChanged;
            UpdateAdapterState();
            return 0;
        }

        public int Stop()
        {
            NetworkChange.NetworkAvailabilityChanged -= NetworkAvailabilityChanged;
            return 0;
        }

        public abstract void OpenSettings();

        /// <summary>
        /// Reads the network state again; 0 when a network is there to be asked.
        /// </summary>
        public virtual int TriggerAuthorizationPopup()
        {
            UpdateAdapterState();
            return AdapterState == AdapterState.WiFiAvailable ? 0 : -1;
        }

        /// <summary>
        /// True when a network is available, after the state has been read again.
        /// </summary>
        public virtual Task<bool> RequestAdapterConnectionAsync()
        {
            UpdateAdapterState();
            return Task.FromResult(AdapterState == AdapterState.WiFiAvailable);
        }

        private void NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            UpdateAdapterState();
        }

        private void UpdateAdapterState()
        {
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            AdapterState state;
            if (interfaces.Length == 0)
                state = AdapterState.Disabled;
            else if (interfaces.Any(i => i.OperationalStatus == OperationalStatus.Up || i.OperationalStatus == OperationalStatus.Unknown))
                state = AdapterState.WiFiAvailable;
            else
                state = AdapterState.NoWiFiNetwork;

            if (state == AdapterState)
                return;
            AdapterState = state;
            OnWiFiStateChanged?.Invoke(this, state == AdapterState.WiFiAvailable);
        }
    }
}
