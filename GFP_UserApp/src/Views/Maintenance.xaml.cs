/*
 * A page whose two event handlers each leave it for another view through Application.ShowView: one
 * opens SettingsMaintenance, the other opens MaintenanceActiveFlue.
 */
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class Maintenance : ContentPage
    {
        public Maintenance()
        {
            InitializeComponent();
        }

        private void ShowSettingsMaintenanceView(object sender, System.EventArgs e)
        {
            Application.ShowView<SettingsMaintenance>();
        }

        private void ShowMaintenanceActiveFlue(object sender, System.EventArgs e)
        {
            Application.ShowView<MaintenanceActiveFlue>();
        }
    }
}
