using SkiaSharp;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// A control that is tapped: a click inside its bounds hits it; it can be turned about the
    /// centre of the big circle.
    /// </summary>
    internal class SKButton : SKControl
    {
        internal SKButton(Alignment alignment, bool hasWideMargin) : base(alignment, hasWideMargin, ControlState.Normal) { }

        internal SKButton(SKRect ratio) : base(ratio) { }

        internal override bool Click(SKPoint location) => location.InSquare(SKBounds);

        /// <summary>
        /// Turn bounds by an angle, in degrees clockwise, about the centre of the big circle.
        /// </summary>
        protected static SKRect Rotate(SKCanvas canvas, SKRect rect, double angle)
        {
            var pivot = canvas.Align(Alignment.Big);
            var center = SKMatrix.CreateRotationDegrees((float)angle, pivot.MidX, pivot.MidY).MapPoint(rect.MidX, rect.MidY);

            return SKRect.Create(center.X - 0.5f * rect.Width, center.Y - 0.5f * rect.Height, rect.Width, rect.Height);
        }
    }
}
