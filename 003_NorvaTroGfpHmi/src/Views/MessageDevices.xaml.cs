using Xamarin.Forms;

using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.Views
{
	public partial class MessageDevices : ContentPage
	{
		public MessageDevices()
		{
			InitializeComponent();
		}

        /// <summary>
        /// The fire unit alone has its own page type, opened through the generic overload rather
        /// than a MessageDevice built from a product id.
        /// </summary>
        private void ShowErrorMessagesEFire(object sender, System.EventArgs e) => Application.ShowView<MessageDeviceEFire>(null);
        /// <summary>
        /// Each tap builds a new page instance. Handler names must match the XAML.
        /// </summary>
        private void ShowErrorMessagesBeleving(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(Controllers.Honeywell.SysDiagnoseProductId.MV9));
        private void ShowErrorMessagesGateway(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(Controllers.Honeywell.SysDiagnoseProductId.GWV5));
        /// <summary>
        /// The communication group maps to the SYSTEM id rather than a device-specific one.
        /// </summary>
        private void ShowErrorMessagesCommunication(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(Controllers.Honeywell.SysDiagnoseProductId.SYSTEM));
        private void ShowErrorMessagesRoomSensor(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(Controllers.Honeywell.SysDiagnoseProductId.TH9));
        private void ShowErrorMessagesDomotics(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(Controllers.Honeywell.SysDiagnoseProductId.BV8));
        private void ShowErrorMessagesButtonPanel(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(Controllers.Honeywell.SysDiagnoseProductId.HC03));
        private void ShowErrorMessagesDisplayPanel(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(Controllers.Honeywell.SysDiagnoseProductId.HC05));
    }
}
