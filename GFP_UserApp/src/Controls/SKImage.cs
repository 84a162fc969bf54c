/*
 * Skia-drawn image control. It first runs the base painting, then draws the picture found at
 * ResourcePath into the control's bounds with the set Alpha.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

// BEWARE: Do not share Xamarin.Forms TextAlignment enum info with SkiaSharp
using SKTextAlign = SkiaSharp.SKTextAlign;

namespace NorvaTro.Gfp.Hmi.Controls
{
	// SkiaSharp.Image
	internal class SKImage : SKControl
	{
		public string ResourcePath { get; set; }
		/// <summary>
		/// Starts fully opaque at 255 and is passed to the picture painter on each paint.
		/// </summary>
		public byte Alpha { get; set; } = 255;

		public SKImage () : base (SKRect.Create (1, 1))
		{
			BackgroundColor = Color.Transparent;
		}

		internal SKImage (Alignment alignment, string resourcePath = null) : base (alignment, false, ControlState.Normal)
		{
			ResourcePath = resourcePath;
		}

		internal SKImage (SKRect ratio, string resourcePath = null) : base (ratio)
		{
			ResourcePath = resourcePath;
		}

		internal override void Paint (SKCanvas canvas)
		{
			base.Paint (canvas);
			// A null or empty path leaves only the base painting, so no picture is drawn.
			if (!string.IsNullOrEmpty (ResourcePath))
			{
				Shared.PaintPicture (canvas, SKBounds, BackgroundColor.ToSKColor (), ResourcePath, Alpha, 0);
			}
		}
	}
}
