using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// The dial: a ring, or with a gap at the bottom an arc from Min to Max lit up to the value.
    /// Touching the arc puts the value at the touched angle (snapped to Step) in BindingContext.
    /// </summary>
    internal class SKStatusRotary : SKControl
    {
        readonly bool shadow;

        /// <summary>
        /// Angle of the value, in degrees, as Shared.ToAngle gives it.
        /// </summary>
        double angle;

        (double, double) range;

        /// <param name="alignment">The page position of the dial.</param>
        /// <param name="shadow">Whether the dial casts a faint shadow.</param>
        internal SKStatusRotary(Alignment alignment, bool shadow = true) : base(alignment)
        {
            this.shadow = shadow;
        }

        /// <summary>
        /// Whether the dial is an arc from Min to Max, open at the bottom, instead of a whole ring.
        /// </summary>
        internal bool HasGap { get; set; }

        /// <summary>
        /// Whether the dial is meant to be dragged.
        /// </summary>
        internal bool Movable { get; set; }

        /// <summary>
        /// Step the touched value snaps to; 0 does not snap.
        /// </summary>
        internal double Step { get; set; }

        /// <summary>
        /// Set the range and the value the arc is lit up to.
        /// </summary>
        internal void CalculateAngle(double min, double max, double value)
        {
            range = (min, max);
            angle = range.ToAngle(Math.Max(min, Math.Min(max, value)));
        }

        /// <summary>
        /// A touch on the ring hits the dial; on an arc it also sets the value of that angle.
        /// </summary>
        internal override bool Click(SKPoint location)
        {
            var margin = 0.25f * SKBounds.Height;

            if (!location.InCircle(SKRect.Inflate(SKBounds, margin, margin)) || location.InCircle(SKRect.Inflate(SKBounds, -margin, -margin)))
            {
                return false;
            }

            if (HasGap && 0 < range.Sum())
            {
                var degrees = Math.Atan2(location.Y - SKBounds.MidY, location.X - SKBounds.MidX) * 180 / Math.PI;
                BindingContext = Math.Max(range.Item1, Math.Min(range.Item2, range.FromAngle(degrees, Step)));
            }

            return true;
        }

        internal override void Paint(SKCanvas canvas)
        {
            base.Paint(canvas);

            var color = BackgroundColor.ToSKColor();

            if (shadow)
            {
                canvas.PaintCircle(SKBounds, SKColors.Black, fill: true, alpha: ControlState.Disabled.ToAlpha());
            }

            if (!HasGap)
            {
                canvas.PaintCircle(SKBounds, color, alpha: State.ToAlpha());
                return;
            }

            var start = (0d, 1d).ToAngle(0);

            canvas.PaintCircle(SKBounds, color.WithAlpha(ControlState.Disabled.ToAlpha()), start, Shared.Degrees - 2 * Shared.AngleGap);

            if (0 < range.Sum())
            {
                canvas.PaintCircle(SKBounds, color.WithAlpha(State.ToAlpha()), start, angle - start);
            }
        }
    }
}
