using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Control to display a componentless page.
    /// </summary>
    internal class SKBackground : SKControl
    {
        /// <summary>
        /// Constructor, to cover the whole page.
        /// </summary>
        internal SKBackground() : base(SKRect.Create(new SKSize(1, 1)))
        {

        }

        /// <summary>
        /// Paint the control.
        /// </summary>
        /// <param name="canvas">The canvas to paint the control on.</param>
        internal override void Paint(SKCanvas canvas)
        {
            // The base class paints first, so the gradient covers whatever it drew.
            base.Paint(canvas);

            // Draw background.

            var bounds = canvas.Align(Alignment.Big, false);

            var point = new SKPoint(
                bounds.MidX,
                bounds.MidY
            );

            var colors = new SKColor[]
            {
                ((Xamarin.Forms.Color)Application.Resources["ColorBaseLight"]).ToSKColor(),
                ((Xamarin.Forms.Color)Application.Resources["ColorBaseWarm"]).ToSKColor(),
                ((Xamarin.Forms.Color)Application.Resources["ColorBaseDark"]).ToSKColor()
            };

            // The gradient is centred on the big dial, with a radius equal to the dial's diameter.
            // Clamp extends the last colour to the rest of the canvas.
            var shader = SKShader.CreateRadialGradient(point, bounds.Width, colors, null, SKShaderTileMode.Clamp);

            using (var paint = new SKPaint { Shader = shader })
            {
                // DrawPaint fills the whole clip, not just the bounds.
                canvas.DrawPaint(paint);
            }
        }
    }
}
