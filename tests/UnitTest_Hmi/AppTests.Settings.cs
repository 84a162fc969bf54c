/*
 * Writes fireplace and effect settings through the Settings pages and checks that they reach the
 * WiFi or Bluetooth fireplace and are read back. SettingsRow opens the menu and Settings from
 * Control. SettingsTap taps a row on a list page and waits for the page it names, and SettingsType
 * types into that page's entry and goes back, so one captured list text serves several rows. The
 * tests that check reading back leave and start the app again, so what is shown comes from the
 * fireplace rather than from what the app last wrote. Each finally block restores the values it
 * changed and the stored code.
 */
using System.Collections.Generic;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using NorvaTro.Stubs;
using GattTable = NorvaTro.Gfp.Controllers.Honeywell.GattTable;
using Xunit;
using static NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCCONFIGITEMID;
using GfpApp = NorvaTro.Gfp.Application;

namespace UnitTest_Hmi
{
    public partial class AppTests
    {
        /// <summary>From a connected Control: the menu, Settings, then the row named, waiting for the page it opens.</summary>
        string SettingsRow(string row, string opens)
        {
            // Needs Control to be showing, since it starts from the menu.
            Do($"tap {Number(Do("menu"), Translations.MenuSettings)}");
            // Returns the opened page's text for the next tap or type.
            return SettingsTap(WaitFor("== Settings =="), row, opens);
        }

        string SettingsTap(string page, string row, string opens)
        {
            Do($"tap {Number(page, row)}");
            // The page's heading is "== name ==", so waiting for it proves the row opened the
            // expected page.
            return WaitFor($"== {opens} ==");
        }

        /// <summary>Types into the page's entry as a dealer would and goes back to the list.</summary>
        void SettingsType(string list, string row, string opens, string text)
        {
            // Types into the opened page, then returns to the list, whose captured text stays
            // usable for the next row.
            Do($"type {Number(SettingsTap(list, row, opens), "Entry")} {text}");
            Do("back");
        }

        [Fact]
        public void FireplaceSettingsReachTheWiFiFireplaceAndReadBack()
        {
            GfpStorage.Settings.Code = GfpApp.DealerCode;   // the family code and serial number ask a dealer
            try
            {
                Control();
                var list = SettingsRow(Translations.Fireplace, "SettingsFireplace");
                var page = SettingsTap(list, Translations.NominalPower, "SettingsRotaryNominalPower");
                foreach (var action in new[] { "pressed", "moved", "released" })
                    Do($"touch {Number(page, "Canvas")} 180 100 {action}");   // the top of the arc: the middle of 1..18 kW
                // Nominal power is written in tenths of a kilowatt: the middle of 1..18 kW is 9.5,
                // written as 95.
                Until(() => Wifi.NominalPower == 95, "nominal power not written");
                // A press that ends away from the dial ends there: a later slide over it changes nothing.
                foreach (var (x, y, action) in new[] { (180, 100, "pressed"), (5, 5, "released"), (324, 243, "moved") })
                    Do($"touch {Number(page, "Canvas")} {x} {y} {action}");
                // The gesture above ends at (5, 5), away from the dial, so the later move to the
                // arc's right must not change the 95.
                Do("back");
                SettingsType(list, Translations.FamilyCode, "SettingsTextFamilyCode", "AB1");
                SettingsType(list, Translations.SerialNumber, "SettingsTextSerialNumber", "777");
                // The dealer's entries reach the fireplace as a text item and a number item.
                Until(() => Wifi.Texts.GetValueOrDefault(ITCCFG_FPFAMCODE) == "AB1" && Wifi.Numbers.GetValueOrDefault(ITCCFG_FPSRNR) == 777, "family code or serial number not written");
                foreach (var row in new[] { (Translations.Logburner, "SettingsToggleLogburner"), (Translations.Step, "SettingsToggleStep") })
                {
                    // Each toggle's page offers an on button; tapping it and going back returns to
                    // the Fireplace list.
                    Do($"tap {Number(SettingsTap(list, row.Item1, row.Item2), $"Button: {Translations.ToggleOn}")}");
                    Do("back");
                }
                // Both toggles must set their flags, so both bits of 0x09 must be set in the
                // control type.
                Until(() => (Wifi.Numbers.GetValueOrDefault(ITCCFG_FPCNTTYPE) & 0x09) == 0x09, "logburner or steps not written");

                Leave();    // the next start reads them back from the fireplace
                Control();
                var fireplace = GfpApp.Gfp.Fireplace;
                // The 95 written reads back as 9.5 kW, and both toggles read back as on.
                Until(() => fireplace.NominalPower.Value == 9.5 && fireplace.Logburner.Value == true && fireplace.StepsConnected.Value == true, "not read back");
                list = SettingsRow(Translations.Fireplace, "SettingsFireplace");
                // The entry pages show the values read back from the fireplace after the restart.
                Assert.Contains("Entry: AB1", SettingsTap(list, Translations.FamilyCode, "SettingsTextFamilyCode"));
                Do("back");
                Assert.Contains("Entry: 777", SettingsTap(list, Translations.SerialNumber, "SettingsTextSerialNumber"));
            }
            finally
            {
                GfpStorage.Settings.Code = string.Empty;
                Wifi.NominalPower = 60;     // as the next tests expect it
                // Removing the keys leaves the fireplace as it was before the test wrote them.
                Wifi.Texts.Remove(ITCCFG_FPFAMCODE);
                Wifi.Numbers.Remove(ITCCFG_FPSRNR);
                Wifi.Numbers.Remove(ITCCFG_FPCNTTYPE);
            }
        }

        [Fact]
        public void ATextPastItsLengthEndsAtItsEdge()
        {
            GfpStorage.Settings.Code = GfpApp.DealerCode;
            try
            {
                Control();
                var list = SettingsRow(Translations.Fireplace, "SettingsFireplace");
                SettingsType(list, Translations.ArticleNo, "SettingsTextProductId", "3022020299");   // 8 characters at most
                // The ten digits typed are cut to their first eight, 30220202, before they reach
                // the fireplace.
                Until(() => Wifi.Texts.GetValueOrDefault(ITCCFG_FPARTICLENBR) == "30220202", "article number not cut to its length");
                // The page shows the cut text, not the text that was typed.
                Assert.Contains("Entry: 30220202", SettingsTap(list, Translations.ArticleNo, "SettingsTextProductId"));
            }
            finally
            {
                GfpStorage.Settings.Code = string.Empty;
                Wifi.Texts.Remove(ITCCFG_FPARTICLENBR);
            }
        }

        [Fact]
        public void ModelAndProductIdNumberReachTheBluetoothFireplace()
        {
            var ble = new BleFireplace("Sunroom");
            GfpStorage.Settings.Code = GfpApp.DealerCode;
            try
            {
                BleControl(ble);
                var list = SettingsRow(Translations.Fireplace, "SettingsFireplace");
                SettingsType(list, Translations.Model, "SettingsTextModel", "M200");
                SettingsType(list, Translations.ProductIdNr, "SettingsTextProductIdNumber", "PN7");
                // Decodes a device-info characteristic's bytes as UTF-8.
                string Text(System.Guid characteristic) => System.Text.Encoding.UTF8.GetString(ble.Values[characteristic]);
                // Each text must be followed by a zero byte, so a longer leftover value cannot
                // pass the check.
                Until(() => Text(GattTable.DeviceInfo1).StartsWith("M200\0") && Text(GattTable.DeviceInfo2).StartsWith("PN7\0"), "model or product id number not written");
                Assert.Contains("Entry: PN7", SettingsTap(list, Translations.ProductIdNr, "SettingsTextProductIdNumber"));
            }
            finally
            {
                GfpStorage.Settings.Code = string.Empty;
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
            }
        }

        [Fact]
        public void EffectSettingsReachTheBluetoothFireplaceAndReadBack()
        {
            var ble = new BleFireplace("Conservatory");
            try
            {
                BleControl(ble);
                // The effects must be read first, since the intensity check below compares against
                // the value the app holds.
                Until(() => GfpApp.Gfp.Effect.MoodIntensity.HasValue, "effects not read");
                var list = SettingsRow(Translations.Effects, "SettingsEffect");
                Do($"tap {Number(SettingsTap(list, Translations.EffectsAutomaticOn, "SettingsToggleIntensity"), $"Button: {Translations.ToggleOn}")}");
                Do("back");
                var page = SettingsTap(list, Translations.EffectsIntensity, "SettingsRotaryIntensity");
                foreach (var action in new[] { "pressed", "moved", "released" })
                    Do($"touch {Number(page, "Canvas")} 324 243 {action}");    // the arc's right: above the fireplace's 50
                var effect = GfpApp.Gfp.Effect;
                // Byte 11 of the effect control record is the automatic start and byte 9 the
                // intensity. The intensity must be above the fireplace's 50 and match what the app
                // shows.
                Until(() => ble.Values[GattTable.EffectControl][11] == 1 && effect.MoodIntensity.Value > 50 && ble.Values[GattTable.EffectControl][9] == effect.MoodIntensity.Value, "auto start or intensity not written");
                // Kept so the restart can be checked against this exact value.
                var intensity = effect.MoodIntensity.Value;
                Do("back");     // rows this fireplace doesn't have: no crash, nothing to enable or write
                Do($"tap {Number(SettingsTap(list, Translations.BottomLighting, "SettingsToggleStrip1"), $"Button: {Translations.ActionSheetTrue}")}");
                // Tapping the button leaves the page in place: the next heading shown is still
                // SettingsToggleStrip1.
                Assert.Contains("== SettingsToggleStrip1 ==", WaitFor(" =="));
                // The strip stays unavailable, so the button must not have enabled it.
                Assert.False(NorvaTro.Gfp.Middleware.Interfaces.Fire.IsStrip1Used.Available);
                Do("back");
                // Heating is absent here too, so its high power button shows disabled.
                Assert.Contains($"{Translations.HighPower} (disabled)", SettingsTap(list, Translations.RcHeat, "SettingsToggleRcHeat"));

                Leave();    // the next start reads them back from the fireplace
                // StartApp instead of Control, so the connection opens as a fresh start would and
                // the wait below covers it.
                StartApp();
                WaitFor("== Control ==");
                // Gfp is read with ?. because it may not exist yet while the app restarts.
                Until(() => GfpApp.Gfp?.IsConnected == true && GfpApp.Gfp.Effect.MoodIntensity.Value == intensity && GfpApp.Gfp.Effect.AutoStart.Value == true, "not read back");
            }
            finally
            {
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
            }
        }
    }
}
