// Stand-in for SkiaSharp.Views.Forms (the package is not served here): the canvas view and the
// members the HMI uses. With no platform renderer, drawing goes into a raster surface in memory.
using System;
using System.IO;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
	/// <summary>
	/// A view painted with Skia. InvalidateSurface draws at once: it makes a raster SKSurface of the
	/// view's size and raises PaintSurface; SendTouch and Snap let a screen stand-in touch and show it.
	/// </summary>
	public class SKCanvasView : View
	{
		public static readonly BindableProperty EnableTouchEventsProperty =
			BindableProperty.Create(nameof(EnableTouchEvents), typeof(bool), typeof(SKCanvasView), false);

		/// <summary>Size used when the view is neither laid out nor given a size request.</summary>
		const int DefaultWidth = 360, DefaultHeight = 640;

		public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

		public event EventHandler<SKTouchEventArgs> Touch;

		public bool EnableTouchEvents
		{
			get => (bool)GetValue(EnableTouchEventsProperty);
			set => SetValue(EnableTouchEventsProperty, value);
		}

		public void InvalidateSurface()
		{
			using (Draw()) { }
		}

		/// <summary>Draws the view and writes the picture to a PNG file.</summary>
		public void Snap(string file)
		{
			using (var surface = Draw())
			using (var image = surface.Snapshot())
			using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
			using (var stream = File.Create(file))
			{
				data.SaveTo(stream);
			}
		}

		/// <summary>Raises a touch at a point of the canvas, as the platform does when touch events are enabled; returns whether it was handled.</summary>
		public bool SendTouch(SKTouchAction action, SKPoint location)
		{
			if (!EnableTouchEvents)
			{
				return false;
			}
			if (!drawn)
			{
				InvalidateSurface();	// a finger touches what the screen shows: a canvas on screen has been drawn
			}
			var e = new SKTouchEventArgs(action, SKTouchDeviceType.Touch, location);
			OnTouch(e);
			return e.Handled;
		}

		protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);

		protected virtual void OnTouch(SKTouchEventArgs e) => Touch?.Invoke(this, e);

		bool drawn;

		/// <summary>A new size shows anew: the next touch first draws the canvas at that size.</summary>
		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			drawn = false;
		}

		SKSurface Draw()
		{
			drawn = true;
			var info = new SKImageInfo(Pixels(Width, WidthRequest, DefaultWidth), Pixels(Height, HeightRequest, DefaultHeight));
			var surface = SKSurface.Create(info);
			OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
			return surface;
		}

		static int Pixels(double laidOut, double requested, int fallback)
			=> laidOut > 0 ? (int)Math.Ceiling(laidOut) : requested > 0 ? (int)Math.Ceiling(requested) : fallback;
	}

	/// <summary>The surface to paint and its image info, handed to PaintSurface.</summary>
	public class SKPaintSurfaceEventArgs : EventArgs
	{
		public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
		{
			Surface = surface;
			Info = info;
		}

		public SKSurface Surface { get; }

		public SKImageInfo Info { get; }
	}

	/// <summary>A touch on the canvas; a handler sets Handled to keep receiving the gesture.</summary>
	public class SKTouchEventArgs : EventArgs
	{
		public SKTouchEventArgs(SKTouchAction type, SKTouchDeviceType deviceType, SKPoint location)
		{
			ActionType = type;
			DeviceType = deviceType;
			Location = location;
		}

		public SKTouchAction ActionType { get; }

		public SKTouchDeviceType DeviceType { get; }

		public SKPoint Location { get; }

		public bool Handled { get; set; }
	}

	/// <summary>Phase of a touch, in the order of the original (code compares with >=).</summary>
	public enum SKTouchAction
	{
		Entered,
		Pressed,
		Moved,
		Released,
		Cancelled,
		Exited,
	}

	/// <summary>What made the touch.</summary>
	public enum SKTouchDeviceType
	{
		Touch,
	}

	/// <summary>Conversions between Xamarin.Forms and Skia types.</summary>
	public static class Extensions
	{
		public static SKColor ToSKColor(this Color color)
			=> new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
	}
}
