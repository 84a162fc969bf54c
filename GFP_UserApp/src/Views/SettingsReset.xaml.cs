/*
 * A settings page whose commands each open one reset view by passing that view's type to
 * Application.ShowView. The constructor first builds the XAML tree, then creates every command,
 * and last binds the page to itself so the XAML can reach these properties by name. Two more
 * handlers, with the event-handler signature, open the burner SIT and factory reset views.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
	public partial class SettingsReset : ContentPage
	{
        /// <summary>
        /// These get-only command properties are set once in the constructor and raise no change
        /// notification, so they must exist before the binding context is assigned.
        /// </summary>
        public ICommand BurnerCommand { get; }
        public ICommand DealerPlusSettingsCommand { get; }
        public ICommand DealerSettingsCommand { get; }
        public ICommand ExternalDevicesCommand { get; }
        public ICommand ItcCommand { get; }
        public ICommand OemSettingsCommand { get; }
        public ICommand OdmAllCommand { get; }
        public ICommand OdmSettingsCommand { get; }
        public ICommand StatisticsCommand { get; }
        public ICommand UserSettingsCommand { get; }


        public SettingsReset()
		{
			InitializeComponent();

            // Each command has no parameter and no CanExecute check, so its bound control stays
            // enabled and always opens the same view.
            BurnerCommand = new Command(() =>
            {
                Application.ShowView<SettingsButtonResetBurner>();
            });

            DealerPlusSettingsCommand = new Command(() =>
            {
                Application.ShowView<SettingsButtonResetExpert>();
            });

            DealerSettingsCommand = new Command(() =>
            {
                Application.ShowView<SettingsButtonResetDealer>();
            });

            ExternalDevicesCommand = new Command(() =>
            {
                Application.ShowView<SettingsButtonResetDevices>();
            });

            ItcCommand = new Command(() =>
            {
                Application.ShowView<SettingsButtonResetFenveDex>();
            });

            OemSettingsCommand = new Command(() =>
            {
                Application.ShowView<SettingsButtonResetManufacturer>();
            });

            OdmAllCommand = new Command(() =>
            {
                Application.ShowView<SettingsButtonResetAll>();
            });

            OdmSettingsCommand = new Command(() =>
            {
                Application.ShowView<SettingsButtonResetDesigner>();
            });

            StatisticsCommand = new Command(() =>
            {
                Application.ShowView<SettingsButtonResetStatistics>();
            });

            UserSettingsCommand = new Command(() =>
            {
                Application.ShowView<SettingsButtonResetUser>();
            });

            // This must stay last: bindings read the properties when the context is set, and any
            // command still null then would never be picked up.
            BindingContext = this;
        }


        /// <summary>
        /// This opens the SIT burner reset view from an event, not a command.
        /// </summary>
        private void ShowViewSettingsButtonResetBurnerSIT(object sender, EventArgs e)
        {
            Application.ShowView<SettingsButtonResetBurnerSIT>();
        }


        private void ShowSettingsButtonResetFactory(object sender, EventArgs e)
        {
            Application.ShowView<SettingsButtonResetFactory>();
        }
	}
}
