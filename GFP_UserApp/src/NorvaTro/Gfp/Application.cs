/*
 * Coordinates the app's lifecycle, navigation stack, active fireplace controller and error
 * handling through one static entry point. The static constructor initialises storage, attaches
 * error and permission handlers, and starts the scanner. Initialize, Sleep and Resume move
 * AppState between Running and Sleeping, and each acts only from the expected prior state.
 * StartGfp produces the controller, stores it in Gfp and subscribes to its events; GfpStopped
 * removes those subscriptions, cleans up the middleware and clears Gfp. Pages are shown through
 * ShowView, which gives each page a logo title and two toolbar items, and ReplaceView then trims
 * the stack down to the new page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Hmi.Views;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Diagnostics = NorvaTro.Valbetra.Languages.Diagnostics;

namespace NorvaTro.Gfp
{
    /// <summary>
    /// Contains information about the Application. See the 
    /// <see href="https://learn.microsoft.com/en-us/dotnet/api/xamarin.forms.application">Application</see> class for more information.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// AddToolbarIcons adds exactly this many items, in index order. The two index constants
        /// must stay below the count and match that order, because ToolbarItems is indexed directly
        /// elsewhere.
        /// </summary>
        const int TOOLBAR_ICON_COUNT = 2;
        const int TOOLBAR_ICON_INDEX_MAINTENANCE = 0;
        const int TOOLBAR_ICON_INDEX_ACCESSLEVEL = 1;
        /// <summary>
        /// These three values are passed to SetSuperUserPasswords in the static constructor.
        /// </summary>
        internal const string DealerCode = "DEALER_CODE_PLACEHOLDER";
        internal const string DealerPlusCode = "DEALER_PLUS_CODE_PLACEHOLDER";
        internal const string OemCode = "OEM_CODE_PLACEHOLDER";
        /// <summary>
        /// Initialize compares the stored language setting to these codes by exact, case-sensitive
        /// string equality. For example, "de" is used as is, while "en-GB" or "DE" is replaced by
        /// "en".
        /// </summary>
        static readonly string[] LANGUAGES = new string[] { "cs", "da", "de", "el", "en", "es", "fr", "he", "hu", "it", "nb", "nl", "pl", "pt", "ro", "ru", "tr" };
        const string uriCall = "tel:";
        const string uriMail = "mailto:";
        const string uriSurf = "http://";

        /// <summary>
        /// Looked up through DependencyService on every access and never cached. Unlike Location
        /// and Popup, there is no fallback when no platform implementation is registered.
        /// </summary>
        public static IBleDriver BleDriver => DependencyService.Get<IBleDriver>();
        public static event EventHandler GfpInstanceProduced;
        public static event EventHandler GfpInstanceCleared;
        internal static event EventHandler AccessLevelChanged;
        /// <summary>
        /// Written only by Initialize, Resume and Sleep. StartGfp, Resume and Sleep read it to
        /// decide whether to act.
        /// </summary>
        internal static Controllers.State AppState { get; private set; }
        internal static Assembly Assembly => typeof(App).GetTypeInfo().Assembly;
        public static string DisplayName => "GFP User";
        /// <summary>
        /// Computed once, from the version of the assembly that contains App.
        /// </summary>
        public static string DisplayVersion { get; } = $"{Assembly.GetName().Version}";
        internal static Controllers.FpScan FpScan => Controllers.FpScan.Instance;
        /// <summary>
        /// Assigned in StartGfp and set back to null in GfpStopped. Callers such as ResetController
        /// and OnControllersError dereference it without a null check.
        /// </summary>
        public static Controllers.Gfp Gfp { get; private set; }
        internal static CultureInfo Language => Thread.CurrentThread.CurrentUICulture;
        /// <summary>
        /// When no platform implementation is registered, each access builds a new
        /// Services.Location. Handlers attached to one returned object are then not on the next
        /// one.
        /// </summary>
        public static ILocation Location => DependencyService.Get<ILocation>() ?? new Services.Location();
        /// <summary>
        /// Null when the main page is not a Main. Navigation and Views are then null too, which the
        /// ?. operators below absorb.
        /// </summary>
        internal static Main MainControl => Xamarin.Forms.Application.Current.MainPage as Main;
        internal static INavigation Navigation => MainControl?.Detail.Navigation;
        internal static IDictionary<string, object> Properties => Xamarin.Forms.Application.Current.Properties;
        internal static ResourceDictionary Resources => Xamarin.Forms.Application.Current.Resources;
        public static IPopup Popup => DependencyService.Get<IPopup>() ?? new Popup();
        public static IWiFiDriver WiFiDriver => DependencyService.Get<IWiFiDriver>();
        /// <summary>
        /// The navigation stack is ordered from the root page first to the visible page last.
        /// </summary>
        internal static IEnumerable<Xamarin.Forms.Page> Views => Navigation?.NavigationStack;

        /// <summary>
        /// Initializes the <see cref="Application"/> class
        /// </summary>
        static Application()
        {
            // Services start.
            GfpStorage.Init(OnServicesError);

            // A negative result only produces an Info_2 log entry; startup continues.
            if (GfpStorage.Settings.SetSuperUserPasswords(DealerCode, DealerPlusCode, OemCode) < 0)
            {
                Logging.Log(0, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_2, "Een of meerdere opgegeven super user wachtwoorden zijn null of leeg.");
            }

            // Scheduler errors go to the same handler as storage errors, so both share one logging
            // policy.
            NetworkScheduler.OnError += OnServicesError;

            // Controllers start.
            FpScan.OnError += OnControllersError;

            // This subscribes to a static event, so GfpStopped runs for whichever controller
            // instance stops.
            Controllers.Gfp.OnStopped += GfpStopped;

            // The returned status is ignored. The handler it installs refreshes the maintenance
            // icon on every page in Views.
            RegisterInterfacePropertyMaintenanceExpired();

            // A denied Location, Connecting or Scanning permission clears the matching FpScan
            // flag. Any other permission value is logged as Critical and changes no flag.
            Location.PermissionDenied += (_, permission) =>
            {
                switch (permission)
                {
                    case Permission.Location:
                        FpScan.HasLocationPermission = false;
                        break;
                    case Permission.Connecting:
                        FpScan.HasConnectingPermission = false;
                        break;
                    case Permission.Scanning:
                        FpScan.HasScanningPermission = false;
                        break;
                    default:
                        Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, $"{permission} wordt niet ondersteund.");
                        break;
                }

                // Marshalled to the main thread. Authorisation is requested again only when the
                // visible page is exactly a Warning, because IsLastView compares exact types.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (IsLastView<Warning>()) FpScan.AuthorizeNetworkAdapter();
                });
            };
            // A granted permission only sets the flag. Unlike the denied path, it does not trigger
            // a new authorisation request.
            Location.PermissionGranted += (_, permission) =>
            {
                switch (permission)
                {
                    case Permission.Location:
                        FpScan.HasLocationPermission = true;
                        break;
                    case Permission.Connecting:
                        FpScan.HasConnectingPermission = true;
                        break;
                    case Permission.Scanning:
                        FpScan.HasScanningPermission = true;
                        break;
                    default:
                        Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, $"{permission} wordt niet ondersteund.");
                        break;
                }
            };

            // Called last, after every handler above is attached, so errors and permission events
            // raised during Init already reach them.
            FpScan.Init();
        }

        internal static void Call(string value)
        {
            OpenUri($"{uriCall}{value}");
        }
        internal static void CloseMenu(Type type)
        {
            MainControl?.CloseMenu(type);
        }
        /// <summary>
        /// The prompt runs on the UI thread. The handler is invoked, with a null sender, only when
        /// the chosen text equals ActionSheetTrue. Any other result, including the empty string
        /// ShowPrompt returns after an exception, skips it.
        /// </summary>
        internal static void ConfirmHandler(string message, EventHandler handler, System.EventArgs e = null)
        {
            // Note: Using the UI thread to show a prompt must be supported.
            InvokeOnUiThread(async (s, _) =>
            {
                if (await ShowPrompt(message) == Translations.ActionSheetTrue)
                {
                    Invoke(handler, e);
                }
            });
        }
        /// <summary>
        /// Same flow as the non-generic overload, except that e is passed through unchanged and may
        /// be the default value of T.
        /// </summary>
        internal static void ConfirmHandler<T>(string message, EventHandler<T> handler, T e = default)
        {
            // Note: Using the UI thread to show a prompt must be supported.
            InvokeOnUiThread(async (s, _) =>
            {
                if (await ShowPrompt(message) == Translations.ActionSheetTrue)
                {
                    Invoke(handler, e);
                }
            });
        }
        /// <summary>
        /// Does nothing when no controller instance exists.
        /// </summary>
        internal static void Connect()
        {
            Gfp?.Start();
        }
        /// <summary>
        /// Extension on a stored fireplace. The middleware is initialised before the controller is
        /// produced. Gfp is assigned before GfpInstanceProduced fires, so subscribers can already
        /// read it. The stack is replaced by a new Control page. Returns 0 only when AppState is
        /// Running and Middleware.Start returns 0; on -1 the instance and the view change remain in
        /// place.
        /// </summary>
        internal static int StartGfp(this IStoredFp selectedFp)
        {
            // Start a middleware instance.
            Middleware.Init();

            Controllers.Gfp.Produce(selectedFp);

            // Set the instance reference for other classes.
            Gfp = Controllers.Gfp.Instance;

            // Notify shell.
            GfpInstanceProduced?.Invoke();

            // These subscriptions are removed again in GfpStopped, which relies on Gfp still being
            // set at that point.
            Gfp.OnError += OnControllersError;
            Gfp.OnGfpStateUpdated += GfpStateUpdated;

            // With no view argument, a new Control is created through its parameterless
            // constructor and becomes the only page.
            ReplaceView<Control>();

            // Initialize sets Running before it reaches StartGfp, so that path passes this check;
            // a call while Sleeping logs at Info_2 and returns -1.
            if (AppState == Controllers.State.Running)
            {
                // Middleware start.
                if (Middleware.Start() == 0)
                {
                    return 0;
                }
                else
                {
                    Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, "De middleware kan niet gestart worden.");

                    return -1;
                }
            }
            else
            {
                Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_2, $"{nameof(AppState)} '{AppState}' wordt niet ondersteund. Verwachting: '{Controllers.State.Running}'.");

                return -1;
            }
        }
        /// <summary>
        /// The guard returns only when the state is already Running, so a repeated call does
        /// nothing. A call in any other state, including Sleeping, switches to Running and
        /// continues.
        /// </summary>
        internal static void Initialize()
        {
            // Change app state to active.
            if (AppState == Controllers.State.Running)
                return;
            AppState = Controllers.State.Running;

            // Start scanning.
            FpScan.Start();

            // Everything below is queued on the UI thread. Initialize returns before the culture
            // and the first view have been chosen.
            InvokeOnUiThread((s, e) =>
            {
                // A code missing from LANGUAGES is logged at Info and replaced by "en" before any
                // CultureInfo is built.
                string currentLanguage = GfpStorage.Settings.Language;
                // CheckCurrentLanguage: The language is supported.
                if (!LANGUAGES.Any(supportedLanguage => supportedLanguage == currentLanguage))
                {
                    // The system language is defaulted to 'en'.
                    Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info, $"De systeemtaal wordt niet ondersteund. Taalcode: {currentLanguage}.");
                    currentLanguage = "en";
                }

                // The same culture is applied to both resource classes and to the UI culture that
                // the Language property reads. If building it throws either caught exception, "en"
                // is tried once. If that also fails, the failure is logged as Critical and the
                // earlier cultures stay in effect.
                try
                {
                    CultureInfo culture = new CultureInfo(currentLanguage);
                    Diagnostics.Culture = culture;
                    Translations.Culture = culture;
                    Thread.CurrentThread.CurrentUICulture = culture;
                }
                catch (CultureNotFoundException)
                {
                    try
                    {
                        CultureInfo culture = new CultureInfo("en");
                        Diagnostics.Culture = culture;
                        Translations.Culture = culture;
                        Thread.CurrentThread.CurrentUICulture = culture;
                    }
                    catch (CultureNotFoundException cnfe)
                    {
                        Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, $"{cnfe}");
                    }
                    catch (ArgumentNullException ane)
                    {
                        Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, $"{ane}. Let op! Het maken van een lege {nameof(CultureInfo)} duidt op een groot probleem.");
                    }
                }
                catch (ArgumentNullException)
                {
                    try
                    {
                        CultureInfo culture = new CultureInfo("en");
                        Diagnostics.Culture = culture;
                        Translations.Culture = culture;
                        Thread.CurrentThread.CurrentUICulture = culture;
                    }
                    catch (CultureNotFoundException cnfe)
                    {
                        Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, $"{cnfe}");
                    }
                    catch (ArgumentNullException ane)
                    {
                        Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, $"{ane}. Let op! Het maken van een lege {nameof(CultureInfo)} duidt op een groot probleem.");
                    }
                }

                // Started without awaiting it, so view selection below goes ahead at once.
                Hmi.Controls.Shared.SetSKPaintTypefaceAsync();

                // On the first launch of this build, the WiFi adapter authorization popup is triggered.
                if (VersionTracking.IsFirstLaunchForCurrentBuild)
                {
                    // IsFirstLaunchForCurrentBuild, from Xamarin.Essentials, is true only on the
                    // first launch of the installed build number.
                    DependencyService.Get<IWiFiDriver>().Adapter.TriggerAuthorizationPopup();
                }

                // Select first favorite fp.
                var selectedFp = FpScan.KnownFireplaces.FirstOrDefault(x => x.IsFavorite);
                // A Gfp instance exists.
                if (Gfp != null)
                {
                    // An existing controller is resumed and the stack is replaced by a Control
                    // page, without producing a new instance.
                    Gfp.ResumeConnection();
                    ReplaceView<Control>();
                }
                // No instance exists.
                else
                {
                    // Only the first favourite in KnownFireplaces order is used when several are
                    // marked.
                    if (selectedFp != null)
                    {
                        if (StartGfp(selectedFp) < 0)
                        {
                            Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, "De Gfp-instantie kan niet gestart worden.");
                        }
                    }
                    // No favorites are known.
                    else
                    {
                        // Fireplaces becomes the only page. Pairing is pushed on top of it only
                        // when no fireplace is known at all.
                        ReplaceView<Hmi.Views.Fireplaces>();
                        // No known fireplaces available.
                        if (!FpScan.KnownFireplaces.Any())
                        {
                            ShowView<Pairing>();
                        }
                    }
                }
            });
        }
        /// <summary>
        /// The sender is always null, and a null e becomes EventArgs.Empty. The handler itself must
        /// not be null here.
        /// </summary>
        internal static void Invoke(this EventHandler handler, System.EventArgs e = null)
        {
            handler.Invoke(null, e ?? System.EventArgs.Empty);
        }
        internal static void Invoke<T>(this EventHandler<T> handler, T e = default)
        {
            handler.Invoke(null, e);
        }
        /// <summary>
        /// Each non-null handler is posted separately to the main thread; null entries are skipped
        /// without error.
        /// </summary>
        internal static void InvokeMultipleOnUiThread(params EventHandler[] handlers)
        {
            foreach (var handler in handlers)
            {
                if (handler == null)
                    continue;
                InvokeOnUiThread(handler);
            }
        }
        /// <summary>
        /// The one-argument call inside the lambda resolves to the Invoke extension above, so the
        /// sender is null and a null e becomes EventArgs.Empty. A null handler is tolerated.
        /// </summary>
        internal static void InvokeOnUiThread(this EventHandler handler, System.EventArgs e = null)
        {
            Device.BeginInvokeOnMainThread(() => { handler?.Invoke(e); });
        }
        internal static void InvokeOnUiThread<T>(this EventHandler<T> handler, T e = default)
        {
            Device.BeginInvokeOnMainThread(() => { handler?.Invoke(e); });
        }
        /// <summary>
        /// With the class constraint, == compares references, so an overloaded equality operator on
        /// T is not used.
        /// </summary>
        internal static bool IsNull<T>(this T sender) where T : class
        {
            return sender == null;
        }
        internal static void Mail(string value)
        {
            OpenUri($"{uriMail}{value}");
        }
        /// <summary>
        /// Creates the page through the type's parameterless constructor. The single-argument
        /// ShowView overload is chosen, which adds the title and toolbar and then pushes the page.
        /// </summary>
        internal static void MenuClosed(Type type)
        {
            ShowView(Activator.CreateInstance(type) as Xamarin.Forms.Page);
        }
        /// <summary>
        /// Pops only the visible page, without animation, on the UI thread.
        /// </summary>
        internal static void RemoveView()
        {
            InvokeMultipleOnUiThread(async (s, e) =>
            {
                await Navigation.PopAsync(false);
            });
        }
        /// <summary>
        /// Pops every page above the root, without animation, on the UI thread.
        /// </summary>
        internal static void RemoveViews()
        {
            InvokeMultipleOnUiThread(async (s, e) =>
            {
                await Navigation.PopToRootAsync(false);
            });
        }
        /// <summary>
        /// Pushes the view, or a new T when view is null. Once queued on the UI thread, every page
        /// except the last is removed, and that remaining page is passed to handler.
        /// </summary>
        internal static void ReplaceView<T>(T view = null, EventHandler<Xamarin.Forms.Page> handler = null) where T : Xamarin.Forms.Page
        {
            ShowView(view, null, (_, views) =>
            {
                // Note: Views are removed and only the current view is triggered.
                RemoveViewsAndHandleCurrentView(views, handler);
            });
        }
        /// <summary>
        /// Raises the event with a null sender and EventArgs.Empty, and only when it has
        /// subscribers.
        /// </summary>
        internal static void RequestAppAccess()
        {
            if (AccessLevelChanged is null)
                return;

            AccessLevelChanged.Invoke();
        }
        /// <summary>
        /// Resets the controller data for <paramref name="e"/>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal static void ResetController(object sender, ResetFlags e)
        {
            // FireplaceMode switches the fireplace off and Itc triggers ResetGfp; every other flag
            // is forwarded to ResetData. Gfp must be non-null when this runs.
            switch (e)
            {
                case ResetFlags.FireplaceMode:
                    Gfp.Fireplace.FireplaceMode.Value = FireplaceMode.Off;
                    break;
                case ResetFlags.Itc:
                    Gfp.FenveDex.ResetGfp();
                    break;
                default:
                    Gfp.FenveDex.ResetData(e);
                    break;
            }
        }
        /// <summary>
        /// Acts only from Sleeping. Without a controller, Pairing is pushed only if Fireplaces is
        /// the visible page and no fireplace is known. On platforms other than Android, the visible
        /// page's BindableModel is started again here.
        /// </summary>
        internal static void Resume()
        {
            // State must be Sleep, else corrupt or redundant data exchange.
            if (AppState != Controllers.State.Sleeping)
                return;

            // Change app state.
            AppState = Controllers.State.Running;

            // Start scanning.
            FpScan.OnResume();

            // A Gfp instance exists.
            if (Gfp != null)
            {
                // Mirrors PauseConnection in Sleep, so the connection paused on sleep is picked up
                // again.
                Gfp.ResumeConnection();
            }
            // No instance exists.
            else
            {
                // IsLastView needs an exact type match, so a page derived from Fireplaces does not
                // qualify.
                if (IsLastView<Hmi.Views.Fireplaces>() && !FpScan.KnownFireplaces.Any())
                {
                    ShowView<Pairing>();
                }
            }

            // On Android the page is automatically resumed by Xamarin.Forms libraries.
            if (Device.RuntimePlatform != Device.Android)
            {
                (Views?.LastOrDefault().BindingContext as BindableModel)?.Start();
            }
        }
        /// <summary>
        /// Persists the shared Properties dictionary of the running Xamarin.Forms application.
        /// </summary>
        internal static async Task SaveProperties()
        {
            await Xamarin.Forms.Application.Current.SavePropertiesAsync();
        }
        /// <summary>
        /// A null title becomes Translations.Info. The popup is shown on the main thread and the
        /// caller does not wait for it.
        /// </summary>
        internal static void ShowPopup(string message, string title = null)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Popup.ShowAsync(title ?? Translations.Info, message);
            });
        }
        /// <summary>
        /// Registers the controller interface for property: IsMaintenanceExpired.
        /// </summary>
        /// <returns>Return value 0 indicates success. Return value -1 indicates an error.</returns>
        static int RegisterInterfacePropertyMaintenanceExpired()
        {
            // Whenever IsMaintenanceExpired changes, the maintenance icon is recalculated for
            // every page in the stack, not only the visible one.
            Middleware.Interfaces.FenveDex.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Middleware.Interfaces.FenveDex.IsMaintenanceExpired))
                {
                    foreach (var view in Views)
                    {
                        UpdateToolbarIconMaintenance(view);
                    }
                }
            };

            return 0;
        }
        /// <summary>
        /// Updates the toolbar icon based on GFP connection state.
        /// </summary>
        /// <param name="view">The view for wich the icon changes.</param>
        /// <returns>Return value 0 indicates success. Return value -1 indicates an error.</returns>
        static int UpdateToolbarIconMaintenance(Xamarin.Forms.Page view)
        {
            // Checks the controller's static Instance rather than the Gfp property. The code
            // expects the page to already hold the items added by AddToolbarIcons.
            if (NorvaTro.Gfp.Controllers.Gfp.Instance != null)
            {
                // The current view is a Fireplaces instance: the maintenance icon must not be shown.
                if (view is Hmi.Views.Fireplaces)
                {
                    // On a Fireplaces page the icon is always cleared while a controller exists,
                    // and the method then returns -1.
                    view.ToolbarItems[TOOLBAR_ICON_INDEX_MAINTENANCE].IconImageSource = null;
                    // This early return skips the icon choice that depends on the maintenance
                    // flag.
                    return -1;
                }

                // The current view is a Control instance: the maintenance icon may be shown.
                view.ToolbarItems[TOOLBAR_ICON_INDEX_MAINTENANCE].IconImageSource = Middleware.Interfaces.FenveDex.IsMaintenanceExpired ? "iconToolbarOnderhoud.png" : null;
            }
            else
            {
                // There is no connection: the maintenance icon must not be shown.
                view.ToolbarItems[TOOLBAR_ICON_INDEX_MAINTENANCE].IconImageSource = null;
            }

            // Reached both when no controller exists and when the icon was set from
            // IsMaintenanceExpired.
            return 0;
        }
        /// <returns>Return value 0 indicates success. Return value -1 indicates an error.</returns>
        static int AddToolbarIcons(Xamarin.Forms.Page view)
        {
            // Items are appended, so indexes 0 and 1 point at these items only if the page had no
            // toolbar items before the call. Only the maintenance item gets a Clicked handler.
            for (int index = 0; index < TOOLBAR_ICON_COUNT; index++)
            {
                ToolbarItem menuItem = new ToolbarItem();

                if (index.Equals(TOOLBAR_ICON_INDEX_MAINTENANCE))
                    menuItem.Clicked += (sender, e) =>
                    {
                        // A null icon counts as empty, so tapping the item while no icon is shown
                        // does nothing.
                        if (menuItem.IconImageSource?.IsEmpty ?? true)
                            return;

                        // Prevents pushing a second MaintenanceExpired page on top of one that is
                        // already open.
                        if(view is MaintenanceExpired)
                            return;

                        ShowView<MaintenanceExpired>();
                    };

                view.ToolbarItems.Add(menuItem);
            }

            // Assigned from string literals through FileImageSource's implicit conversion. It
            // stays null for User, so that level shows no icon.
            FileImageSource accessLevelIcon = default;

            // An access level outside the listed cases is logged at Info_2 and returns -1. This
            // happens before the access icon is set and before the maintenance icon is refreshed.
            switch (GfpStorage.Settings.AccessLevel)
            {
                case AccessLevel.Dealer:
                    accessLevelIcon = "iconAccessLevelDealer.png";
                    break;
                case AccessLevel.DealerPlus:
                    accessLevelIcon = "iconAccessLevelExpert.png";
                    break;
                case AccessLevel.Oem:
                    accessLevelIcon = "iconAccessLevelOEM.png";
                    break;
                case AccessLevel.Odm:
                    accessLevelIcon = "iconAccessLevelODM.png";
                    break;
                case AccessLevel.User:
                    break;
                default:
                    {
                        string message = $"{nameof(GfpStorage.Settings.AccessLevel)} is {GfpStorage.Settings.AccessLevel}.";
                        Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_2, message);

                        return -1;
                    }
            }

            // The access-level icon goes on the second item, at index 1.
            view.ToolbarItems[TOOLBAR_ICON_INDEX_ACCESSLEVEL].IconImageSource = accessLevelIcon;

            // Sets the maintenance icon straight away, so a new page reflects the current
            // controller and maintenance state.
            UpdateToolbarIconMaintenance(view);

            return 0;
        }
        /// <summary>
        /// Shows a <paramref name="view"/> on top of the navigation stack.
        /// </summary>
        /// <typeparam name="T">T is object type of <paramref name="view"/>.</typeparam>
        /// <param name="view">Is the view shown</param>
        internal static void ShowView<T>(T view) where T : Xamarin.Forms.Page
        {
            // The title view and toolbar items are set on the calling thread; only the push is
            // queued on the UI thread. With no Navigation, the awaited task is already complete
            // and nothing is pushed.
            NavigationPage.SetTitleView(view, new LogoTitle());
            AddToolbarIcons(view);

            InvokeOnUiThread(async (s, e) =>
            {
                await (Navigation?.PushAsync(view, false) ?? Task.CompletedTask);
            });
        }
        /// <summary>
        /// Shows a <paramref name="view"/> and optionally handles <paramref name="views"/> and/or <paramref name="sheetHandler"/>.
        /// </summary>
        /// <typeparam name="T">T is object type of <paramref name="view"/>.</typeparam>
        /// <param name="view">Is the view shown</param>
        /// <param name="views">The relevant views for performing an action.</param>
        /// <param name="handler">The specified action for relevant <paramref name="views"/>.</param>
        /// <param name="sheetHandler">The specified action for the action sheet dialog.</param>
        internal static void ShowView<T>(T view = null, IEnumerable<Xamarin.Forms.Page> views = null, EventHandler<IEnumerable<Xamarin.Forms.Page>> handler = null, EventHandler sheetHandler = null) where T : Xamarin.Forms.Page
        {
            // A null view is replaced by a new T from its parameterless constructor, so T must
            // have one.
            view = view ?? Activator.CreateInstance<T>();
            ShowView(view);

            // Views is read here, at call time, and the two callbacks below are queued on the UI
            // thread after the push.
            views = views ?? Views;
            InvokeMultipleOnUiThread(
               (s, e) => { handler?.Invoke(views); },
               (s, e) => { sheetHandler?.Invoke(); }
           );
        }
        /// <summary>
        /// Acts only from Running. The controller connection and the scanner are paused, and on
        /// platforms other than Android the visible page's BindableModel is stopped.
        /// </summary>
        internal static void Sleep()
        {
            // State must be Active, else corrupt or redundant data exchange.
            if (AppState != Controllers.State.Running)
                return;

            // Change application state.
            AppState = Controllers.State.Sleeping;
            // The ?. skips the pause when no controller exists; the scanner is paused either way.
            Gfp?.PauseConnection();
            // Counterpart of FpScan.OnResume in Resume.
            FpScan.OnSleep();

            // On Android the page is automatically deactivated by Xamarin.Forms libraries.
            if (Device.RuntimePlatform != Device.Android)
            {
                (Views?.LastOrDefault().BindingContext as BindableModel)?.Stop();
            }
        }
        internal static void Surf(string value)
        {
            OpenUri($"{uriSurf}{value}");
        }
        /// <summary>
        /// The index is found with IndexOf, which uses Equals. Add inserts only absent values, and
        /// Remove deletes only the first match. For example, with [a, b], adding b leaves it
        /// unchanged and removing a gives [b]. Other actions are ignored, and exceptions are logged
        /// as Critical.
        /// </summary>
        internal static void UpdateObservableValues<T>(this ObservableCollection<T> values, UpdateActionEventArgs<T> e)
        {
            int index = values.IndexOf(e.Value);
            try
            {
                switch (e.Action)
                {
                    case UpdateAction.Add:
                        {
                            if (index < 0)
                            {
                                values.Add(e.Value);
                            }
                            break;
                        }
                    case UpdateAction.Remove:
                        {
                            if (0 <= index)
                            {
                                values.RemoveAt(index);
                            }
                            break;
                        }
                }
            }
            catch (Exception exc)
            {
                Logging.Log(values, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, $"{exc}");
            }
        }
        /// <summary>
        /// Returns the page nearest the root that is assignable to T, or null when none exists or
        /// Views is null.
        /// </summary>
        static T FirstView<T>() where T : Xamarin.Forms.Page
        {
            return Views?.OfType<T>().FirstOrDefault();
        }
        /// <summary>
        /// Each state update that reports Connected synchronises the fireplace clock again.
        /// </summary>
        static void GfpStateUpdated(object sender, System.EventArgs e)
        {
            if (Gfp?.GfpState == GfpState.Connected)
            {
                Gfp.FenveDex.SyncRealtimeClock();
            }
        }
        /// <summary>
        /// Unsubscribes while Gfp is still set, raises GfpInstanceCleared before clearing it, and
        /// only then cleans up the middleware and drops the reference.
        /// </summary>
        static void GfpStopped(object sender, System.EventArgs e)
        {
            Gfp.OnError -= OnControllersError;
            Gfp.OnGfpStateUpdated -= GfpStateUpdated;

            GfpInstanceCleared?.Invoke();

            if (Middleware.CleanUp() < 0)
            {
                Logging.Log(string.Empty, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_2, "De middleware kan niet opgeruimd worden.");
            }

            Gfp = null;
        }
        /// <summary>
        /// Compares exact runtime types, so a page derived from T makes this return false.
        /// </summary>
        static bool IsLastView<T>() where T : Xamarin.Forms.Page
        {
            return typeof(T) == Views?.LastOrDefault().GetType();
        }
        /// <summary>
        /// Returns the page nearest the top that is assignable to T, or null.
        /// </summary>
        static T LastView<T>() where T : Xamarin.Forms.Page
        {
            return Views?.OfType<T>().LastOrDefault();
        }
        /// <summary>
        /// AccessLevelMismatch, ShowFireplaces and NotPaired all leave Fireplaces as the only page,
        /// and UnreachableHost does the same with PairingDisconnected. Other codes show a popup or
        /// are only logged; unlisted codes are logged as Critical.
        /// </summary>
        static void OnControllersError(object sender, ControllersErrorCodeEventArgs e)
        {
            switch (e.ErrorCode)
            {
                case Controllers.ErrorCode.AccessLevelMismatch:
                    ReplaceView<Hmi.Views.Fireplaces>();
                    break;
                case Controllers.ErrorCode.WriteBeforeRead:
                    Logging.Log(sender, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, e.Message);
                    break;
                case Controllers.ErrorCode.ShowFireplaces:
                    ReplaceView<Hmi.Views.Fireplaces>();
                    Logging.Log(sender, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_2, e.Message);
                    break;
                case Controllers.ErrorCode.InvalidInput:
                    ShowPopup(Translations.InvalidInput);
                    break;
                case Controllers.ErrorCode.FireplaceControlDisabled:
                    ShowPopup(Translations.UnavailableFireplace, Translations.Info);
                    break;
                case Controllers.ErrorCode.UnreachableHost:
                    ReplaceView<PairingDisconnected>();
                    break;
                case Controllers.ErrorCode.ResetDataComplete:
                    // Compares the enum's underlying values, so every level whose value is at
                    // least Dealer's counts as dealer or higher.
                    bool isDealerOrHigher = GfpStorage.Settings.AccessLevel >= AccessLevel.Dealer;

                    Gfp.FenveDex.UpdateConfigurationRequest(isDealerOrHigher);
                    ShowPopup(Translations.Successful, Translations.Reset);
                    break;
                case Controllers.ErrorCode.NotPaired:
                    ReplaceView<Hmi.Views.Fireplaces>();
                    break;
                case Controllers.ErrorCode.RtcNotSynchronized:
                    // The current local time is formatted with the "g" pattern in the UI culture
                    // held by Language.
                    Logging.Log(sender, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info, string.Format(Translations.ClockUpdateMessage, DateTime.Now.ToString("g", Language)));
                    break;
                case Controllers.ErrorCode.ThermostatProgramCorrupted:
                    ShowPopup(Translations.ThermostatProgramCorruptMessage, Translations.ThermostatProgramCorruptTitle);
                    break;
                case Controllers.ErrorCode.BluetoothException:
                    Logging.Log(sender, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, e.Message);
                    break;
                default:
                    Logging.Log(sender, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, e.Message);
                    break;
            }
        }
        /// <summary>
        /// Failed delete, insert, select and update operations are logged as Critical, prefixed
        /// with their code. FileEmpty is logged at Info_2 with its code, and any other code at
        /// Info_2 with the message only.
        /// </summary>
        static void OnServicesError(object sender, ServicesErrorCodeEventArgs e)
        {
            switch (e.ErrorCode)
            {
                case Services.ErrorCode.DeleteFailed:
                case Services.ErrorCode.InsertFailed:
                case Services.ErrorCode.SelectFailed:
                case Services.ErrorCode.UpdateFailed:
                    Logging.Log(sender, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, $"{e.ErrorCode}: {e.Message}");
                    break;
                case Services.ErrorCode.FileEmpty:
                    Logging.Log(sender, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_2, $"{e.ErrorCode}: {e.Message}");
                    break;
                default:
                    Logging.Log(sender, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_2, e.Message);
                    break;
            }
        }
        /// <summary>
        /// Opens the URI through Xamarin.Essentials Launcher. Exceptions raised by the call are
        /// logged as Critical together with the URI text.
        /// </summary>
        static void OpenUri(string value)
        {
            try
            {
                Launcher.OpenAsync(value);
            }
            catch (Exception e)
            {
                Logging.Log(e, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, $"{value}");
            }
        }
        /// <summary>
        /// Removes pages from the root side while more than one remains, and on platforms other
        /// than Android stops each removed page's BindableModel. For example, [Fireplaces,
        /// Settings, Control] loses Fireplaces, then Settings, leaving Control.
        /// </summary>
        static void RemoveViewsAndHandleCurrentView(IEnumerable<Xamarin.Forms.Page> views, EventHandler<Xamarin.Forms.Page> handler = null)
        {
            Xamarin.Forms.Page lastView = null;

            // CheckOutStandingPagesAvailable: There are already pages on the stack?
            while (1 < views?.Count())
            {
                // The last page of the stack must be the first page in the sequence.
                lastView = views?.FirstOrDefault();
                // Leaves the loop when the sequence yields no page.
                if (lastView.IsNull())
                    break;

                // The page must be deactivated explicitly.
                if (Device.RuntimePlatform != Device.Android)
                {
                    (lastView.BindingContext as BindableModel)?.Stop();
                }

                // The loop condition depends on this removal showing up in the views sequence on
                // the next Count.
                Navigation.RemovePage(lastView);
            }

            // The page left after the loop is passed to the handler, but only when both the page
            // and the handler exist.
            lastView = views?.FirstOrDefault();
            // The shown view is the only/last view.
            if (!lastView.IsNull() && handler != null)
            {
                handler.Invoke(lastView);
            }
        }
        /// <summary>
        /// Offers the ActionSheetTrue and ActionSheetFalse choices. Returns the chosen text, or the
        /// initial empty string when showing the prompt throws, which is logged with the title.
        /// </summary>
        static async Task<string> ShowPrompt(string title)
        {
            string result = string.Empty;

            try
            {
                result = await Popup.ShowAsync(title, new string[] { Translations.ActionSheetTrue, Translations.ActionSheetFalse });
            }
            catch (Exception e)
            {
                Logging.Log(e, 2u, 0u, $"{Component.Onbekend}", LogLevel.Critical, title);
            }

            return result;
        }
    }
}
