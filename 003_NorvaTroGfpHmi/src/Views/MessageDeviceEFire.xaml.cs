using System;
using Xamarin.Forms;
using NorvaTro.Gfp.Controllers.Honeywell;

namespace NorvaTro.Gfp.Hmi.Views
{

	public partial class MessageDeviceEFire : ContentPage
	{

		public MessageDeviceEFire()
		{
			InitializeComponent();
		}

		void ShowErrorMessagesEFireM(object sender, EventArgs e)
		{
			Application.ShowView(new MessageDevice(SysDiagnoseProductId.EFireM, SysDiagnoseSubId.UnitNotSpecified));
		}

		void ShowErrorMessagesEFireS1(object sender, EventArgs e)
		{
			// Tap handler for the row labeled "2"; same product id as the first row, only the sub
			// id differs.
			Application.ShowView(new MessageDevice(SysDiagnoseProductId.EFireM, SysDiagnoseSubId.Unit1));
		}
    }
}
