using System;
using System.Globalization;
using System.Net;
using System.Threading;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;

namespace NorvaTro.Stubs
{
    /// <summary>
    /// Starts a WiFiFireplace and runs until killed. Settings, each an option or else an
    /// environment variable: --name/FIREPLACE_NAME, --serial/FIREPLACE_SERIAL,
    /// --address/FIREPLACE_ADDRESS (announced and answered on), --discovery/FIREPLACE_DISCOVERY
    /// (where announcements go), --room/FIREPLACE_ROOM (room temperature, °C), --burned/FIREPLACE_BURNED
    /// (hours it burned at full flame before, up to now, which its counters and statistics hold).
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string Setting(string option, string variable, object fallback)
            {
                int i = Array.IndexOf(args, option);
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(variable) ?? Convert.ToString(fallback, CultureInfo.InvariantCulture);
            }

            var fireplace = new WiFiFireplace();
            fireplace.Name = Setting("--name", "FIREPLACE_NAME", fireplace.Name);
            fireplace.SerialNumber = uint.Parse(Setting("--serial", "FIREPLACE_SERIAL", fireplace.SerialNumber));
            fireplace.DiscoveryAddress = IPAddress.Parse(Setting("--discovery", "FIREPLACE_DISCOVERY", fireplace.DiscoveryAddress));
            fireplace.RoomTemperature = double.Parse(Setting("--room", "FIREPLACE_ROOM", fireplace.RoomTemperature), CultureInfo.InvariantCulture);
            var burned = double.Parse(Setting("--burned", "FIREPLACE_BURNED", 0), CultureInfo.InvariantCulture);
            if (burned > 0)
            {
                (fireplace.Mode, fireplace.FlameHeight) = (FireMode.Manual, 100);
                fireplace.Advance(TimeSpan.FromHours(burned));
                fireplace.Mode = FireMode.Off;
            }
            fireplace.Start(IPAddress.Parse(Setting("--address", "FIREPLACE_ADDRESS", IPAddress.Loopback)));
            Console.WriteLine($"{fireplace.Name} ({fireplace.SerialNumber}) answers on {fireplace.Address}:{ITCConnection.PortNumber}, announces to {fireplace.DiscoveryAddress}:{WiFiFireplace.DiscoveryPort}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
