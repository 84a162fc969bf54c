/*
 * Draws a settings page with one dial for the no-heat thermostat days setting and lets touch
 * change that setting. Each paint draws the background, the dial, an info image and a number label
 * from the setting's current Min, Max and Value. While the dial is focused, touch writes the
 * rounded double from the dial's BindingContext back to Value and repaints. Press focuses the
 * dial, and release, cancel or exit restores its previous state.
 */
using SkiaSharp.Views.Forms;
using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryNoHeat : ContentPage
    {
        #region Controls
        /// <summary>
        /// This image is only drawn; the touch handler never hit-tests it.
        /// </summary>
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg", 0, false) { State = ControlState.Disabled};
        /// <summary>
        /// The dial starts Normal because a press only focuses it from that state.
        /// </summary>
        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false) { HasGap = true, State = ControlState.Normal };
        private readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };
        #endregion

        #region Constructor
        public SettingsRotaryNoHeat()
        {
            InitializeComponent();
        }
        #endregion

        #region Events

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var surface = e.Surface;
            var canvas = surface.Canvas;

            new SKBackground().Paint(canvas);

            var min = Application.Gfp.FenveDex.ThermostatDaysNoHeat.Min;
            var max = Application.Gfp.FenveDex.ThermostatDaysNoHeat.Max;
            // A null Value becomes 0, so the dial and label then show 0.
            var status = Application.Gfp.FenveDex.ThermostatDaysNoHeat.Value.GetValueOrDefault();
            // The angle is worked out before Paint so the dial matches the value read on this
            // pass.
            rotary.CalculateAngle(min, max, status);
            rotary.Paint(canvas);

            image.Paint(canvas);

            text.Text = $"{status}";
            text.Paint(canvas);
        }

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled pass even off the dial, so focus is dropped wherever the
            // finger lifts. Exited gets through only when the point is on the dial.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                var surface = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    // Press
                    case SKTouchAction.Entered:
                    case SKTouchAction.Pressed:
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            surface.InvalidateSurface();
                        }
                        break;
                    // Move
                    case SKTouchAction.Moved:
                        if (rotary.State == ControlState.Focused)
                        {
                            var bindingContext = rotary.BindingContext;
                            if (bindingContext is double angle)
                            {
                                // Math.Round rounds halves to even by default, so 2.5 stores 2 and
                                // 3.5 stores 4.
                                Application.Gfp.FenveDex.ThermostatDaysNoHeat.Value = (int)Math.Round(angle);
                                surface.InvalidateSurface();
                            }
                        }
                        break;
                    // Release
                    case SKTouchAction.Released:
                    case SKTouchAction.Cancelled:
                    case SKTouchAction.Exited:
                        if (rotary.State == ControlState.Focused)
                        {
                            // Restore previous color state
                            rotary.UpdateColors(false, rotary.PreviousState);
                            surface.InvalidateSurface();
                        }
                        break;
                }
            }

            // Every touch is marked handled, including touches off the dial.
            e.Handled = true;
        }
        #endregion
    }
}
