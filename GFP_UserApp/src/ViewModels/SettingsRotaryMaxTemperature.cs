/*
 * Edits the maximum room temperature with a gapped rotary, a thermometer image and a large label.
 * Shown values pass through Shared.ToFahrenheit, and dragged values pass back through
 * Shared.ToCelsius before being written. Start and Stop attach and detach the property handler
 * only when Application.Gfp exists, and they log an error otherwise.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    internal class SettingsRotaryMaxTemperature : SKModel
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

        internal SettingsRotaryMaxTemperature()
        {
            rotary.HasGap = true;
            // Doubles the label's text size offset.
            text.TextSizeOffset *= 2;

            AddControls(rotary, image, text);
        }

        public override void Start()
        {
            base.Start();

            if (Application.Gfp != null)
            {
                Application.Gfp.Room.MaxRoomTemperature.PropertyChanged += OnPropertyChanged;
                // Calls the handler once, so the dial and label show the current value before any
                // change event.
                OnPropertyChanged(nameof(Controllers.GfpProperty<double?>.Value));
            }
            else
            {
                Logging.Log(this, nameof(Application.Gfp), LogLevel.Error);
            }
        }

        public override void Stop()
        {
            if (Application.Gfp != null)
            {
                Application.Gfp.Room.MaxRoomTemperature.PropertyChanged -= OnPropertyChanged;
            }
            else
            {
                Logging.Log(this, nameof(Application.Gfp), LogLevel.Error);
            }

            base.Stop();
        }

        protected override bool Click(SKControl control, SKPoint location, SKTouchAction action)
        {
            // Only drag (Moved) events write a value, and only after the base class accepts the
            // touch.
            if (!base.Click(control, location, action) || action != SKTouchAction.Moved)
            {
                return false;
            }

            if (control.BindingContext is double value)
            {
                value = Shared.ToCelsius(value) ?? default;
                // Written through Controllers.Gfp.Instance and rounded to the property's
                // Presizion, so with one decimal a dial value of 21.46 is stored as 21.5. A null
                // conversion stores 0.
                Controllers.Gfp.Instance.Room.MaxRoomTemperature.Value = Math.Round(value, Controllers.Gfp.Instance.Room.MaxRoomTemperature.Presizion);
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

            // Any bound or value that converts to null is drawn as 0.
            var min = Shared.ToFahrenheit(Application.Gfp.Room.MaxRoomTemperature.Min) ?? default;
            var max = Shared.ToFahrenheit(Application.Gfp.Room.MaxRoomTemperature.Max) ?? default;
            var value = Shared.ToFahrenheit(Application.Gfp.Room.MaxRoomTemperature.Value) ?? default;
            var precision = Application.Gfp.Room.MaxRoomTemperature.Presizion;

            rotary.CalculateAngle(min, max, value);
            // The label uses the property's Presizion for its decimals.
            text.Text = Shared.ParseString(value, precision);
            InvokeInvalidateSurface();
        }
    }
}
