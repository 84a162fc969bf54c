/*
 * Each click handler asks the middleware for energy-consumption statistics at one detail level,
 * anchored on today's date, and then opens the StatisticsChart view. Every handler issues its
 * request before the chart is shown, and they differ only in the detail level they pass.
 */
using System;

using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class Statistics : ContentPage
    {
        public Statistics()
        {
            // Builds the controls declared in the page's XAML, so it must run before any of them
            // is used.
            InitializeComponent();
        }

        void ShowViewStatisticsChartDay(object sender, EventArgs e)
        {
            // DateTime.Today is the local date at midnight, so the reference point carries no time
            // of day.
            Middleware.Interfaces.FenveDex.RequestStatisticsData(
                Gfp.Interfaces.StatisticsDetailLevel.Day, Gfp.Interfaces.StatisticsDataElement.EnergyConsumption,
                DateTime.Today);

            Application.ShowView<Hmi.Views.StatisticsChart>(null, null, null, null);
        }

        void ShowViewStatisticsChartWeek(object sender, EventArgs e)
        {
            Middleware.Interfaces.FenveDex.RequestStatisticsData(
                Gfp.Interfaces.StatisticsDetailLevel.Week, Gfp.Interfaces.StatisticsDataElement.EnergyConsumption,
                DateTime.Today);

            Application.ShowView<Hmi.Views.StatisticsChart>(null, null, null, null);
        }

        void ShowViewStatisticsChartMonth(object sender, EventArgs e)
        {
            Middleware.Interfaces.FenveDex.RequestStatisticsData(
                Gfp.Interfaces.StatisticsDetailLevel.Month, Gfp.Interfaces.StatisticsDataElement.EnergyConsumption,
                DateTime.Today);

            Application.ShowView<Hmi.Views.StatisticsChart>(null, null, null, null);
        }

        void ShowViewStatisticsChartYear(object sender, EventArgs e)
        {
            Middleware.Interfaces.FenveDex.RequestStatisticsData(
                Gfp.Interfaces.StatisticsDetailLevel.Year, Gfp.Interfaces.StatisticsDataElement.EnergyConsumption,
                DateTime.Today);

            Application.ShowView<Hmi.Views.StatisticsChart>(null, null, null, null);
        }

        void ShowViewStatisticsChartDecade(object sender, EventArgs e)
        {
            // This handler uses the AllInOneGraph detail level, with the same data element and
            // date as the other four handlers.
            Middleware.Interfaces.FenveDex.RequestStatisticsData(
                Gfp.Interfaces.StatisticsDetailLevel.AllInOneGraph, Gfp.Interfaces.StatisticsDataElement.EnergyConsumption,
                DateTime.Today);

            Application.ShowView<Hmi.Views.StatisticsChart>(null, null, null, null);
        }
    }
}
