/*
 * Skia-drawn text label. It first runs the base painting, then draws Text within the control's
 * bounds, using the size offset, length limit and orientation. Nothing more is drawn when Text is
 * null or empty. SKLightLabel only adds a ratio-based constructor on top of SKLabel.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

// BEWARE: Do not share Xamarin.Forms TextAlignment enum info with SkiaSharp
using SKTextAlign = SkiaSharp.SKTextAlign;

namespace NorvaTro.Gfp.Hmi.Controls
{
	// SkiaSharp.Label
	internal class SKLabel : SKControl
	{
		internal string Text { get; set; }
		internal int TextLengthLimit { get; set; }
		internal SKOrientation TextOrientation { get; set; }
		internal double TextSizeOffset { get; set; }

		internal SKLabel(Alignment alignment)
			: base(alignment, false, ControlState.Normal)
		{
			// Both constructors start the size offset at 24.
			TextSizeOffset = 24;
		}

		internal SKLabel(SKRect ratio)
			: base(ratio)
		{
			TextSizeOffset = 24;
		}

		internal override void Paint(SKCanvas canvas)
		{
			base.Paint(canvas);

			// Paint regular text label
			if (!string.IsNullOrEmpty(Text))
			{
				Shared.PaintText(canvas, SKBounds, BackgroundColor.ToSKColor(), Text, TextSizeOffset, TextLengthLimit, TextOrientation);
			}
		}
	}

	// SkiaSharp.Label
	internal class SKLightLabel : SKLabel
	{
		internal SKLightLabel(SKRect ratio)
			: base(ratio)
		{
		}
	}
}
