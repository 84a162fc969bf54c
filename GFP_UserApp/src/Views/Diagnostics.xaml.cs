/*
 * Serves a diagnostics menu page whose buttons open diagnostic sub-pages through
 * Application.ShowView. Three commands pick the target page at tap time: one by the controller
 * interface version, two by whether the fireplace type is gas. The others, and two event handlers,
 * always open one fixed page. The page is its own binding context, so its command properties are
 * bound directly.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using NorvaTro.Gfp.Controllers.Honeywell;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Diagnostics : ContentPage
	{
		public ICommand FindCodeCommand { get; }
		public ICommand DiagnosticMessagesCommand { get; }
		public ICommand MonitorCommand { get; }
		public ICommand VersionInfoCommand { get; }
		public ICommand UserManagementCommand { get; }

		public Diagnostics()
		{
			InitializeComponent();

			this.DiagnosticMessagesCommand = new Command(() =>
			{
				// Interface V005 or newer opens the per-device list; any older version opens the
				// message view directly.
				if (Controllers.Gfp.Instance.InterfaceId >= ItcControllerInterfaceVersion.V005)
				{
					Application.ShowView<DiagnosticMessageDevices>();
				}
				else
				{
					Application.ShowView<DiagnosticMessages>();
				}
			});

			this.MonitorCommand = new Command(() =>
			{
				// Gas fireplaces get the controller-specific monitoring page; every other type
				// gets the generic one.
				if (Application.Gfp.FireplaceType == Services.FireplaceType.Gas)
				{
					Application.ShowView<DiagnosticsMonitoringController>();
				}
				else
				{
					Application.ShowView<DiagnosticsMonitoring>();
				}
			});

			this.VersionInfoCommand = new Command(() =>
			{
				if (Application.Gfp.FireplaceType == Services.FireplaceType.Gas)
				{
					Application.ShowView<DiagnosticsVersionInfoController>();
				}
				else
				{
					Application.ShowView<DiagnosticsVersionInfo>();
				}
			});

			this.FindCodeCommand = new Command(() =>
			{
				Application.ShowView<DiagnosticsFindCode>();
			});

			this.UserManagementCommand = new Command(() =>
			{
				Application.ShowView<UserManagement>();
			});

			// Set after all commands are assigned: these get-only properties raise no change
			// notification, so bindings set earlier would read null.
			this.BindingContext = this;
		}

		/// <summary>
		/// Uses the standard event-handler signature and opens the status reports page without any
		/// condition.
		/// </summary>
		private void ShowViewFireplaceStatusReports(object sender, System.EventArgs e)
		{
			Application.ShowView<FireplaceStatusReports>();
		}

		private void ShowDiagnosticsTestMode(object sender, System.EventArgs e)
		{
			Application.ShowView<DiagnosticsTestMode>();
		}
	}
}
