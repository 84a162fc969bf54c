/*
 * Holds the weather state a view binds to: a status, the icon text and temperature shown, and a
 * list of WeatherModel entries. The three scalar properties raise PropertyChanged only when the
 * new value differs, so assigning the same value again causes no binding update. The list is
 * created once in the constructor and has no change notification, so adding or removing items does
 * not by itself refresh bindings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using NorvaTro.Gfp.Hmi.Model;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    public enum WeatherStatus
    {
        Unknown,
        Available,
        Unavailable
    }

    public class WeatherViewModel : INotifyPropertyChanged
    {
        public WeatherStatus WeatherStatus
        {
            set
            {
                if (value != weatherStatus)
                {
                    weatherStatus = value;
                    OnPropertyChanged(nameof(WeatherStatus));
                }
            }
            get
            {
                return weatherStatus;
            }
        }

        public string WeatherIcon
        {
            set
            {
                if (value != weatherIcon)
                {
                    weatherIcon = value;
                    OnPropertyChanged(nameof(WeatherIcon));
                }
            }
            get
            {
                return weatherIcon;
            }
        }

        public double WeatherTemp
        {
            set
            {
                if (value != weatherTemp)
                {
                    weatherTemp = value;
                    OnPropertyChanged(nameof(WeatherTemp));
                }
            }
            get
            {
                return weatherTemp;
            }
        }

        public IList<WeatherModel> WeatherModel { get; }

        /// <summary>
        /// Starts in the hyphenated form IconBase converts: showers-day becomes
        /// BackgroundShowersDay.png.
        /// </summary>
        private string weatherIcon = "showers-day";
        private double weatherTemp;
        private WeatherStatus weatherStatus;

        public WeatherViewModel()
        {
            weatherStatus = WeatherStatus.Unknown;
            WeatherModel = new List<WeatherModel>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
