using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.NetworkDrivers.BleAdapter
{
    /// <summary>
    /// Hands out the platform's Bluetooth LE implementation. The host sets Current at start-up;
    /// it is null until then.
    /// </summary>
    public static class CrossBluetoothLE
    {
        public static IBluetoothLE Current { get; set; }
    }
}
