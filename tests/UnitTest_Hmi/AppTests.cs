using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using NorvaTro.Stubs;
using NorvaTro.Stubs.Forms;
using Xunit;
using Xamarin.Essentials;
using G = NorvaTro.Gfp.Controllers.Honeywell.GattTable;
using GfpApp = NorvaTro.Gfp.Application;

namespace UnitTest_Hmi
{
    /// <summary>The app from its start, driven on the console screen as a user would.</summary>
    public partial class AppTests : IDisposable
    {
        static readonly WiFiFireplace Wifi = new WiFiFireplace { Name = "Living room", SerialNumber = 5150 };
        static readonly WiFiFireplace Den = new WiFiFireplace { Name = "Den", SerialNumber = 6161 };
        readonly StringWriter output = new StringWriter();
        ConsoleScreen screen;

        public AppTests()
        {
            Host.Start();
            Wifi.Start(IPAddress.Parse("127.0.0.5"));
        }

        public void Dispose()
        {
            // The user leaves the fireplace for the list (which stops it), then the app, so the next test starts it anew.
            Leave();
            Permissions.Answers.Clear();
            Middleware.CleanUp();
            Wifi.Stop();
            Den.Stop();
        }

        void Leave()
        {
            if (screen == null) return;
            if (Do("show").Contains("== Menu =="))
                Do("menu");     // a menu left open is closed first
            ConsolePlatform.Invoke(() => GfpApp.ReplaceView<NorvaTro.Gfp.Hmi.Views.Fireplaces>());
            for (var watch = Stopwatch.StartNew(); (!Do("show").Contains("== Fireplaces ==") || GfpApp.Gfp != null) && watch.ElapsedMilliseconds < 30000; ) Thread.Sleep(50);
            Do("sleep");
            FpScan.Instance.StopScan();     // as the list's page would on going: the next app does not get it back
            screen.Dispose();
            screen = null;
        }

        void StartApp()
        {
            ConsolePlatform.Invoke(() =>
            {
                Xamarin.Forms.Application.Current = new App();
                Xamarin.Forms.Application.Current.SendStart();
            });
            screen = new ConsoleScreen(output);
        }

        /// <summary>Runs a command and returns the page it leaves on the screen.</summary>
        string Do(string command)
        {
            output.GetStringBuilder().Clear();
            screen.Execute(command);
            return output.ToString();
        }

        /// <summary>Shows the screen until it holds the text.</summary>
        string WaitFor(string text, int ms = 15000)
        {
            var watch = Stopwatch.StartNew();
            string page;
            while (!(page = Do("show")).Contains(text))
            {
                Assert.True(watch.ElapsedMilliseconds < ms, $"'{text}' not shown in:\n{page}");
                Thread.Sleep(100);
            }
            return page;
        }

        static void Until(Func<bool> done, string what, int ms = 15000)
        {
            for (var watch = Stopwatch.StartNew(); !done(); Thread.Sleep(100))
                Assert.True(watch.ElapsedMilliseconds < ms, what);
        }

        /// <summary>Waits until the values hold, then until the screen has followed them: their change reaches it through the main thread after they are set.</summary>
        static void UntilShown(Func<bool> done, string what)
        {
            Until(done, what);
            Thread.Sleep(300);
            ConsolePlatform.Invoke(() => { });
        }

        /// <summary>The number of the element whose line holds the text.</summary>
        static string Number(string page, string text) =>
            Regex.Match(page.Split('\n').Last(l => l.Contains(text)), @"\[(\d+)\]").Groups[1].Value;

        [Fact]
        public void StartsWithPairingThenPairsAWiFiFireplaceAndOpensItsControl()
        {
            foreach (var known in FpScan.Instance.KnownFireplaces.ToList())
                FpScan.Instance.RemoveFireplace(known);     // no fireplace known: a first start
            for (var forgetting = Stopwatch.StartNew(); FpScan.Instance.KnownFireplaces.Any(); Thread.Sleep(50))
                Assert.True(forgetting.ElapsedMilliseconds < 5000);
            GfpStorage.Settings.Language = "nl";
            StartApp();
            var page = WaitFor("== Pairing ==");
            Assert.Equal("nl", Translations.Culture.Name);
            GfpStorage.Settings.Language = "en";
            page = Do($"tap {Number(page, "Button")}");
            page = WaitFor("Living room");
            Do($"tap {Number(page, "Living room")}");

            WaitFor("== Control ==");
            var watch = Stopwatch.StartNew();
            while (GfpApp.Gfp?.IsConnected != true && watch.ElapsedMilliseconds < 15000) Thread.Sleep(100);
            Assert.True(GfpApp.Gfp.IsConnected);
            Assert.Equal(Wifi.SerialNumber, GfpApp.Gfp.StoredFp.SerialNr);

            Do("sleep");
            Do("resume");
            WaitFor("== Control ==");

            Leave();    // the next start opens the favourite
            StartApp();
            WaitFor("== Control ==");
            Until(() => GfpApp.Gfp?.IsConnected == true && GfpApp.Gfp.StoredFp.SerialNr == Wifi.SerialNumber, "favourite not connected");
        }
    
        /// <summary>Starts the app and goes to the fireplace list, from whichever page it opens on.</summary>
        string Fireplaces()
        {
            StartApp();
            return List(WaitFor(" =="));
        }

        /// <summary>Goes to the fireplace list from Pairing or a connected Control, and waits until its items can be tapped.</summary>
        string List(string page)
        {
            for (var watch = Stopwatch.StartNew(); !page.Contains("== Fireplaces ==") || page.Contains("(disabled)") || GfpApp.Gfp != null; page = Do("show"))
            {
                Assert.True(watch.ElapsedMilliseconds < 40000, page);
                if (page.Contains("== Pairing =="))
                    Do("back");
                else if (page.Contains("== Control ==") && GfpApp.Gfp?.IsConnected == true)
                    Do($"touch {Number(page, "Canvas")} 315 515");  // the fireplace list button
                else if (page.Contains("== PairingDisconnected ==") || page.Contains("== Control ==") && GfpApp.Gfp?.GfpState == GfpState.Disconnected)
                    Do($"touch {Number(page, "Canvas")} 180 280");  // the big circle: a fireplace gone since leads to the list
                Thread.Sleep(100);
            }
            return page;
        }

        /// <summary>Puts the Bluetooth fireplace in reach, pairs it from the fireplace list (started when not given) and returns its connected Control page.</summary>
        string BleControl(BleFireplace ble, string list = null)
        {
            lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Add(ble);
            Do($"tap {Number(list ?? Fireplaces(), "Plusteken")}");
            Do($"tap {Number(WaitFor("== Pairing =="), "Button")}");
            Do($"tap {Number(WaitFor(ble.Name), ble.Name)}");
            var page = WaitFor("== Control ==");
            Until(() => GfpApp.Gfp?.IsConnected == true && GfpApp.Gfp.Fireplace.FireplaceMode.HasValue && GfpApp.Gfp.Fireplace.NoStartWarning.HasValue, "not connected");    // the footer's modes take a touch
            return page;
        }

        [Fact]
        public void PairsABluetoothFireplaceAndOpensItsControl()
        {
            var ble = new BleFireplace("Garden room");
            lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Add(ble);
            try
            {
                var page = Do($"tap {Number(Fireplaces(), "Plusteken")}");
                page = Do($"tap {Number(WaitFor("== Pairing =="), "Button")}");
                Do($"tap {Number(WaitFor("Garden room"), "Garden room")}");
                WaitFor("== Control ==");
                Until(() => GfpApp.Gfp?.IsConnected == true, "not connected");
                Assert.IsType<NorvaTro.Gfp.Controllers.Honeywell.Gfp>(GfpApp.Gfp);
                Assert.NotEmpty(ble.Paired);
            }
            finally
            {
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
            }
        }

        [Fact]
        public void ManualConnectWiFiRefusesBadAddressesAndConnectsToATypedOne()
        {
            var page = Do($"tap {Number(Fireplaces(), "Plusteken")}");
            page = Do($"tap {Number(WaitFor("== Pairing =="), "Button")}");
            page = Do($"tap {Number(WaitFor("== PairingFound =="), "Label (tap)")}");
            page = WaitFor("== ManualConnectWiFi ==");
            // A shortened form such as 127.5 parses, but only an address of four parts is taken.
            foreach (var address in new[] { "", "192.168.321.123", "127.5" })
            {
                Do($"type {Number(page, "Entry")} {address}");
                Assert.Contains($"ALERT {Translations.ManualConnect}: {Translations.ManualConnectInvalidAddress}", Do($"tap {Number(page, "Button")}"));
                Do(Translations.Ok);
            }
            Do($"type {Number(page, "Entry")} 127.0.0.5");
            Do($"tap {Number(page, "Button")}");
            WaitFor("== Control ==");
            Until(() => GfpApp.Gfp?.IsConnected == true, "not connected");
            Assert.Equal(new byte[] { 127, 0, 0, 5 }, GfpApp.Gfp.StoredFp.IpAddress);
        }

        [Fact]
        public void ARefusedPermissionIsWarnedAboutUntilItIsGiven()
        {
            Permissions.Answers[nameof(Permissions.LocationWhenInUse)] = PermissionStatus.Denied;
            Fireplaces();
            var page = Do($"tap {Number(WaitFor("iconAlertCircleOutline.png"), "iconAlertCircleOutline.png")}");
            page = Do($"tap {Number(WaitFor(Translations.WarningsHoneywellPermissionLegacy), Translations.WarningsHoneywellPermissionLegacy)}");
            page = WaitFor("== Warning ==");
            Permissions.Answers[nameof(Permissions.LocationWhenInUse)] = PermissionStatus.Granted;   // given in the phone's settings
            Do($"tap {Number(page, "Button")}");
            Do("back");
            Assert.DoesNotContain(Translations.WarningsHoneywellPermissionLegacy, WaitFor("== Warnings =="));
            Do("back");
            Assert.DoesNotContain("iconAlertCircleOutline.png", WaitFor("== Fireplaces =="));
        }

        [Fact]
        public void ABluetoothRadioSwitchedOffIsWarnedAboutAndAskedOn()
        {
            var ble = new BleFireplace("Veranda");
            lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Add(ble);
            try
            {
                var list = Fireplaces();
                Host.Radio.State = BluetoothState.Off;      // switched off once the app is up: a favourite's connection would ask it on
                Do($"tap {Number(list, "Plusteken")}");
                Do($"tap {Number(WaitFor("== Pairing =="), "Button")}");
                const string Icon = "iconAlertCircleOutline.png";
                Do($"tap {Number(WaitFor(Icon), Icon)}");
                WaitFor(Translations.WarningHoneywellEnable);
                Assert.DoesNotContain(ble.Name, Do("back"));
                Do($"tap {Number(WaitFor(Icon), Icon)}");
                Do($"tap {Number(WaitFor(Translations.WarningHoneywellEnable), Translations.WarningHoneywellEnable)}");
                Do($"tap {Number(WaitFor("== Warning =="), "Button")}");
                Do("back");
                WaitFor("== Warnings ==");
                Until(() => !Do("show").Contains(Translations.WarningHoneywellEnable), "still warned of");
                Do("back");
                WaitFor(ble.Name);
            }
            finally
            {
                Host.Radio.State = BluetoothState.On;
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
            }
        }

        [Fact]
        public void StoredFireplacesAreSelectedRenamedForgottenOrFoundUnreachable()
        {
            // Den answers at 127.0.0.6; at 127.0.0.7 a socket takes the HELLO but never answers; at 127.0.0.8 nothing listens, so the HELLO is refused.
            Den.Start(IPAddress.Parse("127.0.0.6"));
            using var silent = new System.Net.Sockets.UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.7"), NorvaTro.NetworkDrivers.WiFiIpAdapter.ITCConnection.PortNumber));
            StoredFp Stored(string name, uint serial, byte last) => new StoredFp { FpType = FpType.WiFi, FireplaceName = name, SerialNr = serial, IpAddress = new byte[] { 127, 0, 0, last }, FpState = FpState.Known | FpState.Paired };
            GfpStorage.SaveFireplace(GfpStorage.Fireplaces.Append(Stored("Den", 6161, 6)).Append(Stored("Attic", 7171, 7)).Append(Stored("Porch", 8181, 8)));
            FpScan.Instance.Init();

            var page = Fireplaces();
            Do($"tap {Number(page, "Den")}");
            WaitFor("== Control ==");
            Until(() => GfpApp.Gfp?.IsConnected == true, "not connected");
            Assert.Equal(Den.SerialNumber, GfpApp.Gfp.StoredFp.SerialNr);

            page = Do($"tap {Number(Do("menu"), "Den")}");
            page = Do($"tap {Number(WaitFor("== Fireplace =="), "Den")}");
            page = WaitFor("== SettingsTextFireplaceName ==");
            Do($"type {Number(page, "Entry")} Den corner");
            Until(() => GfpStorage.Fireplaces.Any(f => f.SerialNr == Den.SerialNumber && f.FireplaceName == "Den corner"), "not renamed");
            Do("back");
            page = List(Do("back"));
            page = Do($"tap {int.Parse(Number(page, "Den corner")) + 1}");     // its Delete action
            Until(() => !(page = Do("show")).Contains("Den") && !GfpStorage.Fireplaces.Any(f => f.SerialNr == Den.SerialNumber), "not forgotten");
            Do($"tap {Number(page, "Attic")}");
            Do($"touch {Number(WaitFor("== PairingDisconnected =="), "Canvas")} 180 280");     // leads to the list and pairing
            Do($"tap {Number(List(WaitFor("== Pairing ==")), "Porch")}");
            WaitFor("== PairingDisconnected ==");
        }

        /// <summary>Opens the WiFi fireplace's Control from the list, pairing it first when it is not known.</summary>
        string Control()
        {
            var page = Fireplaces();
            if (page.Contains("Living room"))
                Do($"tap {Number(page, "Living room")}");
            else
            {
                page = Do($"tap {Number(page, "Plusteken")}");
                Do($"tap {Number(WaitFor("== Pairing =="), "Button")}");
                Do($"tap {Number(WaitFor("Living room"), "Living room")}");
            }
            page = WaitFor("== Control ==");
            Until(() => GfpApp.Gfp?.IsConnected == true && GfpApp.Gfp.Fireplace.FireplaceMode.HasValue && GfpApp.Gfp.Fireplace.FlameState.HasValue, "not connected");
            return page;
        }

        [Fact]
        public void ControlSwitchesTheFireTurnsItsHeightAndSetsTheThermostat()
        {
            // The canvas is 360x640: the dial is a ring about (180, 280), the footer's Off, Manual and Thermostat buttons sit at y 600.
            (Wifi.Mode, Wifi.FlameHeight, Wifi.Setpoint, Wifi.RoomTemperature) = (FireMode.Off, 100, 21, 18.5);
            var canvas = Number(Control(), "Canvas");
            var fireplace = GfpApp.Gfp.Fireplace;
            Until(() => GfpApp.Gfp.Room.Temperature.Value == 18.5, "the room temperature is not shown");

            Do($"touch {canvas} 45 600");       // Off while off switches on
            Until(() => Wifi.Mode == FireMode.Manual && fireplace.FlameState.Value == FlameState.On, "not switched on", 25000);     // a command holds the status back 16 s
            foreach (var action in new[] { "pressed", "moved", "released" })
                Do($"touch {canvas} 36 280 {action}");      // the dial's left: a fifth of the flame, in quarter steps
            Until(() => Wifi.FlameHeight == 25, "flame height not turned");

            Do($"touch {canvas} 315 600");
            Until(() => Wifi.Mode == FireMode.Thermostat && fireplace.FireplaceMode.Value == FireplaceMode.Thermostat, "thermostat not chosen", 25000);
            foreach (var action in new[] { "pressed", "moved", "released" })
                Do($"touch {canvas} 324 280 {action}");     // the dial's right: 22.5 of 5..27 degrees
            Until(() => Wifi.Setpoint == 22.5, "setpoint not turned");

            Wifi.RoomTemperature = 20.5;
            Until(() => GfpApp.Gfp.Room.Temperature.Value == 20.5, "the room temperature does not follow", 25000);
            Do($"touch {canvas} 45 600");
            Until(() => Wifi.Mode == FireMode.Off, "not switched off");
        }

        [Fact]
        public void ABluetoothFireplaceTakesTheThermostatOnlyWithItsRoomSensorOn()
        {
            var without = new BleFireplace("Snug");
            without.Values[G.ClimateStruct][0] = 0x0E;     // no room temperature sensor
            var with = new BleFireplace("Nook");
            try
            {
                string SwitchedOn(BleFireplace ble, string list = null)
                {
                    var page = Number(BleControl(ble, list), "Canvas");
                    Do($"touch {page} 45 600");     // the thermostat is chosen from a burning fire
                    UntilShown(() => GfpApp.Gfp.Fireplace.FlameState.Value == FlameState.On && GfpApp.Gfp.Fireplace.FireplaceMode.Value == FireplaceMode.Manual, "not switched on");
                    return page;
                }
                Do($"touch {SwitchedOn(without)} 315 600");
                Until(() => output.ToString().Contains(Translations.ThermostatNotAvailable), "the thermostat not refused");     // the alert arrives after the touch
                Do(Translations.ActionSheetCancel);

                var canvas = SwitchedOn(with, List(Do("show")));
                UntilShown(() => GfpApp.Gfp.Fireplace.ThermostatModeAvailable.Value, "thermostat not available");
                Do($"touch {canvas} 315 600");
                UntilShown(() => with.Values[G.FireplaceControl][0] == (byte)FireplaceMode.Thermostat && GfpApp.Gfp.Fireplace.FireplaceMode.Value == FireplaceMode.Thermostat, "thermostat not chosen");
                foreach (var (x, y, action) in new[] { (36, 280, "pressed"), (300, 360, "moved"), (324, 280, "moved"), (324, 280, "released") })
                    Do($"touch {canvas} {x} {y} {action}");     // dragged to the dial's right: 22.5 of 5..27 degrees
                Until(() => with.Values[G.FireplaceControl].GetUint32(2) == 2250 && GfpApp.Gfp.Fireplace.ThermostatSetpoint.Value == 22.5, "setpoint not received or not read back");
            }
            finally
            {
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.RemoveAll(ble => ble == without || ble == with);
            }
        }
    }
}
