using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Languages;
using NorvaTro.Stubs;
using Xunit;
using G = NorvaTro.Gfp.Controllers.Honeywell.GattTable;
using GfpApp = NorvaTro.Gfp.Application;

namespace UnitTest_Hmi
{
    /// <summary>Flame steps, fire patterns and mood lighting, from Control, against a Bluetooth fireplace.</summary>
    public partial class AppTests
    {
        [Fact]
        public void StepsAndMoodsChooseAStepAPatternAndTheIntensityOnTheFireplace()
        {
            // An electric fireplace with a duo step base and a top light; its controller (software 0019) takes the pattern in its control record.
            var ble = new BleFireplace("Lounge", NorvaTro.Gfp.Services.FireplaceType.Electric);
            ble.SetWidthSteps(2);
            ble.SetSoftware(0x19);
            ble.SetDetectedEffects((ushort)DetectedEffects.BelevingSpotBasic);
            try
            {
                var canvas = Number(BleControl(ble), "Canvas");
                Do($"touch {canvas} 45 600");       // switched on, the big icon opens the fire patterns
                UntilShown(() => GfpApp.Gfp.Fireplace.FlameState.Value == FlameState.On && GfpApp.Gfp.Fireplace.FireplaceMode.Value == FireplaceMode.Manual && Middleware.Interfaces.Fire.StepType == StepType.Duo, "not switched on");
                Do($"touch {canvas} 180 135");      // the step icon over the dial
                var steps = Number(WaitFor("== Steps =="), "Canvas: 329");
                Do($"touch {steps} 165 55");        // the middle step, on top of the arc
                Until(() => ble.Values[G.FireplaceControl][4] == 2 && Middleware.Interfaces.Fire.StepValue.Value == 1, "step 1 not received or not read back");
                Do($"touch {steps} 225 255");       // the last step, bottom right
                Until(() => ble.Values[G.FireplaceControl][4] == 253 && Middleware.Interfaces.Fire.StepValue.Value == 2, "step 2 not received or not read back");
                Do("back");
                WaitFor("== Control ==");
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

        [Fact]
        public void MyMoodsEditorKeepsTheChosenBottomTransition()
        {
            // An OEM fireplace with both light strips: the big icon opens the moods.
            var ble = new BleFireplace("Porch", NorvaTro.Gfp.Services.FireplaceType.OEM);
            ble.SetDetectedEffects((ushort)(DetectedEffects.BelevingStrip1 | DetectedEffects.BelevingStrip2));
            try
            {
                var canvas = Number(BleControl(ble), "Canvas");
                Until(() => GfpApp.Gfp.Effect.LightPatternAdjustable, "light strips not read");
                Do($"touch {canvas} 180 280");
                var page = Do($"tap {Number(WaitFor("== Mood =="), Translations.MyMood)}");
                Do($"tap {Number(page, $"Button: {Translations.MyMood}")}");
                Do($"tap {Number(page, $"Button: {Translations.MoodEdit}")}");
                var edit = WaitFor("== MoodEdit ==");
                Do($"tap {Number(Do($"tap {Number(edit, "Image (tap)")}"), "iconRotateRight")}");     // the bottom lighting's carousel
                Do("back");
                Assert.Contains("iconRotateRight.png (selected)", Do($"tap {Number(WaitFor("== MoodEdit =="), "Image (tap)")}"));
            }
            finally
            {
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
            }
        }
    }
}
