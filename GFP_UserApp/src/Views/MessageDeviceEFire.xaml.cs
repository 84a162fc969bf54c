/*
 * Shows a page whose two event handlers each open a MessageDevice view for the EFire product: one
 * for the Master sub-unit, one for Slave1.
 */
using System;
using Xamarin.Forms;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Hmi.Views
{

	public partial class MessageDeviceEFire : ContentPage
	{

		public MessageDeviceEFire()
		{
			// Loads the page's XAML layout before the page is used.
			InitializeComponent();
		}

		void ShowErrorMessagesEFireM(object sender, EventArgs e)
		{
			Application.ShowView(new MessageDevice(SysDiagnoseProductId.EFire, SysDiagnoseSubId.Master));
		}

		void ShowErrorMessagesEFireS1(object sender, EventArgs e)
		{
			Application.ShowView(new MessageDevice(SysDiagnoseProductId.EFire, SysDiagnoseSubId.Slave1));
		}
    }
}
