/*
 * Edits the mood intensity with a gapped status rotary and an image whose transparency follows the
 * value. Start attaches to the intensity property and syncs the display once. Dragging sends a
 * rounded intensity to the middleware, and each Value change moves the dial and recomputes the
 * image alpha.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    internal class SettingsRotaryIntensity : SKModel
    {
        /// <summary>
        /// The image is only a display and starts fully transparent. Its alpha is set from the
        /// value in OnPropertyChanged.
        /// </summary>
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Aan-uit_gloeibed.svg", imageAlpha: 0)
        {
            State = ControlState.Disabled
        };

        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big)
        {
            HasGap = true,
            State = ControlState.Normal
        };

        internal SettingsRotaryIntensity()
        {
            AddControls( rotary, image);
        }

        public override void Start()
        {
            base.Start();

            // The handler is called once by name, so the dial shows the current value at start.
            Application.Gfp.Effect.MoodIntensity.PropertyChanged += OnPropertyChanged;
            OnPropertyChanged(nameof(Controllers.GfpProperty<int>.Value));
        }

        public override void Stop()
        {
            // The handler is detached before base.Stop, the reverse of Start.
            Application.Gfp.Effect.MoodIntensity.PropertyChanged -= OnPropertyChanged;
            base.Stop();
        }

        protected override bool Click(SKControl control, SKPoint location, SKTouchAction action)
        {
            if (!base.Click(control, location, action) || action != SKTouchAction.Moved)
            {
                return false;
            }

            if (control.BindingContext is double intensity)
            {
                // The value goes to the middleware and is not written to the property; the dial
                // follows when the property changes. Math.Round rounds halves to even, so 2.5
                // gives 2 and 3.6 gives 4.
                Middleware.Interfaces.Effect.MoodIntensity((int)Math.Round(intensity));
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

            var min = Application.Gfp.Effect.MoodIntensity.Min;
            var max = Application.Gfp.Effect.MoodIntensity.Max;
            // A missing value is drawn as 0.
            var value = Application.Gfp.Effect.MoodIntensity.Value ?? default;

            rotary.CalculateAngle(min, max, value);
            image.CalculateAlpha(min, max, value);
            InvokeInvalidateSurface();
        }
    }
}
