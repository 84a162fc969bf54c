using Controller.Common;
using Syncfusion.Licensing;
using System.ComponentModel;
using Xamarin.Forms;
using NorvaTro.Gfp.Hmi.ViewModels;


namespace NorvaTro.Gfp.Hmi.Views
{
    [DesignTimeVisible(false)]
	public partial class DiagnosticsMonitoringBelevingsModule : ContentPage
	{
		/// <summary>
		/// Each page instance creates and keeps its own view model.
		/// </summary>
		DiagnosticsMonitoringBelevingsModuleViewModel _vm = new DiagnosticsMonitoringBelevingsModuleViewModel();

		public DiagnosticsMonitoringBelevingsModule ()
		{
			InitializeComponent ();
			// Assigned after InitializeComponent, so it overrides any BindingContext the XAML
			// sets.
			BindingContext = _vm;
		}
	}
}
