using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
	// Label
	internal class Label : Xamarin.Forms.Label
	{
		internal Label ()
		{
            // Align vertical center
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            // Fill options give the full height, so this centres text vertically within it.
            VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;

            // Font size
            if (Device.RuntimePlatform == Device.UWP)
			{
				// HACK: UWP platoform does not call font fitted Renderer automatically, direct call is needed.
				Application.InvokeOnUiThread (delegate {
					// On UWP the size is applied later on the UI thread, so it is not yet set when
					// the constructor returns.
					FontSize = Device.GetNamedSize (NamedSize.Medium, typeof (Label));
				}, null);
			}
			else
			{
				FontSize = Device.GetNamedSize (NamedSize.Medium, typeof (Label));
			}
		}
	}
}
