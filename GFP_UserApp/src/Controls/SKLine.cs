/*
 * A SkiaSharp control that first paints its base, then draws one line in its background colour
 * with width 0.25 from the top-left to the bottom-right corner of its bounds.
 */
namespace NorvaTro.Gfp.Hmi.Controls
{
    using SkiaSharp;

    using Xamarin.Forms;
    using SkiaSharp.Views.Forms;

    internal class SKLine : SKControl
    {
        internal SKLine(SKRect ratio) : base(ratio) { }

        internal override void Paint(SKCanvas canvas)
        {
            base.Paint(canvas);

            Shared.PaintLine(canvas,
                             SKBounds.Location,
                             SKBounds.Location + SKBounds.Size,
                             BackgroundColor.ToSKColor(),
                             0.25);
        }
    }
}
