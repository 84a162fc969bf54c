/*
 * Drives the app through console screen commands and checks three screens. The first test checks
 * the error indicator, its message pages and the settings their actions open. The second checks
 * the energy charts for four periods, and the third checks the room-sensor page with one history
 * chart per reading. StatisticsChartValues reads the chart from the "show" output. It takes the
 * text after the first "Series: ", skips that header line, keeps the lines indented by two spaces,
 * and parses the number after each line's last ": " with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using NorvaTro.Stubs;
using Xunit;
using GfpApp = NorvaTro.Gfp.Application;

namespace UnitTest_Hmi
{
    public partial class AppTests
    {
        /// <summary>The values the shown chart plots in its first series, as the screen prints them.</summary>
        List<double> StatisticsChartValues() =>
            (Do("show").Split("Series: ").Skip(1).FirstOrDefault() ?? "").Split('\n').Skip(1).TakeWhile(line => line.StartsWith("  "))
                .Select(line => double.Parse(line[(line.LastIndexOf(": ") + 2)..], CultureInfo.InvariantCulture)).ToList();

        [Fact]
        public void TheErrorIndicatorShowsTheFireplacesMessagesAndTheirActionsOpenTheirSettings()
        {
            var ble = new BleFireplace("Fireside");
            var alarms = ble.Values[NorvaTro.Gfp.Controllers.Honeywell.GattTable.ActiveAndHistoryErrors];
            (alarms[122], alarms[123], alarms[124], alarms[125]) = (0xC0, 71, 0xA0, 1);     // error 71 and warning 1 active
            // The shared settings get the dealer code only for this test; the finally block takes
            // it back so later tests start without it.
            GfpStorage.Settings.Code = GfpApp.DealerCode;
            try
            {
                var canvas = Number(BleControl(ble), "Canvas");
                // A count of 2 matches the two entries written into the error table; touching the
                // indicator earlier could open a list that lacks them.
                Until(() => Middleware.Interfaces.FenveDex.ActiveMessages.Count == 2, "messages not read");
                Do($"touch {canvas} 61 90");        // the error indicator, top left
                // Number picks the last line holding the text, so "System 71" yields that
                // message's element number.
                Do($"tap {Number(WaitFor("== Messages =="), "System 71")}");
                var page = WaitFor("== MessageDetail ==");
                Assert.Contains(NorvaTro.Valbetra.Languages.Diagnostics.EgGasValveVolumeCalibrationNotOk, page);
                Do($"tap {Number(page, Translations.DealerSettings)}");
                WaitFor("== SettingsBurner ==");
                // Two backs lead from SettingsBurner through MessageDetail back to the Messages
                // list, where the second message is opened.
                Do("back");
                Do("back");
                Do($"tap {Number(WaitFor("== Messages =="), "System 1")}");
                Do($"tap {Number(WaitFor("== MessageDetail =="), Translations.MenuSettings)}");
                WaitFor("== SettingsButtonResetFenveDex ==");
            }
            finally
            {
                GfpStorage.Settings.Code = "";
                // The fireplace leaves the radio's list under the same lock used wherever these
                // tests add or remove one.
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
            }
        }

        [Fact]
        public void StatisticsChartsTheFireplacesEnergyByDayWeekYearAndDecade()
        {
            GfpStorage.Settings.Power = Power.Energy;   // kWh, as the fireplace counts it
            (Wifi.FlameHeight, Wifi.Mode) = (100, FireMode.Manual);
            Wifi.Advance(TimeSpan.FromHours(5));        // 5 h at 6 kW: 30 kWh this hour, day and month
            // The fire is off again before the app connects, so the advance above is the only
            // burning the charts can show.
            Wifi.Mode = FireMode.Off;
            Control();
            Do("menu");
            Do($"tap {Number(WaitFor(Translations.Statistics), Translations.Statistics)}");     // shown once the software version is read
            var page = WaitFor("== Statistics ==");
            // Each period is opened from the Statistics page and left with back, which returns
            // that page's text for the next tap.
            foreach (var period in new[] { Translations.StatisticsLast24Hours, Translations.StatisticsWeek, Translations.StatisticsOverviewYear, Translations.StatisticsDecade })
            {
                Do($"tap {Number(page, period)}");
                WaitFor("== StatisticsChart ==");
                // The last plotted value belongs to the current period; with no series printed the
                // list is empty and LastOrDefault gives 0, so the wait keeps polling.
                Until(() => StatisticsChartValues().LastOrDefault() == 30, $"{period}: this period's 30 kWh not charted");
                page = Do("back");
            }
        }

        [Fact]
        public void TheRoomButtonShowsTheRoomSensorAndItsHistoryFromTheFireplace()
        {
            var ble = new BleFireplace("Hearth room");
            // Bytes 2 and 3 receive 2350 high byte first: 9 and 46.
            var readings = ble.Records[(NorvaTro.Valbetra.Controllers.Honeywell.CommandId.ROOMSENSOR_ACTUALDATA, 0)];
            (readings[2], readings[3]) = (2350 >> 8, 2350 & 0xFF);     // 23.50 degrees
            // Celsius makes the screen print the reading as set, which the wait for "23.5" below
            // depends on.
            GfpStorage.Settings.Temperature = NorvaTro.Gfp.Services.Temperature.Celsius;
            try
            {
                var canvas = Number(BleControl(ble), "Canvas");
                // The thermometer is touched only once the room sensor is found.
                Until(() => Middleware.Interfaces.RoomSensor.IsAvailable, "the room sensor is not found");
                Do($"touch {canvas} 279 90");       // the thermometer, top right
                var page = WaitFor("23.5");
                // The pressure is not written by this test and comes from the fireplace's own
                // readings.
                Assert.Contains("1013.0", page);
                // Each row's history page charts today's hours as the fireplace keeps them, the hour in progress last.
                foreach (var (row, title, value) in new[] { (Translations.AirQuality, "RoomSensorHistoryAirQualityPage", 100), (Translations.LightIntensity, "RoomSensorHistoryLightIntensityPage", 150),
                    (Translations.Temperature, "RoomSensorHistoryTemperatureHumidityPage", 23.5), (Translations.MotionDetection, "RoomSensorHistoryDetectionCounterPage", 3),
                    (Translations.AtmosphericPressure, "RoomSensorHistoryAtmosphericPressurePage", 1013) })
                {
                    Do($"tap {Number(page, row)}");
                    WaitFor($"== {title} ==");
                    // The tuple values are doubles, so 23.5 and the integer readings compare alike
                    // with the chart's last value.
                    Until(() => StatisticsChartValues().LastOrDefault() == value, $"{title}: {value} not charted");
                    page = Do("back");
                }
            }
            finally
            {
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
            }
        }
    }
}
