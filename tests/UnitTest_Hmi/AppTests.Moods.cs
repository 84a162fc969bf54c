using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using NorvaTro.Stubs;
using Xunit;
using G = NorvaTro.Gfp.Controllers.Honeywell.GattTable;
using GfpApp = NorvaTro.Gfp.Application;

namespace UnitTest_Hmi
{
    /// <summary>Fire patterns and mood lighting, from Control, against a Bluetooth fireplace.</summary>
    public partial class AppTests
    {
        [Fact]
        public void MoodsChooseAPatternAndSetTheIntensityOnTheFireplace()
        {
            // An electric fireplace with a top light; its controller (software 0019) takes the pattern in its control record.
            var ble = new BleFireplace("Lounge", NorvaTro.Gfp.Services.FireplaceType.Electric);
            ble.Values[G.Identification][6] = 0x19;
            ble.Values[G.EffectControl][3] = (byte)DetectedEffects.BelevingSpotBasic;
            try
            {
                var canvas = Number(BleControl(ble), "Canvas");
                Do($"touch {canvas} 45 600");       // switched on, the big icon opens the fire patterns
                Until(() => GfpApp.Gfp.Fireplace.FlameState.Value == FlameState.On, "not switched on");
                Do($"touch {canvas} 180 280");

                var patterns = Number(WaitFor("== FirePattern =="), "Canvas");
                Do($"touch {patterns} 318 325");    // the circle right of the lowest one: pattern 2
                Until(() => ble.Values[G.FireplaceControl][7] == 2, "pattern not received");
                WaitFor(Translations.PatternsEco);
                Do($"touch {patterns} 180 280");    // the settings button in the middle

                var page = WaitFor(Translations.TopLighting);
                Do($"slide {int.Parse(Number(page, Translations.MoodIntensity)) + 1} 70");
                Until(() => ble.Values[G.EffectControl][9] == 70, "intensity not received");
                Do($"tap {Number(page, Translations.MoodIntensity)}");
                var dial = Number(WaitFor("== MoodSettingIntensityPage =="), "Canvas");
                foreach (var action in new[] { "pressed", "moved", "released" })
                    Do($"touch {dial} 36 280 {action}");    // low on the dial's left
                Until(() => ble.Values[G.EffectControl][9] == 15, "intensity not turned");
                WaitFor(Translations.CalmFire);
            }
            finally
            {
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
            }
        }
    }
}
