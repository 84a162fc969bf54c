/*
 * Names connection lifecycle states, from connecting through reconnecting to unreachable.
 */
namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts
{
    public enum ConnectionState
    {
        Unknown,
        Connecting,
        Connected,
        Disconnecting,
        Disconnected,
        Reconnecting,
        Unreachable
    }
}
