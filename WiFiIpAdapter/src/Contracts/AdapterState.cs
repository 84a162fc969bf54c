/*
 * Names four adapter states, from unknown or disabled to Wi-Fi available.
 */
namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts
{
    public enum AdapterState
    {
        Unknown,
        Disabled,
        NoWiFiNetwork,
        WiFiAvailable
    }
}
