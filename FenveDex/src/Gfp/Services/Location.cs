using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// Shared ILocation, used when the platform registers none: location is the platform's
    /// when-in-use permission, Bluetooth connecting and scanning need no runtime permission. The
    /// event handlers are shared by every instance, since callers make a new one on each use.
    /// </summary>
    public class Location : ILocation
    {
        static EventHandler<Permission> permissionDenied;
        static EventHandler<Permission> permissionGranted;

        public EventHandler<Permission> PermissionDenied { get => permissionDenied; set => permissionDenied = value; }

        public EventHandler<Permission> PermissionGranted { get => permissionGranted; set => permissionGranted = value; }

        public async Task<PermissionStatus> CheckPermission(Permission permission)
        {
            if (permission == Permission.Location)
            {
                return await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            }
            return PermissionStatus.Granted;
        }

        /// <summary>
        /// The platform reports a switched-off location service as a Disabled location permission.
        /// </summary>
        public async Task<LocationStatus> CheckService()
        {
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            return status == PermissionStatus.Disabled ? LocationStatus.Disabled : LocationStatus.Available;
        }

        /// <summary>
        /// Asks for the permission and tells the result through PermissionGranted or PermissionDenied.
        /// </summary>
        public async Task<PermissionStatus> RequestPermission(Permission permission)
        {
            PermissionStatus status = permission == Permission.Location
                                          ? await Permissions.RequestAsync<Permissions.LocationWhenInUse>()
                                          : PermissionStatus.Granted;

            (status == PermissionStatus.Granted ? PermissionGranted : PermissionDenied)?.Invoke(this, permission);
            return status;
        }

        /// <summary>
        /// No dialog can turn the location service on here; only its current state is reported.
        /// </summary>
        public async Task<EnableLocationStatus> RequestService()
        {
            return await CheckService() == LocationStatus.Available
                       ? EnableLocationStatus.Enabled
                       : EnableLocationStatus.CannotRequestEnableLocation;
        }
    }
}
