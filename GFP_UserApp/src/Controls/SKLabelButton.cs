/*
 * A SkiaSharp button that draws its text centred on its bounds. The text colour is the background
 * colour with an alpha taken from the button's state. A click only hits inside a box sized from
 * the text as measured at TextSizeOffset.
 */
namespace NorvaTro.Gfp.Hmi.Controls
{
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using SkiaSharp;

    using SkiaSharp.Views.Forms;

    internal class SKLabelButton : SKButton
    {
        internal string Text { get; set; }

        internal int TextLengthLimit { get; set; }

        internal SKOrientation TextOrientation { get; set; }

        internal double TextSizeOffset { get; set; }

        /// <summary>
        /// The text size starts at 24.
        /// </summary>
        internal SKLabelButton(Alignment alignment) : base(alignment, false) => TextSizeOffset = 24;

        internal override void Paint(SKCanvas canvas)
        {
            base.Paint(canvas);

            // With null or empty text only the base button is drawn.
            if (string.IsNullOrEmpty(Text))
            {
                return;
            }

            // PaintText is given a zero-size rectangle placed at the centre of the bounds.
            SKRect square = SKRect.Create(SKBounds.MidX, SKBounds.MidY, 0, 0);
            
            Shared.PaintText(canvas,
                             square,
                             BackgroundColor.ToSKColor().WithAlpha(Shared.ToAlpha(State, false)),
                             Text,
                             TextSizeOffset,
                             TextLengthLimit,
                             TextOrientation);
        }

        internal override bool Click(SKPoint location)
        {
            SKRect bounds = SKRect.Empty;

            // The text is measured at TextSizeOffset, the same value that Paint passes to
            // PaintText.
            using (SKPaint paint = new SKPaint { TextSize = (float)TextSizeOffset })
            {
                paint.MeasureText(Text, ref bounds);
            }

            // The hit area spans the measured text width on each side of the centre and its
            // height above and below the centre; MeasureText reports Top as negative.
            bounds = new SKRect(SKBounds.MidX - bounds.Right, SKBounds.MidY + bounds.Top, SKBounds.MidX + bounds.Right, SKBounds.MidY - bounds.Top);
            
            // Example: with centre (100, 50), Right = 40 and Top = -10, the hit box spans x 60 to
            // 140 and y 40 to 60.
            return Shared.InSquare(location, bounds);
        }
    }
}
