/*
 * Drives the Settings pages of a simulated Bluetooth fireplace and checks each change twice: in
 * the fireplace's characteristic bytes and in the value the app reads back. SafetyOpenBle sets the
 * dealer code, pairs the fireplace, opens Settings and hands the page text to the test. Its
 * finally takes the fireplace out of reach and restores the earlier code. SafetyTurn drags the
 * open page's dial to a point. SafetyBle reads a big-endian number from a characteristic under the
 * lock that guards the radio's list. The display test also closes and restarts the app to see the
 * saved language take effect.
 */
using System;
using System.Linq;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using NorvaTro.Stubs;
using Xunit;
using G = NorvaTro.Gfp.Controllers.Honeywell.GattTable;
using GfpApp = NorvaTro.Gfp.Application;

namespace UnitTest_Hmi
{
    /// <summary>Settings' safety, energy saving, display, burner and ignition pages on a Bluetooth fireplace.</summary>
    public partial class AppTests
    {
        /// <summary>Pairs a Bluetooth fireplace at the dealer's level and opens its Settings; the test runs with it in reach.</summary>
        void SafetyOpenBle(string name, Action<BleFireplace, string> test, byte widthSteps = 0, byte[] valveTables = null)
        {
            // The earlier code is kept so the finally can put it back; otherwise the dealer level
            // would carry over into later tests.
            string code = GfpStorage.Settings.Code;
            GfpStorage.Settings.Code = GfpApp.DealerCode;     // as the code typed on AboutMe leaves it for the next start
            var ble = new BleFireplace(name);
            ble.SetWidthSteps(widthSteps);
            // Given valve tables are copied into the config characteristic from byte 4 on, before
            // the fireplace is paired.
            valveTables?.CopyTo(ble.Values[G.FirePlaceConfig], 4);
            try
            {
                BleControl(ble);
                Do($"tap {Number(Do("menu"), "Settings")}");
                test(ble, WaitFor("== Settings =="));
            }
            finally
            {
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
                // Restored even when the test fails, since the test runs inside the try.
                GfpStorage.Settings.Code = code;
            }
        }

        /// <summary>Drags the page's dial (centre 180, 243, radius 144) to the point: its top is the middle of the range, its right four fifths.</summary>
        void SafetyTurn(int x, int y)
        {
            // "Canvas: 360x" matches the page once its canvas is drawn; the dial's element number
            // is taken from that same page.
            var page = WaitFor("Canvas: 360x");
            foreach (var action in new[] { "pressed", "moved", "released" })
                Do($"touch {Number(page, "Canvas")} {x} {y} {action}");
        }

        static int SafetyBle(BleFireplace ble, Guid characteristic, int at, int size = 1)
        {
            // Bytes are folded high byte first. For example, 0x1A then 0x2C with size 2 give 0x1A
            // << 8 | 0x2C = 6700. A range past the end simply folds fewer bytes.
            lock (Host.Radio.Fireplaces) return ble.Values[characteristic].Skip(at).Take(size).Aggregate(0, (sum, b) => sum << 8 | b);
        }

        [Fact]
        public void SafetySettingsReachTheFireplaceAndReadBack() => SafetyOpenBle("Bedroom", (ble, page) =>
        {
            page = Do($"tap {Number(page, "Safety")}");
            page = Do($"tap {Number(WaitFor("Max controller temperature 70"), "Max controller temperature")}");
            // The temperature is stored in hundredths over two bytes, so 67 is expected as 6700.
            SafetyTurn(180, 110);     // 67, about the middle of 50..85
            Until(() => SafetyBle(ble, G.GfpConfig, 0, 2) == 6700, "max controller temperature not set");
            Do("back");
            Do($"tap {Number(WaitFor("Max controller temperature 67"), "Thermostat full power enabled")}");
            Do($"tap {Number(WaitFor("== SettingsTogglePower =="), "Off")}");
            Until(() => SafetyBle(ble, G.GfpConfig, 2) == 8, "full power not switched off");
            Do("back");
            page = WaitFor("Thermostat full power enabled Off");
            // Once full power is off, its value row with the 8 is no longer listed.
            Assert.DoesNotContain("Thermostat full power 8", page);
            page = Do($"tap {Number(page, "Thermostat no heat demand 8")}");
            SafetyTurn(180, 110);     // 16 of 1..31
            // The days are stored with the top bit set: 16 days reads back as 0x80 + 16 = 144.
            Until(() => SafetyBle(ble, G.GfpConfig, 3) == 0x80 + 16, "days without heat not set");
            Do("back");
            WaitFor("Thermostat no heat demand 16");
        });

        [Fact]
        public void EcoSettingsReachTheFireplaceAndReadBack() => SafetyOpenBle("Guest room", (ble, page) =>
        {
            var fireplace = GfpApp.Gfp.Fireplace;
            page = Do($"tap {Number(page, "Energy saving")}");
            Do($"tap {Number(WaitFor("Max room temperature"), "Max room temperature")}");
            SafetyTurn(180, 110);     // 30 of 20..40
            // The maximum sits at bytes 1 and 2 in hundredths, so 30 degrees reads as 3000.
            Until(() => SafetyBle(ble, G.RoomMinMaxStruct, 1, 2) == 3000 && GfpApp.Gfp.Room.MaxRoomTemperature.Value == 30, "max room temperature not set");
            Do("back");
            Do($"tap {Number(WaitFor("== SettingsEco"), "Open window detection")}");
            Do($"tap {Number(WaitFor("Button: On"), "Button: On")}");
            Until(() => SafetyBle(ble, G.EnergySavingSettings, 2) == 1 && fireplace.OpenWindowDetection.Value == true, "open window detection not switched on");
            Do("back");
            Do($"tap {Number(WaitFor("== SettingsEco"), "Drop time")}");
            // The dial's right is four fifths of the range: 1 + 0.8 × 126 = 101.8, which rounds to
            // 102.
            SafetyTurn(324, 243);     // 102 of 1..127
            Until(() => SafetyBle(ble, G.EnergySavingSettings, 5) == 102 && fireplace.OpenWindowTriggerDropTime.Value == 102, "drop time not set");
        });

        [Fact]
        public void BurnerAndIgnitionSettingsReachTheFireplaceAndReadBack() => SafetyOpenBle("Kitchen", (ble, page) =>
        {
            var fireplace = GfpApp.Gfp.Fireplace;
            page = Do($"tap {Number(page, "Burner config")}");
            // This taps the element numbered one below the label's line.
            Do($"tap {int.Parse(Number(WaitFor("Min pressure offset"), "Min pressure offset")) - 1}");
            SafetyTurn(180, 110);     // 16 of 0..32 mbar
            // The pressure is kept in thousandths at bytes 25 and 26, so 16 mbar reads as 16000.
            Until(() => SafetyBle(ble, G.FirePlaceConfig, 25, 2) == 16000 && fireplace.MinPressure.Value == 16, "min pressure not set");
            // Bytes 4 to 21 must still hold 1 to 18 as given, so writing the pressure left the
            // valve tables untouched.
            Assert.Equal(Enumerable.Range(1, 18).Select(i => (byte)i), ble.Values[G.FirePlaceConfig].Skip(4).Take(18));     // the valve tables written back in place
            Do("back");
            Do($"tap {Number(WaitFor("Gas type"), "Gas type")}");
            Do($"tap {Number(WaitFor("Propane"), "Propane")}");
            Until(() => SafetyBle(ble, G.FirePlaceConfig, 22) == (int)NorvaTro.Gfp.Controllers.GasType.Propane && fireplace.GasType.Value == NorvaTro.Gfp.Controllers.GasType.Propane, "gas type not set");
            Do("back");
            Do("back");
            page = Do($"tap {Number(WaitFor("== Settings =="), "Ignition")}");
            Do($"tap {Number(WaitFor("Start height 50"), "Start height")}");
            // Four fifths of 0..100 gives 80.
            SafetyTurn(324, 243);     // 80 of 0..100
            Until(() => SafetyBle(ble, G.StartFlushConfig, 0) == 80 && fireplace.IgniteVolume.Value == 80, "start height not set");
            Do("back");
            // The widthSteps: 2 passed below makes a duo step base, so the width is picked as a
            // step.
            Do($"tap {Number(WaitFor("Start height 80"), "Start width")}");     // a duo step base: the width is a step
            Do($"touch {Number(WaitFor("== SettingsPickerIgnite =="), "Canvas: 329")} 225 255");
            // The bottom right step is written as the byte 0xFD and read back as step 2.
            Until(() => SafetyBle(ble, G.StartFlushConfig, 1) == 0xFD && fireplace.IgniteWidth.Value == 2, "start width not set to step 2 or not read back");
        }, widthSteps: 2, valveTables: Enumerable.Range(1, 18).Select(i => (byte)i).ToArray());

        [Fact]
        public void DisplaySettingsAreShownAndTheLanguageTakesEffectAtTheNextStart() => SafetyOpenBle("Hall", (ble, page) =>
        {
            try
            {
                page = Do($"tap {Number(page, "Display")}");
                Do($"tap {Number(WaitFor("Consumption kWh"), "Consumption")}");
                Do($"tap {Number(WaitFor("Button: m³"), "m³")}");
                Do("back");
                Do($"tap {Number(WaitFor("Consumption m3"), "Temperature")}");
                Do($"tap {Number(WaitFor("Button: °F"), "°F")}");
                Do("back");
                Do($"tap {Number(WaitFor("Temperature Fahrenheit"), "Language")}");
                // Picking a language raises an alert; "✓" confirms it, after which the app quits.
                Assert.Contains("ALERT", Do($"tap {Number(WaitFor("Nederlands"), "Nederlands")}"));
                Do("✓");
                Until(() => screen.Quitting, "the app did not close");
                Assert.Equal("nl", GfpStorage.Settings.Language);

                screen.Dispose();       // the phone ends the closed app; its next start reads the saved language
                screen = new NorvaTro.Stubs.Forms.ConsoleScreen(output);
                // Going back at most five times returns to Control, which Leave expects to start
                // from.
                for (int i = 0; i < 5 && !Do("show").Contains("== Control =="); i++)
                    Do("back");     // (the test host keeps the closed app: it leaves from its first page)
                Leave();
                // Clearing the culture means the check after the restart sees only what the new
                // start set.
                Translations.Culture = null;
                StartApp();
                WaitFor("== Control ==");
                Assert.Equal("nl", Translations.Culture.Name);
            }
            finally
            {
                // Display and language settings are reset even on failure, so later tests start in
                // English with Celsius and energy units.
                GfpStorage.Settings.Temperature = Temperature.Celsius;
                GfpStorage.Settings.Power = Power.Energy;
                GfpStorage.Settings.Language = "en";
            }
        });
    }
}
