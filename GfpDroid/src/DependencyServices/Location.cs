/*
 * Android permission and location-service checks used before Bluetooth scanning and connecting,
 * registered with the Xamarin.Forms dependency service. Most decisions hinge on the Android major
 * version. Below 12, the location permission and location setting are checked and requested
 * through Xamarin.Essentials and Google Play services. From 12, the Bluetooth connect and scan
 * runtime permissions are used, and location is reported as granted or available without any
 * check. The nested Permissions classes supply those two Bluetooth permissions to
 * Xamarin.Essentials.
 */
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Droid.DependencyServices;
using NorvaTro.Gfp.Services;
using Android;
using Android.App;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.OS;
using Android.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

[assembly: Xamarin.Forms.Dependency(typeof(NorvaTro.Gfp.Droid.DependencyServices.Location))]
namespace NorvaTro.Gfp.Droid.DependencyServices
{
    /// <summary>
    /// Named Permissions, this class hides Xamarin.Essentials.Permissions inside this namespace, so
    /// the code below spells the Essentials permissions out in full and uses the short name for its
    /// own two.
    /// </summary>
    public class Permissions
    {
        /// <summary>
        /// Xamarin.Essentials permission for the Android BLUETOOTH_CONNECT permission, marked as
        /// requested at runtime; it is used only on Android 12 and later.
        /// </summary>
        public class BluetoothConnect : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions
                => new List<(string androidPermission, bool isRuntime)>
                {
                    ("android.permission.BLUETOOTH_CONNECT", true)
                }.ToArray();
        }

        /// <summary>
        /// Counterpart of BluetoothConnect for BLUETOOTH_SCAN, with the same runtime flag and the
        /// same version limit.
        /// </summary>
        public class BluetoothScan : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions
                => new List<(string androidPermission, bool isRuntime)>
                {
                    ("android.permission.BLUETOOTH_SCAN", true)
                }.ToArray();
        }
    }

    internal class Location : ILocation
    {
        #region ILocation Members

        public EventHandler<Permission> PermissionDenied
        {
            get;
            set;
        }

        public EventHandler<Permission> PermissionGranted
        {
            get;
            set;
        }

        /// <summary>
        /// Maps the app's own Permission value to a platform check. Each Bluetooth or location
        /// permission is only really checked on the Android versions that use it, and on the others
        /// Granted is returned without asking the system.
        /// </summary>
        public async Task<PermissionStatus> CheckPermission(Permission permission)
        {
            switch (permission)
            {
                case Permission.Location:
                    // Check permission
                    if (DeviceInfo.Version.Major < 12)
                    {
                        // Below Android 12 the when-in-use location level is the one checked, and
                        // background location is not consulted.
                        return await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
                    }
                    else
                    {
                        // No need to request permission. Permission is granted during installation.
                        Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Info_1,
                                    $"{permission} wordt niet ondersteund.");
                        return PermissionStatus.Granted;
                    }
                case Permission.Connecting:
                    // Check permission
                    if (DeviceInfo.Version.Major < 12)
                    {
                        // No need to request permission. Permission is granted during installation.
                        Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Info_1,
                                    $"{permission} wordt niet ondersteund.");
                        return PermissionStatus.Granted;
                    }
                    else
                    {
                        // From Android 12 the status comes from the nested BluetoothConnect
                        // permission rather than from the Essentials set.
                        return await Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.BluetoothConnect>();
                    }
                case Permission.Scanning:
                    // Check permission
                    if (DeviceInfo.Version.Major < 12)
                    {
                        // No need to request permission. Permission is granted during installation.
                        Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Info_1,
                                    $"{permission} wordt niet ondersteund.");
                        return PermissionStatus.Granted;
                    }
                    else
                    {
                        return await Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.BluetoothScan>();
                    }
                default:
                    Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Error_1,
                                $"{permission} wordt niet ondersteund.");
                    // Unknown, not Denied, is the result for an unmapped value, which is logged at
                    // error level.
                    return PermissionStatus.Unknown;
            }
        }

        /// <summary>
        /// Below Android 12 this asks Google Play services whether location is usable. An
        /// ApiException from the settings check counts as Disabled, and any other exception goes to
        /// the caller.
        /// </summary>
        public async Task<LocationStatus> CheckService()
        {
            if (DeviceInfo.Version.Major < 12)
            {
                LocationSettingsRequest.Builder locationSettingsRequestBuilder = new LocationSettingsRequest.Builder();
                SettingsClient settingsClient = LocationServices.GetSettingsClient(CrossCurrentActivity.Current.Activity);

                try
                {
                    LocationSettingsResponse locationSettingResponse = await settingsClient.CheckLocationSettingsAsync(locationSettingsRequestBuilder.Build());
                    // Only the IsLocationUsable flag of the returned states decides between
                    // Available and Disabled.
                    if (locationSettingResponse.LocationSettingsStates.IsLocationUsable)
                    {
                        return LocationStatus.Available;
                    }
                    else
                    {
                        return LocationStatus.Disabled;
                    }
                }
                catch (ApiException)
                {
                    return LocationStatus.Disabled;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Info_1,
                            $"Locatie service is niet benodigd voor het vinden van Bluetooth-haarden op Android SW {DeviceInfo.Version.Major}.");

                // Android 12 and later report Available without a query, matching the log message.
                return LocationStatus.Available;
            }
        }

        /// <summary>
        /// Mirrors CheckPermission but shows the system prompt where a permission applies; cases
        /// skipped for this Android version break out of the switch instead of returning.
        /// </summary>
        public async Task<PermissionStatus> RequestPermission(Permission permission)
        {
            switch (permission)
            {
                case Permission.Location:
                    // Check permission
                    if (DeviceInfo.Version.Major < 12)
                    {
                        // The Essentials request shows a system dialog, so it is run through
                        // MainThread to start the prompt from the UI thread whatever thread calls
                        // this method.
                        return await MainThread.InvokeOnMainThreadAsync(async () => await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>());
                    }
                    else
                    {
                        // No need to request permission. Permission is granted during installation.
                        Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Info_1,
                                    $"{permission} wordt niet ondersteund.");
                        break;
                    }
                case Permission.Connecting:
                    // Request permission
                    if (DeviceInfo.Version.Major < 12)
                    {
                        // No need to request permission. Permission is granted during installation.
                        Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Info_1,
                                    $"{permission} wordt niet ondersteund.");
                        break;
                    }
                    else
                    {
                        return await MainThread.InvokeOnMainThreadAsync(async () => await Xamarin.Essentials.Permissions.RequestAsync<Permissions.BluetoothConnect>());
                    }
                case Permission.Scanning:
                    // Request permission
                    if (DeviceInfo.Version.Major < 12)
                    {
                        // No need to request permission. Permission is granted during installation.
                        Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Info_1,
                                    $"{permission} wordt niet ondersteund.");
                        break;
                    }
                    else
                    {
                        return await MainThread.InvokeOnMainThreadAsync(async () => await Xamarin.Essentials.Permissions.RequestAsync<Permissions.BluetoothScan>());
                    }
                default:
                    Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Error_1,
                                $"{permission} wordt niet ondersteund.");
                    break;
            }

            // Reached through the break branches, so a permission this Android version does not
            // use is reported Granted, as in CheckPermission.
            return PermissionStatus.Granted;
        }

        /// <summary>
        /// Below Android 12 this asks Google Play services to check the location settings against a
        /// default LocationRequest. When they fail with a resolvable error, it starts the system
        /// dialog that lets the user turn location on.
        /// </summary>
        public async Task<EnableLocationStatus> RequestService()
        {
            if (DeviceInfo.Version.Major < 12)
            {
                LocationSettingsRequest.Builder locationSettingsRequestBuilder = new LocationSettingsRequest.Builder().AddLocationRequest(LocationRequest.Create());
                SettingsClient settingsClient = LocationServices.GetSettingsClient(CrossCurrentActivity.Current.Activity);

                try
                {
                    LocationSettingsResponse locationSettingResponse = await settingsClient.CheckLocationSettingsAsync(locationSettingsRequestBuilder.Build());
                    // Reaching this line means the settings check did not throw, so the settings
                    // already satisfy the request.
                    return EnableLocationStatus.Enabled;
                }
                catch (ApiException apiException)
                {
                    // Only a ResolvableApiException carries a resolution the user can act on;
                    // other API errors end as CannotRequestEnableLocation.
                    ResolvableApiException resolvableApiException = apiException as ResolvableApiException;
                    if (resolvableApiException is not null)
                    {
                        // Request code 0 is passed, and the dialog's outcome arrives later through
                        // the activity's result callback rather than being awaited here, so
                        // IntentResultSent only means the dialog was started.
                        resolvableApiException.StartResolutionForResult(CrossCurrentActivity.Current.Activity, 0);
                        return EnableLocationStatus.IntentResultSent;
                    }
                    else
                    {
                        return EnableLocationStatus.CannotRequestEnableLocation;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Info_1,
                            $"Locatie service is niet benodigd voor het vinden van Bluetooth-haarden op Android SW {DeviceInfo.Version.Major}.");

                // Android 12 and later skip the settings check and report Enabled directly.
                return EnableLocationStatus.Enabled;
            }
        }

        #endregion ILocation Members
    }
}
