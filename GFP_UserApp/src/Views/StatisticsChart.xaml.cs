/*
 * Builds a statistics chart page that shows the water series only for water-management fireplaces
 * at detailed statistics level, and whose date handlers ask the middleware for data from an
 * earlier or later date.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class StatisticsChart : ContentPage
    {
        public StatisticsChart()
        {
            InitializeComponent();

            // Both conditions must hold; otherwise the water series, its legend entry, its Y axis
            // and its gridlines are all hidden together.
            bool isWaterManagementFireplace = (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.WaterManagementFireplace && Middleware.Interfaces.FenveDex.StatisticsDetailLevel >= NorvaTro.Gfp.Interfaces.StatisticsDetailLevel.Detailed);
            seriesWater.IsVisible = isWaterManagementFireplace;
            seriesWater.IsVisibleOnLegend = isWaterManagementFireplace;
            seriesWater.YAxis.IsVisible = isWaterManagementFireplace;
            seriesWater.YAxis.ShowMajorGridLines = isWaterManagementFireplace;
        }

        protected override void OnDisappearing()
        {
            // A full garbage collection runs on every disappearance, before the base handler.
            GC.Collect();
            base.OnDisappearing();
        }

        void DecreaseRequestedDate(object sender, EventArgs e)
        {
            Middleware.Interfaces.FenveDex.RequestStatisticsDataFromDecreasedDate();
        }

        void IncreaseRequestedDate(object sender, EventArgs e)
        {
            Middleware.Interfaces.FenveDex.RequestStatisticsDataFromIncreasedDate();
        }
    }
}
