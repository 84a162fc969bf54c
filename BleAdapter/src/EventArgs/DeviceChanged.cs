using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.NetworkDrivers.BleAdapter.EventArgs
{
    /// <summary>
    /// Event data naming the device that was advertised, connected or disconnected.
    /// </summary>
    public class DeviceChanged : System.EventArgs
    {
        public DeviceChanged(IDevice device)
        {
            Device = device;
        }

        public IDevice Device { get; }
    }
}
