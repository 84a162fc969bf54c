/*
 * Edits the room temperature offset with a gapped rotary, a thermometer image and a label. The
 * dial uses Shared.ToFahrenheit values, and dragged values go back through Shared.ToCelsius,
 * rounded to the property's Presizion. Start attaches the handler and syncs once. Unlike the
 * similar settings views, it does not check Application.Gfp.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    internal class SettingsRotaryTemperature : SKModel
    {
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Thermometer.svg", imageAlpha: 0)
        {
            State = ControlState.Disabled
        };

        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big)
        {
            HasGap = true,
            State = ControlState.Normal
        };

        private readonly SKLabel text = new SKLabel(Alignment.BigText);

        internal SettingsRotaryTemperature()
        {
            rotary.HasGap = true;
            text.TextSizeOffset *= 2;

            AddControls(rotary, image, text);
        }

        public override void Start()
        {
            base.Start();

            Application.Gfp.Room.TemperatureOffset.PropertyChanged += OnPropertyChanged;
            // Syncs the dial and label at start without waiting for a change.
            OnPropertyChanged(nameof(Controllers.GfpProperty<double?>.Value));
        }

        public override void Stop()
        {
            Application.Gfp.Room.TemperatureOffset.PropertyChanged -= OnPropertyChanged;
            base.Stop();
        }

        protected override bool Click(SKControl control, SKPoint location, SKTouchAction action)
        {
            if (!base.Click(control, location, action) || action != SKTouchAction.Moved)
            {
                return false;
            }

            if (control.BindingContext is double value)
            {
                value = Shared.ToCelsius(value) ?? default;
                // Rounded to Presizion before the write through Controllers.Gfp.Instance. A null
                // conversion writes 0.
                Controllers.Gfp.Instance.Room.TemperatureOffset.Value = Math.Round(value, Controllers.Gfp.Instance.Room.TemperatureOffset.Presizion);
            }

            return true;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName != nameof(Controllers.GfpProperty<double?>.Value))
            {
                return;
            }

            var min = Shared.ToFahrenheit(Application.Gfp.Room.TemperatureOffset.Min) ?? default;
            var max = Shared.ToFahrenheit(Application.Gfp.Room.TemperatureOffset.Max) ?? default;
            // Kept nullable so the label can apply its own null fallback after the subtraction.
            var value = Shared.ToFahrenheit(Application.Gfp.Room.TemperatureOffset.Value);

            rotary.CalculateAngle(min, max, value ?? default);
            // When Shared.IsCelsius is false, 32 is subtracted, so the label shows a difference. A
            // converted value of 35.6 shows 3.6. The label always shows one decimal, and a null
            // value shows 0.
            text.Text = Shared.ParseString((value - (Shared.IsCelsius ? 0 : 32)) ?? default, 1);
            InvokeInvalidateSurface();
        }
    }
}
