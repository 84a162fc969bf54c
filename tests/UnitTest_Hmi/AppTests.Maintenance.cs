/*
 * Walks a connected fireplace's calibration, reset and maintenance pages from the menu and checks
 * what each step writes to the fireplaces. MaintenanceOpen waits until a row shows and is not
 * marked disabled before tapping it, because some rows enable only once the fireplace's values
 * arrive. MaintenanceAwait reads the console output directly, since sending a command to look
 * would answer the alert or choice it waits for. The calibration and maintenance tests store the
 * dealer code and add a Bluetooth fireplace to the host's radio, and they remove both in finally
 * blocks.
 */
using System;
using System.Linq;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using NorvaTro.Stubs;
using NorvaTro.Stubs.Forms;
using Xunit;
using G = NorvaTro.Gfp.Controllers.Honeywell.GattTable;
using GfpApp = NorvaTro.Gfp.Application;

namespace UnitTest_Hmi
{
    /// <summary>Calibration, resets and maintenance, from the menu of a connected fireplace.</summary>
    public partial class AppTests
    {
        /// <summary>Taps the row holding the text, once it is enabled, and waits for the page it opens.</summary>
        string MaintenanceOpen(string row, string page)
        {
            string shown = null;
            // The text of the last show is kept, so the row is numbered from the same snapshot
            // that proved it enabled.
            Until(() => (shown = Do("show")).Split('\n').Any(line => line.Contains(row) && !line.Contains("(disabled)")), $"'{row}' not enabled");
            Do($"tap {Number(shown, row)}");
            // Returns the opened page's text, so callers can find its controls by number.
            return WaitFor($"== {page} ==");
        }

        /// <summary>Waits, sending no command (which would answer it), for an alert or a choice to show.</summary>
        void MaintenanceAwait(string text) =>
            Until(() => { string shown = null; ConsolePlatform.Invoke(() => shown = output.ToString()); return shown.Contains(text); }, $"'{text}' not shown");

        [Fact]
        public void CalibrationRunsTheVolumeCalibrationAndTurnsTheRoomOffsets()
        {
            var ble = new BleFireplace("Cabin");
            GfpStorage.Settings.Code = GfpApp.DealerCode;     // the volume calibration asks a dealer's code (AboutMe)
            try
            {
                (Wifi.Mode, Wifi.CalibrationMs) = (FireMode.Off, -1);      // a burning fire refuses the run
                Control();
                Do("menu");
                MaintenanceOpen(Translations.MenuSettings, "Settings");
                MaintenanceOpen(Translations.Calibration, "SettingsCalibration");
                Do($"tap {Number(MaintenanceOpen(Translations.CalibrationRequested, "SettingsButtonVolumeCalibration"), Translations.CalibrationStart)}");
                WaitFor(Translations.CalibrationRunning);
                // The result is shown by its enum name, which the test waits for.
                WaitFor(nameof(CalibrationResult.SuccessWithTime));
                // The time was set to -1 before the run, so a value between 900 and 5000 shows the
                // run stored a new one.
                Assert.InRange(Wifi.CalibrationMs, 900, 5000);
                Do($"tap {Number(Do("show"), Translations.CalibrationReturn)}");

                Do("back"); Do("back");
                // The third back leaves the WiFi fireplace's Control, and the Bluetooth fireplace
                // is connected from the list shown there.
                BleControl(ble, List(Do("back")));
                Do("menu");
                MaintenanceOpen(Translations.MenuSettings, "Settings");
                MaintenanceOpen(Translations.Calibration, "SettingsCalibration");
                foreach (var (row, page) in new[] { (Translations.HumidityOffset, "SettingsRotaryHumidity"), (Translations.RoomTemperatureOffset, "SettingsRotaryTemperature") })
                {
                    // Each dial page is turned by one gesture and left. The humidity and
                    // temperature pages use the same point on the dial.
                    var canvas = Number(MaintenanceOpen(row, page), "Canvas");
                    foreach (var action in new[] { "pressed", "moved", "released" })
                        Do($"touch {canvas} 324 243 {action}");     // the dial's right: 3 of -5..5 %, 1.8 of -3..3 degrees
                    Do("back");
                }
                // Reads a signed big-endian 16-bit value from two bytes of the climate calibration
                // record.
                short Offset(int at) => (short)(ble.Values[G.ClimateCalibration][at] << 8 | ble.Values[G.ClimateCalibration][at + 1]);
                // Temperature is at offset 0 and humidity at offset 2, each stored in hundredths:
                // 1.8 degrees becomes 180 and 3 % becomes 300.
                Until(() => Offset(0) == 180 && Offset(2) == 300, "offsets not set");
                // Back on the Calibration list, both rows show their new offsets.
                Assert.Contains($"{Translations.RoomTemperatureOffset} 1.8", WaitFor($"{Translations.HumidityOffset} 3.0"));
            }
            finally
            {
                // Removed under the lock, so the host's radio never sees the list mid-change.
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
                GfpStorage.Settings.Code = string.Empty;
            }
        }

        [Fact]
        public void ResetsAskFirstAndResetTheFireplaceOnlyWhenConfirmed()
        {
            Wifi.Numbers[IOTCM_ITCCONFIGITEMID.ITCCFG_AUTOSWOFF] = 3;     // a user setting, which the user settings reset forgets
            // The user settings reset shows up as the setting's key disappearing.
            bool Kept() => Wifi.Numbers.ContainsKey(IOTCM_ITCCONFIGITEMID.ITCCFG_AUTOSWOFF);
            Control();
            Do("menu");
            MaintenanceOpen(Translations.MenuSettings, "Settings");
            MaintenanceOpen(Translations.Reset, "SettingsReset");
            var button = Number(MaintenanceOpen(Translations.UserSettings, "SettingsButtonResetUser"), "Button");
            // The choice prints as CHOOSE, followed by the confirmation text with the reset's name
            // filled in.
            var question = $"CHOOSE {string.Format(Translations.ConfirmResetData, Translations.UserSettings)}";

            Do($"tap {button}");
            MaintenanceAwait(question);
            // Declines the reset.
            Do(Translations.ActionSheetFalse);
            // A declined reset writes nothing, so there is nothing to poll for; a fixed wait gives
            // a wrong write the time to show.
            System.Threading.Thread.Sleep(2000);
            Assert.True(Kept(), "reset without confirmation");
            Do($"tap {button}");
            MaintenanceAwait(question);
            // Confirms, after which the key must disappear and a success alert follow.
            Do(Translations.ActionSheetTrue);
            Until(() => !Kept(), "not reset");
            MaintenanceAwait($"ALERT {Translations.Reset}: {Translations.Successful}");
            // Dismisses the success alert.
            Do("ok");

            // The SIT burner's reset page leads to the manual reset.
            Do("back");
            MaintenanceOpen(Translations.ResetBurnerSIT, "SettingsButtonResetBurnerSIT");
            // The manual reset page must show its description text.
            Assert.Contains(Translations.GartavanResetDescription, MaintenanceOpen(Translations.GartavanReset, "GartavanReset"));
        }

        [Fact]
        public void MaintenanceIsScheduledByDateAndHoursAndItsExpiryShowsInTheToolbar()
        {
            var ble = new BleFireplace("Workshop");
            ble.Values[G.FirePlaceConfig][2] |= 0x80;       // it has an active flue,
            ble.Values[G.FireplaceControl][0] = (byte)FireplaceMode.Manual;
            ble.Advance(TimeSpan.FromHours(7));             // whose fan ran 7 hours with the fire
            ble.SetMaintenanceDate(DateTime.Today.AddDays(-1));    // and whose maintenance is due
            GfpStorage.Settings.Code = GfpApp.DealerCode;     // the schedule is a dealer's
            try
            {
                // Fireplaces() provides the list the Bluetooth fireplace is connected from.
                BleControl(ble, Fireplaces());
                // The date set to yesterday puts the maintenance icon in the toolbar, and tapping
                // it opens the expired page.
                MaintenanceOpen("iconToolbarOnderhoud.png", "MaintenanceExpired");
                Do("back");
                WaitFor("== Control ==");
                Do("menu");
                MaintenanceOpen(Translations.MenuMaintenance, "Maintenance");
                var page = MaintenanceOpen(Translations.ScheduleMaintenance, "SettingsMaintenance");
                // Builds the six bytes the schedule is stored as: the year big-endian, the month,
                // the day, and the hours big-endian. For example, 2500 hours gives 0x09, 0xC4.
                byte[] Expect(DateTime day, int hours) => new[] { (byte)(day.Year >> 8), (byte)day.Year, (byte)day.Month, (byte)day.Day, (byte)(hours >> 8), (byte)hours };
                var day = DateTime.UtcNow.Date.AddMonths(18);
                Do($"type {Number(page, "Date:")} {day:yyyy-MM-dd}");
                Do($"type {Number(page, "Entry:")} 9999");      // past the range: 2500
                // Polls until the fireplace holds exactly the chosen day and the hours after
                // clamping.
                Until(() => ble.Values[G.MaintenanceDateRunninghours].AsSpan().SequenceEqual(Expect(day, 2500)), "schedule not set");
                Assert.Contains("Entry: 2500", Do("show"));
                // The schedule stays as it was set when the page shows again.
                MaintenanceOpen(Translations.MaintenanceIndicator, "SettingsToggleMaintenance");
                Do("back");
                WaitFor("== SettingsMaintenance ==");
                Assert.Contains("Entry: 2500", Do("show"));

                Do("back");
                MaintenanceOpen(Translations.ActiveFlue, "MaintenanceActiveFlue");
                // The newline keeps "Label: 7" from matching a longer number that starts with 7.
                WaitFor($"Label: 7{Environment.NewLine}");
            }
            finally
            {
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
                GfpStorage.Settings.Code = string.Empty;
            }
        }
    }
}
