using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Modules.Appl;
using NorvaTro.Gfp.Modules.Devices;
using NorvaTro.Gfp.Modules.Devices.Commands;
using NorvaTro.Gfp.Setup.Device;
using NorvaTro.Gfp.Utils;
using NorvaTro.Gfp.Hmi.Viewmodels;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Warnings : ContentPage
	{
		/// <summary>
		/// Must run before touching any element declared in the XAML, since it creates them.
		/// </summary>
		public Warnings ()
		{
			InitializeComponent ();
		}
	}
}
