/*
 * Opens the error-message view for whichever device category the user picks on this Xamarin.Forms
 * page. Each handler ignores its sender and event arguments and passes a view to
 * Application.ShowView, and most of them build a MessageDevice for one SysDiagnoseProductId.
 */
using Xamarin.Forms;

using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Hmi.Views
{
	public partial class MessageDevices : ContentPage
	{
		public MessageDevices()
		{
			// Builds the controls declared in the page's markup, which the handlers below are
			// attached to.
			InitializeComponent();
		}

        /// <summary>
        /// E-Fire gets its own view type, given as a type argument, instead of a MessageDevice with
        /// a product id.
        /// </summary>
        private void ShowErrorMessagesEFire(object sender, System.EventArgs e) => Application.ShowView<MessageDeviceEFire>();
        /// <summary>
        /// A new MessageDevice is created on each tap, built for the product id passed in.
        /// </summary>
        private void ShowErrorMessagesBeleving(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(SysDiagnoseProductId.Beleving));
        private void ShowErrorMessagesGateway(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(SysDiagnoseProductId.Gateway));
        private void ShowErrorMessagesCommunication(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(SysDiagnoseProductId.Communication));
        private void ShowErrorMessagesRoomSensor(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(SysDiagnoseProductId.RoomSensor));
        private void ShowErrorMessagesDomotics(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(SysDiagnoseProductId.Domotics));
        private void ShowErrorMessagesButtonPanel(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(SysDiagnoseProductId.ButtonPanel));
        private void ShowErrorMessagesDisplayPanel(object sender, System.EventArgs e) => Application.ShowView(new MessageDevice(SysDiagnoseProductId.DisplayPanel));
    }
}
