/*
 * Builds a room's weather page: two chart tabs, a carousel of condition items, and wind speed and
 * gust series. The constructor sets a two-day window of yesterday and today, limits the date
 * picker to it, selects the "All" condition and starts the first load. Closing the date sheet
 * rebuilds every view for the chosen date, while a condition change refreshes only the carousel.
 * All paths read RoomName, the current user's CountryId and conditionPicker's selected item.
 */
using System;
using System.Threading.Tasks;

using Syncfusion.SfCarousel.XForms;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.SfTabView.XForms;

using NorvaTro.Gfp.Hmi.Common;
using NorvaTro.Gfp.Hmi.Extensions;
using NorvaTro.Gfp.Hmi.Interfaces;
using NorvaTro.Gfp.Hmi.Themes;
using NorvaTro.Gfp.Hmi.Views.Roles;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [QueryProperty(nameof(RoomName), nameof(RoomName))]
    [QueryProperty(nameof(StartDate), nameof(StartDate))]
    [QueryProperty(nameof(EndDate), nameof(EndDate))]
    public partial class WeatherPage : ContentPage
    {
        public WeatherPage(string roomName)
        {
            InitializeComponent();
            RoomName = roomName;
            // StartDate is yesterday at midnight and EndDate today at midnight, so the window
            // spans two calendar days.
            StartDate = DateTime.Now.Date.AddDays(-1);
            EndDate = DateTime.Now.Date;
            dtpDatePicker.MinDate = StartDate;
            dtpDatePicker.MaxDate = EndDate;
            // The condition must be set before the load below, which calls ToString on
            // SelectedItem.
            conditionPicker.SelectedItem = "All";
            // The load is not awaited, so the constructor returns before any data is filled in.
            _ = GetWeatherUpdateAsync();
        }       

        void OnShowClicked(object sender, EventArgs e)
        {
            // Clears the picker's text and shows the prompt each time before the sheet opens.
            dtpDatePicker.CustomText = string.Empty;
            dtpDatePicker.Text = "Select Date";
            pickerSheet.Show();
        }

        private void Condition_SelectionChanged(object sender, PickerSelectionChangedEventArgs e)
        {
            var login = SharedData.User;
            // When the picked date is today the latest items are used, waited on synchronously
            // through Result. Any other date uses the items stored for that date.
            TempCarousel.ItemsSource = dtpDatePicker.SelectedDate.Date.Equals(DateTime.Now.Date) ? TempCarouselItems.LatestWeatherItems(conditionPicker.SelectedItem.ToString(), login.CountryId, RoomName).Result : TempCarouselItems.WeatherItems(conditionPicker.SelectedItem.ToString(), RoomName, dtpDatePicker.SelectedDate.Date, login.CountryId);
        }

        private void DatePicker_DayElementLoading(object sender, DayElementLoadingArgs e)
        {
            // Builds the day from the shown month plus e.Day, to compare it with the allowed
            // window.
            var day = new DateTime(e.SelectedDate.Year, e.SelectedDate.Month, e.Day);
            // Days outside StartDate to EndDate are greyed out, and days inside get dark text.
            if (day < StartDate || day > EndDate)
            {
                e.BackgroundColor = Color.FromHex("#FAFAFA");
                e.TextColor = Color.DimGray;                
            }
            else
            {
                e.TextColor = Color.FromHex("#191d1d");
            }
        }

        private async void Picker_Closed(object sender, EventArgs e)
        {
            // Waits 100 ms before reading SelectedDate and rebuilding the views.
            await Task.Delay(100);
            Updates(dtpDatePicker.SelectedDate);
        }

        async Task GetWeatherUpdateAsync()
        {
            // Historical data is fetched only when App.HistoricalWeather is null or empty, and
            // later loads reuse it.
            if (App.HistoricalWeather == null || App.HistoricalWeather.Count == 0)
                await WeatherHistorical.GetWeatherHistoricalAsync();

            var login = SharedData.User;
            tabItem1.Content = new SFChart { Title = RoomName }.WeatherUpdates(RoomName, login.CountryId, conditionPicker.SelectedItem.ToString());
            // The second tab covers the 24 hours up to now, while the first passes only the
            // condition.
            tabItem2.Content = new SFChart { Title = RoomName }.WeatherUpdates(RoomName, login.CountryId, conditionPicker.SelectedItem.ToString(), DateTime.Now.AddDays(-1), DateTime.Now);
            TempCarousel.ItemsSource = await TempCarouselItems.LatestWeatherItems(conditionPicker.SelectedItem.ToString(), login.CountryId, RoomName);
            windSpeed.Points = WeatherHistorical.WindSpeedList(RoomName, login.CountryId);
            windGust.Points = WeatherHistorical.WindGustList(RoomName, login.CountryId);
        }

        void Updates(DateTime dateTime)
        {
            var login = SharedData.User;
            // Every view is cleared first. The 400 ms Wait then blocks the calling thread before
            // the rebuild.
            tabItem1.Content = null;
            tabItem2.Content = null;
            TempCarousel.ItemsSource = null;
            Task.Delay(400).Wait();
            tabItem1.Content = new SFChart { Title = RoomName }.WeatherUpdates(RoomName, login.CountryId, conditionPicker.SelectedItem.ToString(), dateTime);
            // The second tab spans from one day before dateTime up to dateTime.
            tabItem2.Content = new SFChart { Title = RoomName }.WeatherUpdates(RoomName, login.CountryId, conditionPicker.SelectedItem.ToString(), dateTime.AddDays(-1), dateTime);
            if (dateTime.Date.Equals(DateTime.Now.Date))
                TempCarousel.ItemsSource = TempCarouselItems.LatestWeatherItems(conditionPicker.SelectedItem.ToString(), login.CountryId, RoomName).Result;
            else
                TempCarousel.ItemsSource = TempCarouselItems.WeatherItems(conditionPicker.SelectedItem.ToString(), RoomName, dateTime, login.CountryId);
            // The wind series get dateTime first and the day before second.
            windSpeed.Points = WeatherHistorical.WindSpeedList(RoomName, login.CountryId, dateTime, dateTime.AddDays(-1));
            windGust.Points = WeatherHistorical.WindGustList(RoomName, login.CountryId, dateTime, dateTime.AddDays(-1));
        }
    }
}
