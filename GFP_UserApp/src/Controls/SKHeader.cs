using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Control to showcase information on the top of a page.
    /// </summary>
    internal class SKHeader : SKControl
    {
        /// <summary>
        /// Constructor that sets the alignment for the bounds.
        /// </summary>
        /// <param name="alignment">The page position to display the control in.</param>
        internal SKHeader(Alignment alignment) : base(alignment)
        {

        }

        /// <summary>
        /// Constructor to define the position and dimensions of the control, if it should override automatic alignment.
        /// </summary>
        /// <param name="ratio">Ratio needed to display the control.</param>
        internal SKHeader(SKRectI ratio) : base(ratio)
        {

        }

        /// <summary>
        /// Paint the control on the page.
        /// </summary>
        /// <param name="canvas">The canvas to paint the control on.</param>
        internal override void Paint(SKCanvas canvas)
        {
            // The base class is painted first, then the bar is filled with BackgroundColor.
            base.Paint(canvas);

            canvas.PaintRectangle(SKBounds, BackgroundColor.ToSKColor());
        }
    }
}
