using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// The platform's WiFi driver, registered with the DependencyService by the host.
    /// </summary>
    public interface IWiFiDriver
    {
        IAdapter Adapter { get; }

        /// <summary>
        /// Asks for WiFi to be switched on; false when that could not be asked and the caller has
        /// to handle it.
        /// </summary>
        bool RequestEnableAdapter();
    }
}
