using System;
using NorvaTro.Gfp;
using NorvaTro.Stubs;
using NorvaTro.Stubs.Forms;

namespace NorvaTro.Example
{
    /// <summary>
    /// Starts the app as a phone would, with a Bluetooth fireplace in reach of the stand-in radio
    /// (its name from BLE_FIREPLACE), and hands the screen to the console.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Host.Start();
            Host.Radio.Fireplaces.Add(new BleFireplace(Environment.GetEnvironmentVariable("BLE_FIREPLACE") ?? "Bluetooth fireplace"));
            ConsolePlatform.Invoke(() =>
            {
                Xamarin.Forms.Application.Current = new App();
                Xamarin.Forms.Application.Current.SendStart();
            });
            using var screen = new ConsoleScreen(Console.Out);
            screen.Run(Console.In);
        }
    }
}
