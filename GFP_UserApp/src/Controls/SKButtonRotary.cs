using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// A round button: a ring with an optional text in it, turned about the big circle's centre by
    /// a gap angle; a click inside the ring hits it.
    /// </summary>
    internal class SKButtonRotary : SKButton
    {
        readonly double gap;

        string text;

        /// <param name="alignment">The page position of the ring.</param>
        /// <param name="gap">Angle, in degrees, to turn the ring about the big circle's centre.</param>
        internal SKButtonRotary(Alignment alignment, double gap = 0) : base(alignment, false)
        {
            this.gap = gap;
        }

        /// <summary>
        /// The opacity of the ring and its text.
        /// </summary>
        internal byte Alpha { get; set; } = byte.MaxValue;

        internal double TextSizeOffset { get; set; } = 24;

        /// <summary>
        /// Set the text shown in the ring.
        /// </summary>
        internal void Text(string text) => this.text = text;

        internal override bool Click(SKPoint location) => location.InCircle(SKBounds);

        internal override void Paint(SKCanvas canvas)
        {
            base.Paint(canvas);

            var color = BackgroundColor.ToSKColor();
            var pivot = canvas.Align(Alignment.Big);

            SKBounds = canvas.PaintCircle(SKBounds, color, gap, new SKPoint(pivot.MidX, pivot.MidY), false, Alpha);

            if (!string.IsNullOrEmpty(text))
            {
                canvas.PaintText(SKRect.Create(SKBounds.MidX, SKBounds.MidY, 0, 0), color.WithAlpha(Alpha), text, TextSizeOffset);
            }
        }
    }
}
