/*
 * Drives the app through its Diagnostics menu and checks what each page reads from, or sends to,
 * the WiFi and Bluetooth fireplaces. The WiFi tests reach the menu through DiagnosticsMenu, which
 * stores the dealer code before Control so the menu is built with the dealer's rows. The Bluetooth
 * tests store that code themselves and connect with BleControl instead. Each test changes shared
 * fireplace state, such as a counter, a voltage or a hardware id, or adds a Bluetooth fireplace to
 * the host's radio. Its finally block puts that state and the stored code back, so later tests
 * start from the same defaults.
 */
using System.Linq;
using System.Text.RegularExpressions;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using Xunit;
using Xamarin.Essentials;
using GfpApp = NorvaTro.Gfp.Application;

namespace UnitTest_Hmi
{
    public partial class AppTests
    {
        /// <summary>Opens the WiFi fireplace's Diagnostics from the menu at the dealer's level (the code Application sets, as the stored setting).</summary>
        string DiagnosticsMenu()
        {
            // The code is stored before Control connects, so the menu that opens shows the
            // dealer's rows. Each test that calls this method clears the code again in its finally
            // block.
            GfpStorage.Settings.Code = GfpApp.DealerCode;
            Control();
            // Do("menu") returns the menu page's text, and Number picks the Diagnostics row out of
            // it to tap.
            Do($"tap {Number(Do("menu"), Translations.MenuDiagnostics)}");
            return WaitFor("== Diagnostics ==");
        }

        [Fact]
        public void DiagnosticsShowsTheFireplacesCountersFindsCodesAndMailsAStatusReport()
        {
            // Sets the first counter to 7, so the messages page lists "System 7" and the report
            // line carries 007. The finally block sets it back to 0.
            Wifi.DiagnosticCounters[0] = 7;
            try
            {
                var menu = DiagnosticsMenu();
                Do($"tap {Number(menu, Translations.MenuDiagnosticMessages)}");
                var page = WaitFor("System 7", 25000);      // the fireplace's first counter, read from its diagnostics
                Assert.Contains("System EEPROM", Do($"tap {Number(page, "System 7")}"));
                // Two backs return to the Diagnostics menu, and the menu text captured above is
                // reused for the next taps.
                Do("back");
                Do("back");

                page = Do($"tap {Number(menu, Translations.DiagnosticCodeFind)}");
                Do($"type {Number(page, "Entry")} 99999");          // no such code: the search stays off
                // While the typed code matches no message, the search icon stays disabled.
                Assert.Contains("iconMagnifyDisabled.png (disabled)", WaitFor("== DiagnosticsFindCode =="));
                // A known code, 15, opens its MessageDetail page straight from typing, with no
                // further tap.
                Do($"type {Number(page, "Entry")} 15");
                Assert.Contains("System EEPROM", WaitFor("== MessageDetail =="));
                Do("back");
                Do("back");

                // Cleared first, so Composed[0] can only be the report mailed below.
                Email.Composed.Clear();
                page = Do($"tap {Number(menu, Translations.FireplaceStatusReport)}");
                Do($"tap {Number(WaitFor("== FireplaceStatusReports =="), Translations.Email)}");
                Do(Translations.Ok);
                // The report is composed asynchronously, so this polls until a message exists.
                Until(() => Email.Composed.Any(), "no status report mailed");
                Assert.Contains($"{Wifi.SerialNumber}", Email.Composed[0].Subject);
                // The line joins the code padded to four digits (15 becomes 0015), the counter
                // padded to three (7 becomes 007) and the message text.
                Assert.Contains("0015, 007, System EEPROM", Email.Composed[0].Body);
            }
            finally
            {
                Wifi.DiagnosticCounters[0] = 0;
                GfpStorage.Settings.Code = "";
            }
        }

        [Fact]
        public void MonitoringShowsTheControllersLiveValues()
        {
            try
            {
                Do($"tap {Number(DiagnosticsMenu(), Translations.MenuMonitor)}");
                var page = WaitFor("== DiagnosticsMonitoring ==");
                Do($"tap {Number(page, Translations.CommController)}");
                WaitFor("Label: 6.0");      // the supply and the controller's temperature, read from the fireplace
                WaitFor("Label: 25");
                (Wifi.SupplyVoltage, Wifi.ControllerTemperature) = (5.5, 31);
                // The app picks up the changed values on its own reads, so this wait gets the
                // longer timeout.
                WaitFor("Label: 5.5", 25000);
                WaitFor("Label: 31");
                Do("back");
                // After back, the Monitoring page text captured earlier still numbers its rows.
                Do($"tap {Number(page, Translations.Effects)}");
                WaitFor("== DiagnosticsMonitoringAshbed ==");
            }
            finally
            {
                (Wifi.SupplyVoltage, Wifi.ControllerTemperature) = (6.0, 25);
                // Clears the dealer code that DiagnosticsMenu stored.
                GfpStorage.Settings.Code = "";
            }
        }

        [Fact]
        public void MonitoringShowsTheEFiresLiveValuesOverBluetooth()
        {
            // A water-management Bluetooth fireplace whose first E-Fire unit reports a fan speed
            // of 1200.
            var ble = new NorvaTro.Stubs.BleFireplace("Water wall", FireplaceType.WaterManagementFireplace);
            ble.EFire[0] = new NorvaTro.Stubs.EFireUnit { FanRpm = 1200 };
            // No DiagnosticsMenu here, so the code is stored before BleControl connects.
            GfpStorage.Settings.Code = GfpApp.DealerCode;
            try
            {
                BleControl(ble);
                Do($"tap {Number(Do("menu"), Translations.MenuDiagnostics)}");
                Do($"tap {Number(WaitFor(Translations.MenuMonitor), Translations.MenuMonitor)}");
                WaitFor("== DiagnosticsMonitoring ==");
                Do($"tap {Number(WaitFor(Translations.Water), Translations.Water)}");     // shown while the fireplace reports its E-Fire connected
                Do($"tap {Number(WaitFor("== DiagnosticsMonitoringEFire =="), " 1")}");
                WaitFor("Label: 1200", 25000);      // the unit's fan, read from the fireplace's live data
                // Changing the fireplace's live value must reach the open page without any
                // navigation.
                ble.EFire[0].FanRpm = 1500;
                WaitFor("Label: 1500", 25000);
            }
            finally
            {
                GfpStorage.Settings.Code = "";
                // The host's list is locked while the fireplace is removed, so later tests no
                // longer find it.
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
            }
        }

        [Fact]
        public void VersionInfoShowsTheControllersIds()
        {
            // The finally block restores the usual hardware id, 21.
            Wifi.HardwareId = 42;
            try
            {
                Do($"tap {Number(DiagnosticsMenu(), Translations.MenuVersionInfo)}");
                var page = WaitFor("== DiagnosticsVersionInfo ==");
                Do($"tap {Number(page, "COMMUNICATION CONTROLLER")}");
                // Carriage returns are dropped so the pattern's \n works on either line ending.
                // Each id label must follow its heading in the order hardware, software, UUID.
                Until(() => Regex.IsMatch(Do("show").Replace("\r", ""), @"Hardware ID\n\[\d+\] Label: 42\n.*Software ID\n\[\d+\] Label: 1203\n.*UUID\n\[\d+\] Label: 00-00-14-1E"), "the controller's ids not shown");
                Do("back");
                Do($"tap {Number(page, "EFFECTS")}");
                WaitFor("== DiagnosticsVersionInfoAshbed ==");
                Do("back");
                Do($"tap {Number(page, "ROOM SENSOR")}");
                WaitFor("== DiagnosticsVersionInfoRoomSensor ==");
            }
            finally
            {
                Wifi.HardwareId = 21;
                GfpStorage.Settings.Code = "";
            }
        }

        [Fact]
        public void TestModeSwitchesAnOutputOfTheFireplace()
        {
            // A Bluetooth test bench, so the Diagnostics menu offers Test mode.
            var ble = new NorvaTro.Stubs.BleFireplace("Test bench", FireplaceType.TestBench);
            GfpStorage.Settings.Code = GfpApp.DealerCode;
            try
            {
                BleControl(ble);
                Do($"tap {Number(Do("menu"), Translations.MenuDiagnostics)}");
                var page = Do($"tap {Number(WaitFor(Translations.TestMode), Translations.TestMode)}");
                page = Do($"tap {Number(WaitFor("Unit 1"), "Unit 1")}");
                Do($"tap {Number(WaitFor("Solenoid 1"), "Solenoid 1")}");
                // TestOutputs is keyed by (unit, output), with unit 1 at index 0; solenoid 1 is
                // output 4, and 1 means switched on. The page text is added to the failure
                // message.
                Until(() => ble.TestOutputs.TryGetValue((0, 4), out var on) && on == 1, "solenoid 1 of unit 1 not switched on\n" + Do("show"));
                // A second tap on the same row switches the output back to 0.
                Do($"tap {Number(page, "Solenoid 1")}");
                Until(() => ble.TestOutputs[(0, 4)] == 0, "solenoid 1 not switched off");
                Do($"tap {Number(page, "Strip 3 R")}");       // strips 3 and 4 have a byte of their own
                Until(() => ble.TestOutputs.TryGetValue((0, 13), out var on) && on == 1, "strip 3 of unit 1 not switched on");
            }
            finally
            {
                GfpStorage.Settings.Code = "";
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
            }
        }
    }
}
