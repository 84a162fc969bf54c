/*
 * Hosts the Xamarin.Forms app in an Android activity. OnCreate initialises the current-activity
 * plugin, Xamarin.Essentials and Forms, adjusts the process culture, then loads App. The culture
 * adjustment runs through HebrewFix, which calls CorrectLanguage and falls back to the "en"
 * culture when that throws one of the caught exceptions. OnStart attaches an AppDomain
 * unhandled-exception handler that passes the exception text to Log, and OnStop detaches it.
 * Permission results are first forwarded to Xamarin.Essentials; each recognised Android permission
 * is then translated to a Gfp.Services.Permission and raised on the ILocation service's granted or
 * denied callback.
 */
namespace NorvaTro.Gfp.Droid
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.OS;
    using Android.Runtime;
    using Gfp.Design;
    using Gfp.Services;
    using Java.Util;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;
    using Permission = Android.Content.PM.Permission;

    /// <summary>Starting point for running the app.</summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <inheritdoc/>
        protected override void OnCreate(Bundle? bundle)
        {
            base.OnCreate(bundle);
            this.Window.SetNavigationBarColor(new Android.Graphics.Color(this.GetColor(Resource.Color.navigationBarColor)));

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, bundle);

            Xamarin.Essentials.Platform.Init(this, bundle);
            Forms.Init(this, bundle);
            // The culture is set after Forms.Init and before LoadApplication, so App is
            // constructed under the culture chosen here.
            HebrewFix();
            this.LoadApplication(new App());
        }

        /// <summary>Temporary Fix for Hebrew users.</summary>
        private void HebrewFix()
        {
            // Each catch below sets both the current culture and the UI culture to "en". If that
            // also fails, the exception is only logged and the culture is left as it was.
            try
            {
                this.CorrectLanguage();
            }
            catch (CultureNotFoundException)
            {
                try
                {
                    CultureInfo newCulture = CultureInfo.GetCultureInfo("en");
                    CultureInfo.CurrentCulture = newCulture;
                    CultureInfo.CurrentUICulture = newCulture;
                }
                catch (CultureNotFoundException ex)
                {
                    string.Empty.Log(4, 0, $"{Component.Onbekend}", LogLevel.Error_1, $"{ex}");
                }
                catch (ArgumentNullException ex)
                {
                    string.Empty.Log(4, 0, $"{Component.Onbekend}", LogLevel.Error_1, $"{ex}. Let op! Het maken van een lege {nameof(CultureInfo)} duidt op een groot probleem.");
                }
            }
            catch (ArgumentNullException)
            {
                try
                {
                    CultureInfo newCulture = CultureInfo.GetCultureInfo("en");
                    CultureInfo.CurrentCulture = newCulture;
                    CultureInfo.CurrentUICulture = newCulture;
                }
                catch (CultureNotFoundException ex)
                {
                    string.Empty.Log(4, 0, $"{Component.Onbekend}", LogLevel.Error_1, $"{ex}");
                }
                catch (ArgumentNullException ex)
                {
                    string.Empty.Log(4, 0, $"{Component.Onbekend}", LogLevel.Error_1, $"{ex}. Let op! Het maken van een lege {nameof(CultureInfo)} duidt op een groot probleem.");
                }
            }
            catch (Java.Util.MissingResourceException)
            {
                // MissingResourceException comes from Java's ISO3Language when the locale has no
                // three-letter language code, so a locale that cannot be identified also falls
                // back to "en".
                try
                {
                    CultureInfo newCulture = CultureInfo.GetCultureInfo("en");
                    CultureInfo.CurrentCulture = newCulture;
                    CultureInfo.CurrentUICulture = newCulture;
                }
                catch (CultureNotFoundException ex)
                {
                    string.Empty.Log(4, 0, $"{Component.Onbekend}", LogLevel.Error_1, $"{ex}");
                }
                catch (ArgumentNullException ex)
                {
                    string.Empty.Log(4, 0, $"{Component.Onbekend}", LogLevel.Error_1, $"{ex}. Let op! Het maken van een lege {nameof(CultureInfo)} duidt op een groot probleem.");
                }
            }
        }

        /// <summary>
        /// Changes the language if a system language is used is not supported.
        /// Hebbrew, for example, is not supported by Xamarin.
        /// </summary>
        private void CorrectLanguage()
        {
            // Reads the device's display locale through Java; for Hebrew, ISO3Language returns
            // "heb".
            Locale locale = Locale.GetDefault(Locale.Category.Display);
            // Only "heb" is handled; any other language leaves the culture untouched.
            switch (locale.ISO3Language)
            {
                case "heb":
                    string.Empty.Log(4, 0, $"{Component.Onbekend}", LogLevel.Info_1, $"De systeemtaal wordt niet ondersteund. Taalcode: {locale.Language}.");

                    // If "he" is not available, CultureNotFoundException propagates to HebrewFix,
                    // which falls back to "en".
                    CultureInfo newCulture = CultureInfo.GetCultureInfo("he");
                    CultureInfo.CurrentCulture = newCulture;
                    CultureInfo.CurrentUICulture = newCulture;
                    break;
            }
        }

        /// <inheritdoc/>
        protected override void OnStart()
        {
            base.OnStart();
            // Subscribing here and removing the handler in OnStop keeps at most one subscription
            // from this activity at a time. Without the removal, each restart would add another
            // handler, and every exception would be logged repeatedly.
            AppDomain.CurrentDomain.UnhandledException += this.LogUnhandledException;
        }

        /// <inheritdoc/>
        protected override void OnStop()
        {
            AppDomain.CurrentDomain.UnhandledException -= this.LogUnhandledException;
            base.OnStop();
        }

        /// <inheritdoc/>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // https://docs.microsoft.com/en-us/xamarin/essentials/permissions?WT.mc_id=DT-MVP-5000058&tabs=windows#permissions-1
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // permissions and grantResults are parallel arrays, so index i pairs a permission name
            // with its result. For example, ["android.permission.BLUETOOTH_SCAN"] with [Granted]
            // raises PermissionGranted(Scanning).
            for (int i = 0; i < permissions.Length; ++i)
            {
                Gfp.Services.Permission permission;
                switch (permissions[i])
                {
                    case "android.permission.ACCESS_FINE_LOCATION":
                        permission = Gfp.Services.Permission.Location;
                        break;
                    case "android.permission.BLUETOOTH_CONNECT":
                        permission = Gfp.Services.Permission.Connecting;
                        break;
                    case "android.permission.BLUETOOTH_SCAN":
                        permission = Gfp.Services.Permission.Scanning;
                        break;
                    default:
                        // Unrecognised names are logged and skipped, so no callback is raised for
                        // them.
                        this.Log(4, 0, $"{Component.Onbekend}", LogLevel.Info_1, $"{permissions[i]} wordt niet ondersteund.");
                        continue; // Ignore this permission.
                }

                if (grantResults[i] == Permission.Granted)
                {
                    // The ILocation implementation is resolved on each call; ?.Invoke means
                    // nothing happens when no handler is attached.
                    DependencyService.Get<ILocation>().PermissionGranted?.Invoke(permission);
                }
                else if (grantResults[i] == Permission.Denied)
                {
                    DependencyService.Get<ILocation>().PermissionDenied?.Invoke(permission);
                }
                else
                {
                    // Any result other than Granted or Denied is logged as an error and raises no
                    // callback.
                    this.Log(4, 0, $"{Component.Onbekend}", LogLevel.Error_1, $"{permissions[i]} = {grantResults[i]} wordt niet ondersteund.");
                }
            }

            // The base call comes last, after Essentials and the ILocation callbacks have seen the
            // results.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private void LogUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logs the exception object's string form, which for an Exception includes its type,
            // message and stack trace.
            this.Log(4, 0, $"{Component.Onbekend}", LogLevel.Error_1, $"{e.ExceptionObject}");
        }
    }
}
