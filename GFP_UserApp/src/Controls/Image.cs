/*
 * Image control that requests a fixed 48 by 48 size when it is constructed.
 */
using Xamarin.Forms;

using SKEvent = SkiaSharp.Views.Forms.SKTouchEventArgs;

namespace NorvaTro.Gfp.Hmi.Controls
{
	// Image
	public class Image : Xamarin.Forms.Image
	{
		const double size = 48d;

		public Image ()
		{
			HeightRequest = size;
			WidthRequest = size;
		}
	}
}
