using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// Platform service for the permissions and the location service that finding fireplaces
    /// needs; registered with the DependencyService, <see cref="Location"/> is the shared fallback.
    /// </summary>
    public interface ILocation
    {
        EventHandler<Permission> PermissionDenied { get; set; }

        EventHandler<Permission> PermissionGranted { get; set; }

        Task<PermissionStatus> CheckPermission(Permission permission);

        Task<LocationStatus> CheckService();

        Task<PermissionStatus> RequestPermission(Permission permission);

        Task<EnableLocationStatus> RequestService();
    }

    /// <summary>
    /// The permissions asked for: location, and connecting to and scanning for Bluetooth devices.
    /// </summary>
    public enum Permission
    {
        Location,
        Connecting,
        Scanning
    }

    /// <summary>
    /// Whether the device's location service is usable.
    /// </summary>
    public enum LocationStatus
    {
        Disabled,
        Available
    }

    /// <summary>
    /// Outcome of asking to turn the location service on.
    /// </summary>
    public enum EnableLocationStatus
    {
        Enabled,
        IntentResultSent,
        CannotRequestEnableLocation
    }
}
