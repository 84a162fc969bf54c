/*
 * Edits the interaction timeout as a whole number with a gapped rotary, an image and a label that
 * shows the raw value. Start attaches to the timeout property and syncs the display only when
 * Application.Gfp exists, and it logs an error otherwise. Dragging writes the rounded dial value
 * straight to the property, and each Value change moves the dial and rewrites the label.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    internal class SettingsRotaryTimeout : SKModel
    {
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Wachttijd_Auto_Uit.svg", imageAlpha: 0)
        {
            State = ControlState.Disabled
        };

        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big)
        {
            HasGap = true,
            State = ControlState.Normal
        };

        private readonly SKLabel text = new SKLabel(Alignment.BigText);

        internal SettingsRotaryTimeout()
        {
            rotary.HasGap = true;
            // Doubles the label's text size offset, as in the other settings rotaries.
            text.TextSizeOffset *= 2;

            AddControls( rotary, image, text);
        }

        public override void Start()
        {
            base.Start();

            if (Application.Gfp != null)
            {
                Application.Gfp.Fireplace.InteractionTimeout.PropertyChanged += OnPropertyChanged;
                // The first sync runs only when Gfp exists, so without it the dial keeps its
                // initial state.
                OnPropertyChanged(nameof(Controllers.GfpProperty<int>.Value));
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
                // Detaching is guarded by the same null check as attaching.
                Application.Gfp.Fireplace.InteractionTimeout.PropertyChanged -= OnPropertyChanged ;
            }
            else
            {
                Logging.Log(this, nameof(Application.Gfp), LogLevel.Error);
            }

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
                // The dial value is rounded to an integer. Halves round to even, so 4.5 becomes 4
                // and 5.5 becomes 6.
                Application.Gfp.Fireplace.InteractionTimeout.Value = (int)Math.Round(value);
            }

            return true;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName != nameof(Controllers.GfpProperty<int>.Value))
            {
                return;
            }

            var min = Application.Gfp.Fireplace.InteractionTimeout.Min;
            var max = Application.Gfp.Fireplace.InteractionTimeout.Max;
            // A missing timeout is drawn and labelled as 0.
            var value = Application.Gfp.Fireplace.InteractionTimeout.Value ?? default;

            rotary.CalculateAngle(min, max, value);
            // The label shows the integer with no unit or formatting.
            text.Text = $"{value}";
            InvokeInvalidateSurface();
        }
    }
}
