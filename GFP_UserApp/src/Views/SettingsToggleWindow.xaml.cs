/*
 * A XAML page whose two event handlers turn the fireplace open-window detection setting off or on
 * by assigning its Value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsToggleWindow : ContentPage
	{
		public SettingsToggleWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each handler ignores its sender and arguments and writes the shared setting without
		/// reading its current value.
		/// </summary>
		void DisableFireplaceOpenWindowDetection(object sender, System.EventArgs e)
		{
			Application.Gfp.Fireplace.OpenWindowDetection.Value = false;
		}

		void EnableFireplaceOpenWindowDetection(object sender, System.EventArgs e)
		{
			Application.Gfp.Fireplace.OpenWindowDetection.Value = true;
		}
	}
}
