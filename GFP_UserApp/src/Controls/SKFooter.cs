using SkiaSharp;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Control to manipulate the footer on a picture.
    /// </summary>
    internal class SKFooter : SKHeader
    {
        /// <summary>
        /// Child bounds are computed once, on the first paint, and are not recalculated if the
        /// footer's size changes.
        /// </summary>
        bool hasBounds = false;

        /// <summary>
        /// Collections of all controls that can be (un)selected.
        /// </summary>
        internal ICollection<SKLabel> LabelControls { get; } = new Collection<SKLabel>();

        /// <summary>
        /// Label that displays the error information for a block in manual mode.
        /// </summary>
        internal SKLabel LabelDescription { get; } = new SKLabel(Alignment.Unknown);

        /// <summary>
        /// Collections of all controls that can be (un)selected.
        /// </summary>
        internal ICollection<SKImageButton> ModeControls { get; } = new Collection<SKImageButton>();

        /// <summary>
        /// Button that changes the fireplace mode to emulation mode.
        /// </summary>
        internal SKImageButton ModeEmulate { get; } = new SKImageButton(default, "Aan-uit_gloeibed.svg", true);

        /// <summary>
        /// Button that changes the fireplace mode to manual mode.
        /// </summary>
        internal SKImageButton ModeManual { get; } = new SKImageButton(default, "Standaard_vuur.svg", true);

        /// <summary>
        /// Button that changes the fireplace mode to turned off mode.
        /// </summary>
        internal SKImageButton ModeOff { get; } = new SKImageButton(default, "Aan-uit_vuur.svg", true);

        /// <summary>
        /// Button that changes the fireplace mode to thermostat mode.
        /// </summary>
        internal SKImageButton ModeThermostat { get; } = new SKImageButton(default, "Thermostaat.svg", true);

        /// <summary>
        /// Constructor, to define the essential properties of the control.
        /// </summary>
        internal SKFooter() : base(Alignment.Footer)
        {
            
        }

        /// <summary>
        /// Paint the control.
        /// </summary>
        /// <param name="canvas">The canvas to paint the control on.</param>
        internal override void Paint(SKCanvas canvas)
        {
            base.Paint(canvas);

            if (!hasBounds)
            {
                // Error label to explain the description of a fireplace block: in manual mode.

                LabelDescription.SKBounds = SKRect.Create(
                    0.5f * SKBounds.Width,
                    0.5f * SKBounds.Height + SKBounds.Top,
                    0,
                    0
                );

                // Buttons: to switch between fireplace modes.

                ModeEmulate.SKBounds = SKRect.Create(
                    0.3f * SKBounds.Width,
                    0.2f * SKBounds.Height + SKBounds.Top,
                    0.15f * SKBounds.Width,
                    0.6f * SKBounds.Height
                );

                // There are five evenly spaced slots, 0.15 wide with 0.1 gaps: Off, Emulate,
                // Manual, Thermostat. The X positions omit SKBounds.Left, which matches the footer
                // alignment starting at x = 0.
                ModeManual.SKBounds = SKRect.Create(
                    0.55f * SKBounds.Width,
                    0.2f * SKBounds.Height + SKBounds.Top,
                    0.15f * SKBounds.Width,
                    0.6f * SKBounds.Height
                );

                ModeOff.SKBounds = SKRect.Create(
                    0.05f * SKBounds.Width,
                    0.2f * SKBounds.Height + SKBounds.Top,
                    0.15f * SKBounds.Width,
                    0.6f * SKBounds.Height
                );

                ModeThermostat.SKBounds = SKRect.Create(
                    0.8f * SKBounds.Width,
                    0.2f * SKBounds.Height + SKBounds.Top,
                    0.15f * SKBounds.Width,
                    0.6f * SKBounds.Height
                );

                hasBounds = true;
            }

            // Child controls are invalidated after the footer itself is painted, so they redraw
            // over the bar.
            foreach (var c in LabelControls)
            {
                c.InvalidateSurface();
            }

            foreach (var c in ModeControls)
            {
                c.InvalidateSurface();
            }
        }
    }
}
