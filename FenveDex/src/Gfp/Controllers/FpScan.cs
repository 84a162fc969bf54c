/*
 * Discovers nearby fireplaces from Bluetooth LE advertisements and WiFi/IP discovery broadcasts,
 * and tracks the permission and adapter states that restrict that search. The shared instance
 * subscribes to adapter events in its constructor. Each handler forwards its payload through
 * Shared.ScheduledAction to a private overload, which builds a StoredFp and hands it to the
 * Fireplaces collection. A scan is a small state machine of Stopped, Starting, Scanning and
 * Stopping. StartScan and StopScan request transitions, a NetworkScheduler callback moves Starting
 * to Scanning and starts BLE discovery, and a one-shot timer ends the scan after scanTime seconds
 * and raises Scanned. Setters of the stored inputs to IsScanningLimited re-raise it, and
 * CheckNetworkStatus refreshes those inputs together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorvaTro.Gfp.Controllers.Gartavan;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using NorvaTro.NetworkDrivers.BleAdapter.EventArgs;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using Xamarin.Essentials;
using Xamarin.Forms;
using BleState = NorvaTro.NetworkDrivers.BleAdapter.Contracts.BluetoothState;

namespace NorvaTro.Gfp.Controllers
{
    public class FpScan : Data
    {
        #region Attributes

        /// <summary>
        /// Single shared instance. Creating it runs the constructor, which dereferences the BLE and
        /// WiFi driver lookups from DependencyService directly, so both drivers have to be
        /// registered before this type is first touched.
        /// </summary>
        public static FpScan Instance { get; } = new FpScan();

        /// <summary>
        /// Filter passed to StartDeviceDiscovery each time a BLE scan starts.
        /// </summary>
        private readonly byte[] bleScanFilter = { 0x31, 0x77, 0x40, 0x51, 0xFA }; // B807 filter

        private bool isBluetoothAuthorized;
        /// <summary>
        /// Internal scan state, changed only by RequestScanState, SetScanState and StopBleScan. It
        /// can lag behind the public Scanning flag, because StartScan and StopScan set that flag at
        /// once and change this state only when their scheduled work runs.
        /// </summary>
        private ScanState scanState = ScanState.Stopped;
        private BluetoothStateType bluetoothState;
        private bool isServiceWiFiEnabled;
        private bool hasConnectingPermission;
        private bool hasScanningPermission;
        /// <summary>
        /// Holds known and discovered fireplaces. Every discovery path ends in its UpdateNearby,
        /// UpdateIgnoreNearby or ResetNearby.
        /// </summary>
        private readonly Fireplaces fireplaces = new Fireplaces();
        public const int DefaultScanTime = 30;
        /// <summary>
        /// Id of the NetworkScheduler slot granted for the current BLE scan. It is recorded in
        /// BleScanScheduled and released by StopBleScan.
        /// </summary>
        private long schedulerId;
        private bool hasLocationPermission;
        private LocationStatus locationServiceStatus;
        private bool scanning;
        /// <summary>
        /// Scan length in seconds from the last StartScan. The timer is armed with scanTime * 1000
        /// ms, so the default of 30 gives 30000 ms.
        /// </summary>
        private int scanTime;
        /// <summary>
        /// Flag set of available channels, with bits OR-ed in and masked out by SetAdapterState.
        /// </summary>
        private FpType adapterSates;
        private readonly NetworkDrivers.BleAdapter.Contracts.IAdapter bleAdapter;
        private readonly NetworkDrivers.WiFiIpAdapter.Contracts.IAdapter wifiAdapter;
        /// <summary>
        /// One-shot timer that ends a timed scan. It is created unarmed and is armed or disarmed
        /// only through Change in RequestScanState and SetScanState.
        /// </summary>
        private readonly Timer scanTimer;

        /// <summary>
        /// Som van settings die het zoeken naar vuren beperken.
        /// </summary>
        public bool IsScanningLimited =>
            !HasConnectingPermission
            || !IsBluetoothAuthorized
            || AdapterSates < (FpType.Bluetooth | FpType.WiFi)
            || !HasScanningPermission
            || !HasLocationPermission
            || LocationServiceStatus == LocationStatus.Disabled
            || !IsWiFiAuthorized;

        #endregion attributes

        #region Events

        /// <summary>
        /// Raised from the timer callback after a timed scan has been stopped. A direct StopScan
        /// call does not raise it.
        /// </summary>
        public event EventHandler Scanned;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance has connecting permission.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has connecting permission; otherwise, <c>false</c>.
        /// </value>
        public bool HasConnectingPermission
        {
            get => hasConnectingPermission;
            set
            {
                // IsScanningLimited depends on this value, so it is re-raised only when
                // SetAndNotifyProperty reports a change.
                if (SetAndNotifyProperty(ref hasConnectingPermission, value))
                {
                    UpdatePropertyOnUi(nameof(IsScanningLimited));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has scanning permission.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has scanning permission; otherwise, <c>false</c>.
        /// </value>
        public bool HasScanningPermission
        {
            get => hasScanningPermission;
            set
            {
                if (SetAndNotifyProperty(ref hasScanningPermission, value))
                {
                    UpdatePropertyOnUi(nameof(IsScanningLimited));
                }
            }
        }

        /// <summary>
        /// Gets the nearby fireplaces (eg.
        /// </summary>
        /// <value>
        /// The nearby fireplaces.
        /// </value>
        public IEnumerable<IStoredFp> DiscoveredFireplaces => fireplaces.DiscoveredFireplaces;


        /// <summary>
        /// Gets the known fireplaces.
        /// </summary>
        /// <value>
        /// The known fireplaces.
        /// </value>
        public IEnumerable<IStoredFp> KnownFireplaces => fireplaces.KnownFireplaces;

        /// <summary>
        /// Gets a value indicating whether this instance is scanning.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is scanning; otherwise, <c>false</c>.
        /// </value>
        public bool Scanning
        {
            get => scanning;
            // Only StartScan and StopScan change this, and they do so synchronously, before their
            // scheduled work runs.
            private set => SetAndNotifyProperty(ref scanning, value);
        }

        /// <summary>
        /// Gets the adapter sates.
        /// </summary>
        /// <value>
        /// The adapter sates.
        /// </value>
        public FpType AdapterSates
        {
            get => adapterSates;
            private set
            {
                // Unlike most inputs, IsScanningLimited is re-raised on every set here, even when
                // the flags did not change.
                SetAndNotifyProperty(ref adapterSates, value);
                UpdatePropertyOnUi(nameof(IsScanningLimited));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has bluetooth service permission.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has bluetooth service permission; otherwise, <c>false</c>.
        /// </value>
        public bool IsBluetoothAuthorized
        {
            get => isBluetoothAuthorized;
            set
            {
                if (SetAndNotifyProperty(ref isBluetoothAuthorized, value))
                {
                    UpdatePropertyOnUi(nameof(IsScanningLimited));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has location service permission.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has location service permission; otherwise, <c>false</c>.
        /// </value>
        public bool HasLocationPermission
        {
            get => hasLocationPermission;
            set
            {
                // IsScanningLimited is re-raised on every set, including repeated checks that
                // return the same result.
                SetAndNotifyProperty(ref hasLocationPermission, value);
                UpdatePropertyOnUi(nameof(IsScanningLimited));
            }
        }

        /// <summary>
        /// Gets the state of the location service.
        /// </summary>
        /// <value>
        /// The state of the location service.
        /// </value>
        public LocationStatus LocationServiceStatus
        {
            get => locationServiceStatus;
            private set
            {
                if (SetAndNotifyProperty(ref locationServiceStatus, value))
                {
                    UpdatePropertyOnUi(nameof(IsScanningLimited));
                }
            }
        }

        /// <summary>
        /// Gets the state of the bluetooth service.
        /// </summary>
        /// <value>
        /// The state of the bluetooth service.
        /// </value>
        public BluetoothStateType BluetoothState
        {
            get => bluetoothState;

            // Set only by SetAdapterState for FpType.Bluetooth, from the driver's current state
            // rather than from the flag passed in.
            private set => SetAndNotifyProperty(ref bluetoothState, value);
        }

        /// <summary>
        /// Geeft true als alle aan WiFi gerelateerde adapters opstaan.
        /// </summary>
        /// <value>
        /// De WiFi is service enabled.
        /// </value>
        public bool IsServiceWiFiEnabled
        {
            get => isServiceWiFiEnabled;
            // Mirrors the WiFi bit, because SetAdapterState writes both in the same call.
            private set => SetAndNotifyProperty(ref isServiceWiFiEnabled, value);
        }

        /// <summary>
        /// Geeft true als de app toestemming heeft voor WiFi.
        /// </summary>
        /// <value> <c>true</c> if this instance has WiFi service permission.</value>
        public bool IsWiFiAuthorized => Device.RuntimePlatform == Device.iOS
                                                ? false            //Still no way to test on iPhone
                                                : true;

        #endregion properties

        #region Constructors

        internal FpScan()
        {
            // The adapter comes from the registered BLE driver. Advertisement events are not
            // hooked here; StartBleScan hooks them only while a scan runs.
            bleAdapter = DependencyService.Get<IBleDriver>().BluetoothLE.Adapter;

            // Runs on a thread-pool thread when the scan time expires. It stops the scan with
            // clearStatus false, so fireplaces found keep IsNearby. It then raises Scanned and
            // probes the WiFi fireplaces that are still not marked nearby.
            scanTimer = new Timer(_ =>

                            {
                                StopScan(false);
                                Scanned?.Invoke(this, System.EventArgs.Empty);
                                StartWiFiAliveCheck();
                            });
            wifiAdapter = DependencyService.Get<IWiFiDriver>().Adapter;
            // These adapter events are hooked once for the lifetime of the instance, and each
            // handler defers its work through Shared.ScheduledAction.
            wifiAdapter.OnWiFiStateChanged += WiFiIpNetworkChanged;
            wifiAdapter.WiFiIpAdapter.EvDiscoveryMessage += WiFiIpBroadcastReceived;
            bleAdapter.StateChanged += BleAdapterStateChanged;
            bleAdapter.OnException += BleAdapterExceptionOccured;
        }
        #endregion Constructors
        #region Methodes

        /// <summary>
        /// Initialises the fireplace collection that all discovery handlers write into.
        /// </summary>
        public void Init()
        {
            fireplaces.Init();
        }


        //  Xamarin.Forms applicatie is weer in beeld gekomen.

        public void OnResume()
        {
            // start van de services
            wifiAdapter.Start();
            // Broadcast discovery runs whenever the app is in the foreground, independent of the
            // scan state. Broadcasts that arrive outside a scan go through UpdateIgnoreNearby.
            wifiAdapter.WiFiIpAdapter.StartDiscovery();
        }

        //  De toepassing is niet langer het onderwerp van de gebruikersinteractie.

        public void OnSleep()
        {
            // Discovery is stopped before the adapter itself, the reverse of the order used in
            // OnResume.
            wifiAdapter.WiFiIpAdapter.StopDiscovery();
            wifiAdapter.Stop();
        }

        protected override void StartController()
        {
            base.StartController();
            // Starting the controller also starts the WiFi adapter and discovery, just as a resume
            // does.
            OnResume();
        }

        /// <summary>
        /// Veranderd de bestaande naam naar een nieuwe naam van een fireplace.
        /// </summary>
        /// <param name="fireplace">De fireplace.</param>
        internal void ChangeFireplaceName(IStoredFp fireplace)
        {
            // The collection is updated with the name already set on the passed object, so the
            // caller changes FireplaceName first.
            Shared.ScheduledAction(() =>
                                       {
                                           fireplaces.UpdateName(fireplace, fireplace.FireplaceName);
                                       });
        }

        /// <summary>
        /// Resolved on every access. When no ILocation is registered, a new Services.Location is
        /// created each time.
        /// </summary>
        internal ILocation LocationDependency => DependencyService.Get<ILocation>() ?? new Services.Location();

        /// <summary>
        /// Controleert de status van de bluetooth location service.
        /// </summary>
        public async Task CheckBluetoothLocationService()
        {
            // A Disabled status makes IsScanningLimited true.
            LocationServiceStatus = await LocationDependency.CheckService();
        }

        /// <summary>
        /// Controleert de status van communicatie kanalen.
        /// </summary>
        public async void CheckNetworkStatus()
        {
            // The Bluetooth authorization and power flags and the WiFi flag are refreshed
            // synchronously, before the first await.
            CheckBluetoothStates();
            SetAdapterState(wifiAdapter.AdapterState == AdapterState.WiFiAvailable, FpType.WiFi);

            // Permission checks run one after another. Because the method is async void, callers
            // cannot await it, and the permission properties update some time after the call
            // returns.
            PermissionStatus locationCheck = await LocationDependency.CheckPermission(Permission.Location);
            HasLocationPermission = locationCheck == PermissionStatus.Granted;
            // De location service heeft invloed op zowel bluetooth als de WiFi.
            await CheckBluetoothLocationService();

            PermissionStatus connectCheck = await LocationDependency.CheckPermission(Permission.Connecting);
            HasConnectingPermission = connectCheck == PermissionStatus.Granted;

            PermissionStatus scanCheck = await LocationDependency.CheckPermission(Permission.Scanning);
            HasScanningPermission = scanCheck == PermissionStatus.Granted;
        }

        /// <summary>
        /// Registreert een event voor wanneer een nieuwe fireplace ontdekt wordt.
        /// </summary>
        /// <param name="e">Het uitgevoerde event.</param>
        /// <param name="register">registreer of de-registreer het event</param>
        public void OnDiscoverFireplace(EventHandler<UpdateActionEventArgs<IStoredFp>> e, bool register = true)
        {
            // Unsubscribing with register false needs an equal delegate; a different one leaves
            // the existing subscription in place.
            if (register)
                fireplaces.OnDiscoverFireplace += e;
            else
                fireplaces.OnDiscoverFireplace -= e;
        }

        /// <summary>
        /// Registreert een event voor wanneer een fireplace is aangepast.
        /// </summary>
        /// <param name="e">Het uitgevoerde event.</param>
        /// <param name="register">registreer of de-registreer het event</param>
        public void OnUpdateFireplace(EventHandler<UpdateActionEventArgs<IStoredFp>> e, bool register = true)
        {
            if (register)
                fireplaces.OnUpdateFireplace += e;
            else
                fireplaces.OnUpdateFireplace -= e;
        }

        /// <summary>
        /// Verwijder een fireplace met mogelijke terugkoppeling via het events.
        /// </summary>
        /// <param name="fireplace">De fireplace.</param>
        public void RemoveFireplace(IStoredFp fireplace)
        {
            // Removal runs as a scheduled action, like the other collection changes in this class.
            Shared.ScheduledAction(() =>
                                       {
                                           fireplaces.Remove(fireplace);
                                       });
        }

        /// <summary>
        /// Vraag toestemming om te zoeken
        /// </summary>
        /// <returns>PermissionsStatus (Granted / Denied)</returns>
        public async Task<PermissionStatus> RequestAccessToConnecting()
        {
            // Only requests the permission. HasConnectingPermission is not updated here, so
            // CheckNetworkStatus must run afterwards to refresh IsScanningLimited.
            PermissionStatus status = await LocationDependency.RequestPermission(Permission.Connecting);

            return status;
        }

        /// <summary>
        /// Vraag toestemming om te zoeken
        /// </summary>
        /// <returns>PermissionsStatus (Granted / Denied)</returns>
        public async Task<PermissionStatus> RequestAccessToScanning()
        {
            // As with connecting, HasScanningPermission stays unchanged until CheckNetworkStatus
            // runs.
            PermissionStatus status = await LocationDependency.RequestPermission(Permission.Scanning);

            return status;
        }

        /// <summary>
        /// Vraag de location toestemming.
        /// </summary>
        /// <returns>Status van de toestemming (Granted | Denied)</returns>
        public async Task<PermissionStatus> RequestBluetoothLocationPermission()
        {
            // HasLocationPermission is not set here; the caller gets only the returned status.
            PermissionStatus locationCheck = await  LocationDependency.RequestPermission(Permission.Location);
            return locationCheck;
        }

        /// <summary>
        /// Vraagt toestemming om de location service te activeren.
        /// </summary>
        /// <returns>Het resultaat.</returns>
        public async Task<bool> RequestBluetoothLocationService()
        {
            EnableLocationStatus hasService = await LocationDependency.RequestService();
            // Any result other than CannotRequestEnableLocation counts as success.
            // LocationServiceStatus is not refreshed by this call.
            return hasService != EnableLocationStatus.CannotRequestEnableLocation;
        }

        /// <summary>
        /// Start scanning for nearby fireplaces.
        /// </summary>
        /// <param name="scanTime">indien aangeven wordt gescanned met de opgegeven tijd.</param>
        public void StartScan(int scanTime = DefaultScanTime)
        {
            // Flags are cleared only when no scan is running. A StartScan during a scan only
            // rearms the timer through RequestScanState.
            bool refresh = !Scanning;

            this.scanTime = scanTime;
            // Set at once so that callers see the scan immediately, while scanState changes only
            // when the scheduled action runs.
            Scanning = true;
            Shared.ScheduledAction(() =>
                                       {
                                           if (refresh)
                                           {
                                               foreach (IStoredFp fp in DiscoveredFireplaces)
                                               {
                                                   fp.IsNearby = fp.IsPairing = false;
                                               }
                                               foreach (IStoredFp fp in KnownFireplaces)
                                               {
                                                   fp.IsNearby = fp.IsPairing = false;
                                               }
                                           }
                                           // Example: from Stopped this moves to Starting, arms
                                           // the timer and queues a BLE scan request. During
                                           // Scanning it only rearms the timer and reprobes WiFi
                                           // fireplaces.
                                           RequestScanState(true);
                                       });
        }

        /// <summary>
        /// Stopt het scannen naar fireplaces.
        /// </summary>
        /// <param name="clearStatus">Indien true wordt de nearby en pairing status gewist.</param>
        public void StopScan(bool clearStatus = true)
        {
            Scanning = false;
            Shared.ScheduledAction(() =>
                                       {
                                           // The state machine is asked to stop before any flags
                                           // are cleared. From Scanning this disarms the timer and
                                           // begins StopBleScan; from Starting it goes straight to
                                           // Stopped.
                                           RequestScanState(false);
                                           // With clearStatus false, which is the timer's path,
                                           // IsNearby and IsPairing stay as they were found.
                                           if (clearStatus)
                                           {
                                               foreach (IStoredFp fp in DiscoveredFireplaces)
                                               {
                                                   fp.IsNearby = fp.IsPairing = false;
                                               }
                                               foreach (IStoredFp fp in KnownFireplaces)
                                               {
                                                   fp.IsNearby = fp.IsPairing = false;
                                               }
                                           }
                                       });
        }

        /// <summary>
        /// Vraag om enabling van de adapter.
        /// </summary>
        public void EnableAdapter(FpType fpType)
        {
            // The request runs as a scheduled action, and failures surface through InvokeOnError
            // rather than a return value.
            Shared.ScheduledAction(() => RequestEnableAdapter(fpType));
        }

        /// <summary>
        /// Opent het venster met de operating system settings om toestemming te geven voor bluetooth en wifi.
        /// </summary>
        /// <returns>De status van de toestemming.</returns>
        public int AuthorizeNetworkAdapter()
        {
            // Always returns 0. The settings page is opened on the main thread, and its outcome is
            // not observed here.
            Shared.ScheduledAction(() => { Device.BeginInvokeOnMainThread(AppInfo.ShowSettingsUI); });
            return 0;
        }

        /// <summary>
        /// Controllers the store favorite.
        /// </summary>
        internal void StoreFavorite(IStoredFp favorite)
        {
            // Moet eenduidig worden geregistreerd om de communicatie kanalen zo min mogenlijk te belasten.

            Shared.ScheduledAction(() =>
                                       {
                                           fireplaces.SetFavorite(favorite);
                                       });
        }

        #endregion methodes

        #region Event subscription methodes

        private void BleAdapterExceptionOccured(object sender, NetworkDrivers.BleAdapter.Exceptions.BleErrorCode e)
        {
            Shared.ScheduledAction(() =>
                                       {
                                           // The error argument is cast to Exception to read its
                                           // message, and the code and message are passed on
                                           // separately.
                                           BleAdapterException(e.ErrorCode, ((Exception) e).Message);
                                       });
        }

        private void BleAdapterException(BleErrorCode code, string message)
        {
            // Example: code C with message "M" is raised as ErrorCode.BluetoothException with the
            // text "C: M".
            InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.BluetoothException,string.Format("{0}: {1}", code, message)));
        }

        private void SetAdapterState(bool state, FpType type)
        {
            // Example: with Bluetooth|WiFi set, SetAdapterState(false, WiFi) leaves only
            // Bluetooth. Setting a bit that is already set leaves the value unchanged, but
            // IsScanningLimited is still re-raised.
            if (state)
            {
                AdapterSates |= type;
            }
            else
            {
                AdapterSates &= ~type;
            }

            switch (type)
            {
            case FpType.Bluetooth:
                // Transitional and unavailable driver states all map to Unknown; only On and Off
                // give a definite value.
                switch (DependencyService.Get<IBleDriver>().BluetoothLE.State)
                {
                case BleState.Unknown:
                case BleState.Unsupported:
                case BleState.Unauthorized:
                case BleState.TurningOn:
                case BleState.TurningOff:
                    BluetoothState = BluetoothStateType.Unknown;
                    break;

                case BleState.On:
                    BluetoothState = BluetoothStateType.Enabled;
                    break;

                case BleState.Off:
                    BluetoothState = BluetoothStateType.Disabled;
                    break;

                // Any other state value is logged as an error and treated as Unknown.
                default:
                    BluetoothState = BluetoothStateType.Unknown;
                    Logging.Log(this, 1, 0, $"{Component.Onbekend}", LogLevel.Error_1,
                            string.Format("{0} = {1} wordt niet ondersteund.", nameof(BluetoothState),
                            DependencyService.Get<IBleDriver>().BluetoothLE.State));
                    break;
                }
                break;
            case FpType.WiFi:
                IsServiceWiFiEnabled = state;
                break;
            // Types other than Bluetooth and WiFi have already changed the flag bits above; they
            // are only logged as unsupported here.
            default:
                Logging.Log(string.Empty, 1, 0, $"{Component.Onbekend}", LogLevel.Error_1,
                        string.Format("{0} {1} wordt niet ondersteund.", nameof(FpType), type));
                break;
            }
        }

        #endregion Event subscription methodes

        #region NetworkAdapter events

        private void BleAdapterStateChanged(object sender, BluetoothStateChanged e)
        {
            Shared.ScheduledAction(() =>
                                       {
                                           // The new state is forwarded to the overload that
                                           // refreshes the flags and restarts BLE discovery when
                                           // needed.
                                           BleAdapterStateChanged(e.NewState);
                                       });
        }

        /// <summary>
        /// Authorization is checked first. Without it, the Bluetooth flag is cleared whatever the
        /// adapter's power state; with it, the flag follows bleAdapter.IsOn. The return value is
        /// always 0.
        /// </summary>
        private int CheckBluetoothStates()
        {

            //  Instelling bluetooth service
            //  De service bluetooth is ingeschakeld met een access privilege.
            if (!DependencyService.Get<IBleDriver>().BluetoothLE.IsAuthorized)
            {
                SetAdapterState(false, FpType.Bluetooth);
                IsBluetoothAuthorized = false;
            }
            else
            {
                SetAdapterState(bleAdapter.IsOn, FpType.Bluetooth);
                IsBluetoothAuthorized = true;
            }

            return 0;
        }

        private void BleAdapterStateChanged(BleState bluetoothState)
        {
            // Flags are refreshed from the driver first, so the cases below start from the current
            // authorization.
            CheckBluetoothStates();

            switch (bluetoothState)
            {
            case BleState.On:
            case BleState.Off:
                if (bluetoothState == BleState.Off)
                {
                    // Turning off resets the nearby flags of Bluetooth fireplaces but leaves
                    // scanState alone, so a running scan resumes BLE discovery when the adapter
                    // comes back on.
                    fireplaces.ResetNearby(FpType.Bluetooth);
                    SetAdapterState(false, FpType.Bluetooth);
                }
                else
                {
                    // The flag is set, and BLE discovery is restarted during an active scan, only
                    // when the adapter also reports on. Other states get only the refresh above.
                    if (bleAdapter.IsOn)
                    {
                        SetAdapterState(true, FpType.Bluetooth);
                        if (scanState == ScanState.Scanning)
                        {
                            StartBleScan();
                        }
                    }
                }
                break;
            }
        }

        private void BleDeviceAdvertised(object sender, DeviceChanged e)
        {
            Shared.ScheduledAction(() =>
                                       {
                                           // Hooked only between StartBleScan and StopBleScan.
                                           BleDeviceAdvertised(e.Device);
                                       });
        }

        private void WiFiIpBroadcastReceived(object sender, DiscoveryServiceMessage e)
        {
            Shared.ScheduledAction(() =>
                                       {
                                           WiFiIpBroadcastReceivedHandler(e);
                                       });
        }

        private void WiFiIpNetworkChanged(object sender, bool state)
        {
            Shared.ScheduledAction(() =>
                                       {
                                           WiFiIpNetworkChanged(state);
                                       });
        }

        #endregion NetworkAdapter events

        #region NetworkAdapter event handlers

        /// <summary>
        /// Adverts are ignored once scanState has left Scanning, even if they were queued before it
        /// stopped.
        /// </summary>
        private void BleDeviceAdvertised(IDevice device)
        {
            // Note: This also needs to be found through scanning for UUID's and performed here,
            // as the device name does not need to be present in the advertised message.

            if (device == null || scanState != ScanState.Scanning)
                return;

            // The manufacturer-specific data record carries the type, pairing flag and name; only
            // bytes from index 5 on are read.
            AdvertisementRecord nameRecord = device.AdvertisementRecords.FirstOrDefault(
            x => x.Type == AdvertisementRecordType.CompleteManufacturerSpecificData
            );

            // Byte 6 equal to 1 marks pairing mode. A missing record, or one of 6 bytes or fewer,
            // gives false.
            bool isPairingMode = nameRecord?.Data.Length > 6 ? nameRecord.Data[6] == 1 : false;
            string name = device.Name;
            if (nameRecord?.Data.Length > 7)
            {
                // Bytes from index 7 to the end replace the advertised device name. Example: a
                // 12-byte record yields a 5-byte name.
                name = Shared.BytesToString((nameRecord.Data.Skip(7).Take((nameRecord.Data.Length) - 7).ToArray()));
            }

            Services.FireplaceType fireplaceType = Services.FireplaceType.NotDetected;
            uint interfaceId = 0;
            // Byte 5 packs the fireplace type in its high nibble and the interface id in its low
            // nibble, so 0x23 gives type 2 and interface 3. With no record, or fewer than 6 bytes,
            // the lifted null comparison is false and the defaults Gas and 1 apply.
            if (nameRecord?.Data.Length >= 6)
            {
                fireplaceType = (Services.FireplaceType)(Shared.GetByte(nameRecord.Data, 5) >> 4);
                interfaceId = (uint)(Shared.GetByte(nameRecord.Data, 5) & 0x0F);
            }
            else
            {
                fireplaceType = Services.FireplaceType.Gas;
                interfaceId = 1;
            }

            // StoredFp.Equals compares Bluetooth entries by Uuid, so repeated adverts from one
            // device compare equal whatever their name or RSSI.
            StoredFp fireplace = new StoredFp
            {
                FireplaceName = name,
                Uuid = device.Id,
                SignalStrength = (short) device.Rssi,
                IsNearby = true,
                IsPairing = isPairingMode,
                FpType = FpType.Bluetooth,
                FireplaceType = fireplaceType,
                InterfaceId = interfaceId,
            };

            fireplaces.UpdateNearby(fireplace);

            Logging.Log(this, 1, 0, $"{Component.Onbekend}", LogLevel.Info_1,
                    $"{nameof(BleDeviceAdvertised)}: Name={fireplace.FireplaceName}, UUID={fireplace.Uuid}, RSSI={device.Rssi}");
        }

        /// <summary>
        /// async void, so callers get no completion. Each branch asks only to enable an adapter
        /// that is not already on or available, and raises an error when the request returns false.
        /// </summary>
        private async void RequestEnableAdapter(FpType adapter)
        {
            switch (adapter)
            {
            case FpType.Bluetooth:
                if (!bleAdapter.IsOn)
                {
                    if (!await bleAdapter.RequestBluetoothOnAsync())
                    {
                        InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.EnableBluetoothFailed, string.Empty));
                    }
                    else
                    {
                        Logging.Log(this, 1, 0, $"{Component.WpfBle}", LogLevel.Info_1,
                                $"{nameof(RequestEnableAdapter)}: {nameof(FpType.Bluetooth)}");
                    }
                }
                break;
            case FpType.WiFi:
                if (wifiAdapter.AdapterState != AdapterState.WiFiAvailable)
                {
                    if (!await wifiAdapter.RequestAdapterConnectionAsync())
                    {
                        InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.EnableWiFiFailed, string.Empty));
                    }
                    else
                    {
                        Logging.Log(this, 1, 0, $"{Component.WpfWiFi}", LogLevel.Info_1,
                                $"{nameof(RequestEnableAdapter)}: {nameof(FpType.WiFi)}");
                    }
                }
                break;
            }
        }

        #endregion NetworkAdapter event handlers

        private void BleScanScheduleRequest()
        {
            // The callback receives the slot id, and BleScanScheduled decides whether to use or
            // release it.
            NetworkScheduler.RequestCallback((s, id) => BleScanScheduled(id), SchedulerPriority.QueueOnce);
        }

        private void BleScanScheduled(long id)
        {
            // The callback can arrive after the scan was stopped. Only while the state is still
            // Starting is the slot kept; otherwise it is completed at once.
            if (scanState == ScanState.Starting)
            {
                schedulerId = id;
                SetScanState(ScanState.Scanning);
                // scanState becomes Scanning before discovery starts, so BleDeviceAdvertised
                // accepts the first adverts.
                StartBleScan();
            }
            else
            {
                NetworkScheduler.Complete(id);
            }
        }

        private void StartBleScan()
        {
            // Nothing happens while the adapter is off. BleAdapterStateChanged calls this again
            // when the adapter turns on during a scan.
            if (bleAdapter.IsOn)
            {
                // Hooked before discovery starts so that early adverts are handled; StopBleScan
                // unhooks it.
                bleAdapter.DeviceAdvertised += BleDeviceAdvertised;
                bool start = bleAdapter.StartDeviceDiscovery(bleScanFilter);
                // A failed start is only logged; scanState stays Scanning and the timer still ends
                // the scan.
                if (!start)
                {
                    Logging.Log(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1,
                            $"{nameof(bleAdapter.StartDeviceDiscovery)} = {start}");
                }
            }
        }

        private async void StopBleScan()
        {
            // The id is copied before the await because BleScanScheduled may overwrite schedulerId
            // while the stop is still in progress.
            long id = schedulerId;
            bleAdapter.DeviceAdvertised -= BleDeviceAdvertised;
            await bleAdapter.StopScanningForDevicesAsync();
            NetworkScheduler.Complete(id);
            // Moves to Stopped only if no start was requested in the meantime.
            if (scanState == ScanState.Stopping)
            {
                SetScanState(ScanState.Stopped);
            }
        }

        private void WiFiIpBroadcastReceivedHandler(DiscoveryServiceMessage fp)
        {
            if (fp == null)
            {
                return;
            }

            // WiFi entries are matched by serial number in StoredFp.Equals, and IsNearby follows
            // the public Scanning flag.
            StoredFp fireplace = new StoredFp()
            {
                FireplaceName = fp.SystemNameBroadcast,
                SerialNr = fp.SerialNbr,
                IpAddress = fp.IpAddressFromMessage,
                SignalStrength = (short) fp.WifiSignalStrengthDB,
                IsNearby = Scanning,
                FpType = FpType.WiFi
            };
            // Every broadcast marks the fireplace as pairing, whether or not a scan is running.
            fireplace.IsPairing = true;

            Logging.Log(this, 1, 0, $"{Component.Onbekend}", LogLevel.Info_1, $"{nameof(WiFiIpBroadcastReceivedHandler)}: Name={fireplace.FireplaceName}, SerialNr={fireplace.SerialNr} IP={fp.IpAddress}");

            // Outside a scan the entry is stored through UpdateIgnoreNearby, with IsNearby false
            // from the initializer.
            if (Scanning)
            {
                fireplaces.UpdateNearby(fireplace);
            }
            else
            {
                fireplaces.UpdateIgnoreNearby(fireplace);
            }
        }

        private void WiFiIpNetworkChanged(bool enabled)
        {
            // When WiFi comes up, the flag is set and, during a scan, discovery restarts and
            // fireplaces not yet nearby are probed. When it goes down, the flag is cleared, WiFi
            // nearby flags are reset and discovery stops.
            if (enabled)
            {
                SetAdapterState(true, FpType.WiFi);
                if (scanState == ScanState.Scanning)
                {
                    //restart netwerk scanning
                    wifiAdapter.WiFiIpAdapter.StartDiscovery();
                    StartWiFiAliveCheck();
                }
            }
            else
            {
                SetAdapterState(false, FpType.WiFi);
                fireplaces.ResetNearby(FpType.WiFi);
                wifiAdapter.WiFiIpAdapter.StopDiscovery();
            }
        }

        private void StartWiFiAliveCheck()
        {
            // Probing is skipped only when the adapter is Disabled; every other state still
            // probes.
            if (wifiAdapter.AdapterState != AdapterState.Disabled)
            {
                // Only WiFi fireplaces not yet marked nearby are probed. Each gets its own
                // GfpAliveCheck, and a reply arrives in WifiFireplaceAlive.
                foreach (IStoredFp fp in fireplaces.WiFiFireplaces.Where(x => x.IsNearby == false))
                {
                    GfpAliveCheck alive = new GfpAliveCheck(fp);
                    alive.OnAlive += WifiFireplaceAlive;
                    alive.CheckAlive();
                }
            }
        }

        private void WifiFireplaceAlive(object sender, FpAliveEventArgs e)
        {
            Shared.ScheduledAction(() =>
                                       {
                                           // A reply marks the fireplace nearby and pairing, just
                                           // as a broadcast received during a scan would.
                                           e.Fp.IsNearby = true;
                                           e.Fp.IsPairing = true;
                                           fireplaces.UpdateNearby(e.Fp);
                                       });
        }

        /// <summary>
        /// Picks a transition from the current scanState and the requested direction. Example:
        /// Stopped plus true gives Starting, Starting plus false gives Stopped, Scanning plus false
        /// gives Stopping, and a stop while Stopped or Stopping changes nothing.
        /// </summary>
        private void RequestScanState(bool state)
        {
            switch (scanState)
            {
            case ScanState.Stopped:
                if (state)
                {
                    SetScanState(ScanState.Starting);
                }
                break;
            case ScanState.Starting:
                if (!state)
                {
                    SetScanState(ScanState.Stopped);
                }
                else
                {
                    // A repeated start while waiting for the scheduler rearms the timer, so
                    // scanTime counts again from now.
                    scanTimer.Change(scanTime * 1000, -1);
                }
                break;
            case ScanState.Scanning:
                if (state)
                {
                    scanTimer.Change(scanTime * 1000, -1);
                    // A restart during a running scan extends it and probes WiFi fireplaces again;
                    // BLE discovery keeps running.
                    StartWiFiAliveCheck();
                }
                else
                {
                    SetScanState(ScanState.Stopping);
                    // The timer is disarmed so that it does not fire after an explicit stop.
                    scanTimer.Change(-1, -1);
                }
                break;
            case ScanState.Stopping:
                if (state)
                {
                    // A start asked for while stopping moves straight to Starting; the running
                    // StopBleScan then leaves the state as it is.
                    SetScanState(ScanState.Starting);
                }
                break;
            }
        }

        /// <summary>
        /// Stores a state along with its side effects; Stopped and Scanning only store the value.
        /// </summary>
        private void SetScanState(ScanState state)
        {
            switch (state)
            {
            case ScanState.Stopped:
                scanState = ScanState.Stopped;
                break;
            case ScanState.Starting:
                // WiFi fireplaces are probed immediately, while BLE waits for a scheduler slot.
                if (wifiAdapter.AdapterState != AdapterState.Disabled)
                {
                    StartWiFiAliveCheck();
                }
                // Stored before the scheduler request, so a callback that runs at once still sees
                // Starting.
                scanState = ScanState.Starting;
                // Armed here, so the scan length counts from the start request, not from when BLE
                // discovery actually begins.
                scanTimer.Change(scanTime * 1000, -1);
                BleScanScheduleRequest();
                break;
            case ScanState.Scanning:
                scanState = ScanState.Scanning;
                break;
            case ScanState.Stopping:
                scanState = ScanState.Stopping;
                // StopBleScan is async void; it returns at its first await and sets Stopped later.
                StopBleScan();
                break;
            }
        }
    }
}
