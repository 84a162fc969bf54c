/*
 * Xamarin.Forms page that builds its XAML-defined content, then calls RequestStatisticsActiveFlue
 * each time it appears.
 */
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class MaintenanceActiveFlue : ContentPage
    {
        public MaintenanceActiveFlue()
        {
            InitializeComponent();
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returns to this page, not only on first display.
            Middleware.Interfaces.FenveDex.RequestStatisticsActiveFlue();
        }
    }
}
