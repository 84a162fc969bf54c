/*
 * Settings page whose two event handlers choose the fireplace gas type by writing Propane or LhGas
 * into the shared Application.Gfp.Fireplace.GasType.Value.
 */
using System;
using NorvaTro.Gfp.Controllers;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleGas : ContentPage
    {
        public SettingsToggleGas()
        {
            InitializeComponent();
        }
        private void SetFireplaceGasTypeToPropane(object sender, EventArgs e)
        {
            // The handler ignores sender and e, so each tap assigns Propane again, even when it is
            // already set.
            Application.Gfp.Fireplace.GasType.Value = GasType.Propane;
        }
        private void SetFireplaceGasTypeToLhGas(object sender, EventArgs e)
        {
            Application.Gfp.Fireplace.GasType.Value = GasType.LhGas;
        }
    }
}
