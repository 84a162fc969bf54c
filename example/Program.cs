using System;
using System.Globalization;
using System.IO;
using NorvaTro.Gfp.Services;
using NorvaTro.Gfp;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using NorvaTro.Stubs;
using NorvaTro.Stubs.Forms;

namespace NorvaTro.Example
{
    /// <summary>
    /// Starts the app as a phone would, with a Bluetooth fireplace in reach of the stand-in radio
    /// (its name from BLE_FIREPLACE, and its settings below), and hands the screen to the console.
    /// BLE_RADIO switches the phone's Bluetooth off or leaves it not allowed.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Host.Start();
            Host.Radio.Fireplaces.Add(Fireplace());
            Host.Radio.State = Environment.GetEnvironmentVariable("BLE_RADIO")?.ToLowerInvariant() switch
            {
                "off" => BluetoothState.Off,
                "unauthorized" => BluetoothState.Unauthorized,
                _ => BluetoothState.On,
            };
            ConsolePlatform.Invoke(() =>
            {
                Xamarin.Forms.Application.Current = new App();
                Xamarin.Forms.Application.Current.SendStart();
            });
            using var screen = new ConsoleScreen(Console.Out);
            screen.Run(Console.In);
        }

        /// <summary>
        /// The Bluetooth fireplace from the settings beside BLE_FIREPLACE: its type (an electric or
        /// water fireplace has an E-Fire unit), flame width steps, active error (hex error list
        /// word), maintenance date, controller software id and detected light outputs (both hex).
        /// It keeps the phones paired with it in the data folder.
        /// </summary>
        static BleFireplace Fireplace()
        {
            static string Setting(string name) => Environment.GetEnvironmentVariable("BLE_FIREPLACE" + name);
            var type = Enum.TryParse(Setting("_TYPE"), true, out FireplaceType kind) ? kind : FireplaceType.Gas;
            var fireplace = new BleFireplace(Setting("") ?? "Bluetooth fireplace", type);
            fireplace.PairedFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), $"{fireplace.Id}.paired");
            if (type == FireplaceType.Electric || type == FireplaceType.WaterManagementFireplace)
                fireplace.EFire[0] = new EFireUnit();
            if (byte.TryParse(Setting("_STEPS"), out byte steps))
                fireplace.SetWidthSteps(steps);
            if (ushort.TryParse(Setting("_ERROR"), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ushort error))
                fireplace.SetActiveError(error);
            if (ushort.TryParse(Setting("_SOFTWARE"), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ushort software))
                fireplace.SetSoftware(software);
            if (ushort.TryParse(Setting("_LIGHTS"), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ushort lights))
                fireplace.SetDetectedEffects(lights);
            if (DateTime.TryParse(Setting("_MAINTENANCE"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                fireplace.SetMaintenanceDate(date);
            return fireplace;
        }
    }
}
