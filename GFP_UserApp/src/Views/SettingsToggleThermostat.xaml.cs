/*
 * Settings page with two event handlers that turn the fireplace thermostat privilege off or on by
 * writing false or true to `Application.Gfp.Fireplace.ThermostatPrivilege.Value`.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleThermostat : ContentPage
    {
        public SettingsToggleThermostat()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Each handler sets a fixed value and ignores sender and arguments.
        /// </summary>
        void DisableFireplaceThermostatPrivilege(object sender, EventArgs e)
        {
            Application.Gfp.Fireplace.ThermostatPrivilege.Value = false;
        }


        void EnableFireplaceThermostatPrivilege(object sender, EventArgs e)
        {
            Application.Gfp.Fireplace.ThermostatPrivilege.Value = true;
        }
    }
}
