using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
	// Label
	internal class CenterLabel : Label
	{
		internal CenterLabel ()
		{
			// Align center
			HorizontalOptions = LayoutOptions.CenterAndExpand;
			// Expanding options centre the element; this line centres the text inside it.
			HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;

            // Font size
            if (Device.RuntimePlatform == Device.UWP)
			{
				// HACK: UWP platoform does not call font fitted Renderer automatically, direct call is needed.
				Application.InvokeOnUiThread (delegate {
					// On UWP the size is set later on the UI thread, so it is not yet applied when
					// the constructor returns.
					FontSize = Device.GetNamedSize (NamedSize.Large, typeof (CenterLabel));
				}, null);
			}
			else
			{
				FontSize = Device.GetNamedSize (NamedSize.Large, typeof (CenterLabel));
			}
		}
	}
}
