/*
 * Settings page for burner rotary values that opens one sub-page per setting. Each command built
 * in the constructor calls Application.ShowView with a page type, and the page binds to itself so
 * its markup can reach those commands.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Hmi;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsBurner : ContentPage
    {
        #region fields

        #endregion


        public SettingsBurner()
        {
            InitializeComponent();
            // Built with no CanExecute delegate, so each command is always enabled and ignores any
            // command parameter.
            RotaryFactorCommand = new Command( () =>
            {
                Application.ShowView<SettingsRotaryFactor>();
            } );
            RotaryMaxPressureCommand = new Command( () =>
            {
                Application.ShowView<SettingsRotaryMaxPressure>();
            } );
            RotaryMaxPressureOffsetCommand = new Command( () =>
            {
                Application.ShowView<SettingsRotaryMaxPressureOffset>();
            } );
            RotaryMinPressureCommand = new Command( () =>
            {
                Application.ShowView<SettingsRotaryMinPressure>();
            } );
            RotaryMinPressureOffsetCommand = new Command( () =>
            {
                Application.ShowView<SettingsRotaryMinPressureOffset>();
            } );
            RotaryOffsetCommand = new Command( () =>
            {
                Application.ShowView<SettingsRotaryOffset>();
            } );
            // Set only after all commands exist, because the get-only properties raise no change
            // notice and bindings read them once at this point.
            BindingContext = this;
        }

        #region Properties
        public ICommand RotaryFactorCommand { get; }
        public ICommand RotaryMaxPressureCommand { get; }
        public ICommand RotaryMaxPressureOffsetCommand { get; }
        public ICommand RotaryMinPressureCommand { get; }
        public ICommand RotaryMinPressureOffsetCommand { get; }
        public ICommand RotaryOffsetCommand { get; }
        #endregion
		/// <summary>
		/// Has an event-handler signature so it can be wired to an event; sender and e are not
		/// used.
		/// </summary>
		void ShowViewSettingsToggleGas(object sender, EventArgs e)
		{
			Application.ShowView<SettingsToggleGas>();
		}
	}
}
