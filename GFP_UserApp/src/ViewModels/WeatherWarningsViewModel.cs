/*
 * Exposes three flags a view can bind to: whether the device has internet access, whether the
 * location service reports available, and whether the when-in-use location permission is granted.
 * The constructor starts the check, and it can be called again to refresh the flags. Each flag
 * raises PropertyChanged only when its value changes. The setters are private, so the check is the
 * only way the flags change.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Essentials;
using Xamarin.Forms;

using NorvaTro.Gfp.Services;

using Location = NorvaTro.Gfp.Services.Location;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    public class WeatherWarningsViewModel : INotifyPropertyChanged
    {
        public bool IsNetworkAccessInternet
        {
            private set
            {
                if (value != isNetworkAccessInternet)
                {
                    isNetworkAccessInternet = value;
                    OnPropertyChanged();
                }
            }
            get
            {
                return isNetworkAccessInternet;
            }
        }

        public bool IsLocationServiceEnabled
        {
            private set
            {
                if (value != isLocationServiceEnabled)
                {
                    isLocationServiceEnabled = value;
                    OnPropertyChanged();
                }
            }
            get
            {
                return isLocationServiceEnabled;
            }
        }
        public bool IsLocationPermissionGranted
        {
            private set
            {
                if (value != isLocationPermissionGranted)
                {
                    isLocationPermissionGranted = value;
                    OnPropertyChanged();
                }
            }
            get
            {
                return isLocationPermissionGranted;
            }
        }

        private bool isNetworkAccessInternet;
        private bool isLocationServiceEnabled;
        private bool isLocationPermissionGranted;

        public WeatherWarningsViewModel()
        {
            CheckInternetLocationServiceAndLocationPermission();
        }

        /// <summary>
        /// The constructor returns before the awaited checks complete, so both location flags read
        /// false until they finish and raise their notifications.
        /// </summary>
        public async void CheckInternetLocationServiceAndLocationPermission()
        {
            IsNetworkAccessInternet = Connectivity.NetworkAccess == NetworkAccess.Internet;

            ILocation location = new Location();
            // A platform ILocation registered with DependencyService takes precedence; the shared
            // Location instance is used only when Get returns null.
            ILocation iLocation = DependencyService.Get<ILocation>() ?? location;
            bool result = await iLocation.CheckService() == LocationStatus.Available;
            IsLocationServiceEnabled = result;

            PermissionStatus permissionStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            IsLocationPermissionGranted = permissionStatus == PermissionStatus.Granted;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName]string propertyName = default)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
