/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;

using NorvaTro.Gfp;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DiagnosticsVersionInfoRoomSensor : ContentPage
	{
		public DiagnosticsVersionInfoRoomSensor()
		{
			// Creates the controls declared in XAML; it must run before any of them are used.
			InitializeComponent(); 
		}
	}
}
