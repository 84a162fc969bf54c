using System;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ManualConnectWiFi : ContentPage
	{
		public const string FIREPLACE_IP_ADDRESS_PLACEHOLDER = "192.168.321.123";

		public string FireplaceIpAddress { get; set; } = string.Empty;


		public ManualConnectWiFi ()
		{
			InitializeComponent();
			// The Entry's Text binds two-way to FireplaceIpAddress through this context, so the
			// handler reads what was typed.
			BindingContext = this;
		}


		/* Event handler for the connect button. 
		 * Checks whether the IP-address is valid, to connect with the Gfp-application. If the IP-address is valid, it starts
		 * the Gfp-instance.
		 */  
		private async void CheckIpAddressAndConnect(object sender, EventArgs e)
		{
			IPAddress fpIPAddress;

			// TryParse also accepts shortened forms such as "10.1", so an IPv4 address that is not
			// written as four dot-separated parts is rejected.
			if (IPAddress.TryParse(FireplaceIpAddress, out fpIPAddress) && (fpIPAddress.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork || FireplaceIpAddress.Split('.').Length == 4))
			{
				StoredFp storedFp = new StoredFp()
				{
					FireplaceName = "My Hearthline",
					FpType = FpType.WiFi,
					IpAddress = fpIPAddress.GetAddressBytes(),
					SerialNr = uint.MaxValue
				};

				// A negative result means the session did not start; it is only logged, with no
				// alert to the user.
				if (Gfp.Application.StartGfp(storedFp) < 0)
					Logging.Log(string.Empty, 2u, 0u, string.Format("{0}", Component.Onbekend), LogLevel.Critical, "De Gfp-instantie kan niet gestart worden.");
			}
			else
			{
				await DisplayAlert(Translations.ManualConnect, Translations.ManualConnectInvalidAddress, Translations.Ok);
			}
		}
	}
}
