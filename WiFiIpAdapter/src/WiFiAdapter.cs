/*
 * Wraps a discovery service on a fixed port and passes its discovery messages on to this class's
 * own subscribers while scanning. StartDiscovery and StopDiscovery toggle IsScanning and attach or
 * detach the relay handler.
 */
using System;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter
{
    public class WiFiAdapter
    {
        public bool IsScanning { get; set; }
        private readonly DiscoveryService discoveryService;
        private const int PortNumber = 59779;

        public event EventHandler<DiscoveryServiceMessage> EvDiscoveryMessage;

        public WiFiAdapter()
        {
            discoveryService = new DiscoveryService(PortNumber);
        }

        public void StartDiscovery()
        {
            // Returning early when already scanning keeps the relay handler from being subscribed
            // twice.
            if (IsScanning) return;

            IsScanning = true;
            discoveryService.EvDiscoveryMessage += OnEvDiscoveryMessage;
            discoveryService.Start();
        }

        public void StopDiscovery()
        {
            if (!IsScanning) return;

            IsScanning = false;
            discoveryService.Stop();
            discoveryService.EvDiscoveryMessage -= OnEvDiscoveryMessage;
        }

        private void OnEvDiscoveryMessage(object sender, DiscoveryServiceMessage e)
        {
            // Forwards the service's original sender rather than this adapter.
            EvDiscoveryMessage?.Invoke(sender, e);
        }
    }
}
