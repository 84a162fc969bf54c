/*
 * Drives one fireplace over Wi-Fi. The constructor builds seven data parts, registers them in
 * DataControllers, and subscribes to discovery broadcasts, adapter state, room changes, FenveDex
 * errors and the connection's state and error events. GfpConnect checks the adapter and the stored
 * IP address, then starts ITCConnection. When the connection reports Connected, a scheduled hello
 * validates the device, and OnValidateConnectedGfp marks it connected and stores it. Disconnects,
 * unreachable hosts and errors flow back into ConnectionError and Disconnected, most of them
 * wrapped in NorvaTro.Gfp.Controllers.Shared.ScheduledAction. GfpDispose removes each subscription
 * made in the constructor.
 */
using System;

using Xamarin.Forms;

using NorvaTro.Gfp.Services;
using NorvaTro.Gfp.Controllers.Gartavan;

using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

using WiFiConnectionState = NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.ConnectionState;
using NorvaTro.Gfp.EventArguments;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    /// <summary>
    /// Gartavan fireplace controller; owns the data parts, the shared connection and the Wi-Fi and
    /// discovery event subscriptions, all released in GfpDispose.
    /// </summary>
    internal class Gfp : Controllers.Gfp
    {
        #region GfpConstructor
        internal const int RefreshControllerTime = 1000;

        /// <summary>
        /// Static, so one connection object is shared by every Gfp instance. Each constructor
        /// replaces it with a new connection for its own serial number and subscribes to that one.
        /// </summary>
        public static ITCConnection ITCConnection;

        /// <summary>
        /// Resolved once in the constructor and kept so that GfpDispose unsubscribes from the same
        /// adapter instance and WiFiIpNetworkChanged can read its state.
        /// </summary>
        private readonly IAdapter wifiAdapter;
        #endregion

        #region Constructor
        /// <summary>
        /// Every part added to DataControllers is refreshed together when FenveDex reports
        /// ResetDataComplete.
        /// </summary>
        internal Gfp(IStoredFp fp) : base(fp)
        {
            // Only Fireplace and FenveDex are built from the stored fireplace; the other five
            // parts are created without it.
            Fireplace = new Fireplace(fp);
            DataControllers.Add(Fireplace);

            Room = new Room();
            DataControllers.Add(Room);

            Effect = new Effect();
            DataControllers.Add(Effect);

            EndUser = new EndUser();
            DataControllers.Add(EndUser);

            Dealer = new Dealer();
            DataControllers.Add(Dealer);

            Statistics = new Statistics();
            DataControllers.Add(Statistics);

            // FenveDex is registered like the others, so a ResetDataComplete it reports also
            // refreshes FenveDex itself.
            FenveDex fenveDex = new FenveDex(fp: fp);
            this.FenveDex = fenveDex;
            DataControllers.Add(FenveDex);

            // DependencyService resolves the platform's registered IWiFiDriver.
            wifiAdapter = DependencyService.Get<IWiFiDriver>().Adapter;

            wifiAdapter.WiFiIpAdapter.EvDiscoveryMessage += OnUdpBroadcastReceived;
            wifiAdapter.OnWiFiStateChanged += WiFiIpNetworkChanged;
            
            Room.PropertyChanged += OnRoomPropertyChanged;

            FenveDex.OnError += OnFenveDexError;

            // Bound to the serial number only; the host endpoint is set later in GfpConnect from
            // StoredFp.IpAddress.
            ITCConnection = new ITCConnection(StoredFp.SerialNr);
            ITCConnection.OnConnectionStateChanged += ConnectionStateChanged;
            ITCConnection.OnError += OnConnectionError;
        }
        private void OnFenveDexError(object sender, ControllersErrorCodeEventArgs e)
        {
            // Only ResetDataComplete is handled here; every other FenveDex error code is ignored
            // by this controller.
            if (e.ErrorCode == ErrorCode.ResetDataComplete)
            {
                foreach (var controller in DataControllers)
                {
                    controller.Refresh();
                }
            }
        }

        #endregion

        #region Dispose
        private void OnUdpBroadcastReceived(object sender, DiscoveryServiceMessage e)
        {
            // Discovery broadcasts arrive for every fireplace on the network, so messages for
            // other serial numbers are dropped, as are all messages while State is not Running.
            if (e.SerialNbr != StoredFp.SerialNr || State != State.Running) return;

            bool updateNotificationFlags = e.UpdateNotificationFlags;

            // refresh interface even if the connection is not established
            Fireplace.Refresh();
            // Only these two of the seven parts are refreshed on a broadcast; Room, Effect,
            // EndUser, Dealer and Statistics are not.
            FenveDex.Refresh();
        }

        /// <summary>
        /// Removes each of the six subscriptions made in the constructor so the adapter, room,
        /// FenveDex and shared connection stop calling into this instance; the connection itself is
        /// not disconnected here.
        /// </summary>
        protected override void GfpDispose()
        {
            wifiAdapter.WiFiIpAdapter.EvDiscoveryMessage -= OnUdpBroadcastReceived;
            wifiAdapter.OnWiFiStateChanged -= WiFiIpNetworkChanged;

            Room.PropertyChanged -= OnRoomPropertyChanged;

            FenveDex.OnError -= OnFenveDexError;

            ITCConnection.OnConnectionStateChanged -= ConnectionStateChanged;
            ITCConnection.OnError -= OnConnectionError;
        }
        #endregion

        #region Connection

        protected override void GfpConnect(ConnectType connectType, int timeOut)
        {
            IWiFiDriver wifi = DependencyService.Get<IWiFiDriver>();

            // If the adapter is Disabled and the user accepts enabling it but the state is still
            // Disabled on the checks below, neither branch runs and the controller stays
            // Disconnected.
            if (wifi.Adapter.AdapterState == AdapterState.Disabled)
            {
                SetGfpState(GfpState.Disconnected);
                Disconnected();
                if (!wifi.RequestEnableAdapter())
                {
                    InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.ShowFireplaces));
                    return;
                }
            }

            // AdapterState is read again because RequestEnableAdapter may have changed it since
            // the first check.
            if (wifi.Adapter.AdapterState == AdapterState.WiFiAvailable)
            {
                // connect
                ConnectionState = GfpState.Connecting;
                // IpAddressCheck only tests for null, so any non-null stored address is tried.
                if (IpAddressCheck == IpAddressError.Valid)
                {
                    // change ip address after the current connection has been terminated
                    ITCConnection.UpdateHostEndPoint(StoredFp.IpAddress);
                    // initiate connection
                    ITCConnection.Connect();
                }
                else
                {
                    // the fireplace is not configured with wifi
                    Logging.Log<Gfp>(this, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Warn_1, "Het IP-adres is ongeldig.");
                    // update lost connection state in manager
                    ITCConnection.connectRequested = true;
                    // ConnectionError runs for every connect type, but only a user-started connect
                    // also raises InvalidIpAddress; automatic attempts leave only the log entry.
                    ConnectionError();
                    if (connectType == ConnectType.User)
                    {
                        // report error to the user
                        InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.InvalidIpAddress));
                    }
                }
            }
            else if (wifi.Adapter.AdapterState != AdapterState.Disabled)
            {
                // Any adapter state other than Disabled and WiFiAvailable is only logged, and
                // ConnectionState is left as it was.
                Logging.Log<Gfp>(this, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Error_1, $"{nameof(AdapterState)} {wifi.Adapter.AdapterState} wordt niet ondersteund.");
            }
        }

        /// <summary>
        /// Every connection error goes through ConnectionError whatever its code; the code only
        /// picks the log entry: an invalid UUID is a warning, anything else an error with detail
        /// code and message.
        /// </summary>
        private void OnConnectionError(object sender, NorvaTro.NetworkDrivers.WiFiIpAdapter.EventArgs.ErrorCodeEventArgs e)
        {
            NorvaTro.Gfp.Controllers.Shared.ScheduledAction(() =>
            {
                // Try reconnect for all events
                ConnectionError();

                if (e.ErrorCode == IOTCM_ERRORCODES.IOTCMERR_UUIDINVALLID)
                {
                    Logging.Log<Gfp>(this, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Warn_1, "Invalid serial number");
                }
                else
                {
                    Logging.Log<Gfp>(this, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Error_1, $"{e.DetailCode}: {e.Message}");
                }
            }
            );
        }

        protected override void GfpDisconnect()
        {
            // Repeated calls are absorbed: when already Disconnected only Disconnected runs again,
            // and while Disconnecting the call returns after a warning so Disconnect is not sent
            // twice.
            if (ConnectionState == GfpState.Disconnected)
            {
                Disconnected();
                return;
            }

            if (ConnectionState == GfpState.Disconnecting)
            {
                Logging.Log<Gfp>(this, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Warn_1, "Allready disconnecting");
                return;
            }
            ConnectionState = GfpState.Disconnecting;
            Logging.Log<Gfp>(this, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Info_1, "GfpDisconnect");
            
            // Data parts and queued scheduler work are stopped before the connection is closed.
            StopDataControllers();
            NetworkScheduler.ClearScheduler();

            ITCConnection.Disconnect();
        }

        protected override void OnNetworkSchedulerError(object sender, ServicesErrorCodeEventArgs e)
        {
        }

        /// <summary>
        /// Only a null StoredFp.IpAddress counts as invalid; the address format is not checked.
        /// </summary>
        private IpAddressError IpAddressCheck
        {
            get
            {
                if (StoredFp.IpAddress == null) return IpAddressError.Invalid;
                return IpAddressError.Valid;
            }
        }

        #endregion
        
        #region NetworkStateChanged

        private void ConnectionStateChanged(object sender, WiFiConnectionState state)
        {
            NorvaTro.Gfp.Controllers.Shared.ScheduledAction(() =>
            {
                Logging.Log<Gfp>(this, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Info_1, $"{nameof(ConnectionStateChanged)} state={state}");
                switch (state)
                {
                    // Reaching Connected does not set ConnectionState to Connected; that waits for
                    // the hello reply in OnValidateConnectedGfp, scheduled here at Prio_10 with
                    // 50000 as its last argument.
                    case WiFiConnectionState.Connected:
                        // validate connected device after connection completed
                        // if the device has been restarted the update of all controllers will be triggered
                        NetworkScheduler.RequestCallback(ValidateConnectedGfp, SchedulerPriority.Prio_10, 50000);
                        break;
                    // Unlike Unreachable below, a plain disconnect updates ConnectionState and
                    // leaves IsNearby untouched.
                    case WiFiConnectionState.Disconnected:
                        // disconnect, but preserve the system data in the gfp
                        ConnectionState = GfpState.Disconnected;
                        Disconnected();
                        break;
                    // Unreachable also marks the fireplace as not nearby and sets GfpState rather
                    // than ConnectionState; Reconnecting and any other state do nothing.
                    case WiFiConnectionState.Unreachable:     //  The host is (temporarily) not availble, it could be in the proces of booting
                        ConnectionError();
                        StoredFp.IsNearby = false; 
                        GfpState = GfpState.Disconnected;
                        Disconnected();
                        break;
                    case WiFiConnectionState.Reconnecting:
                        break;
                    default:
                        break;
                }
            }
            );
        }

        /// <summary>
        /// Scheduler callback: NetworkScheduler.Complete(id) is reached after the awaited hello,
        /// and also directly when State is not Running.
        /// </summary>
        private async void ValidateConnectedGfp(object sender, long id)
        {
            if (State == State.Running)
            {
                IOTCM_ERRORCODES result = await Shared.SendHello(ITCConnection, StoredFp.SerialNr, OnValidateConnectedGfp);
                // Any non-OK result disconnects; only a message time-out also raises
                // UnreachableHost, so for example an invalid UUID result disconnects without an
                // error event.
                if (result != IOTCM_ERRORCODES.IOTCMERR_OK)
                {
                    GfpState = GfpState.Disconnected;
                    GfpDisconnect();
                    // No reply within the time-out: the host cannot be reached.
                    if (result == IOTCM_ERRORCODES.IOTCMERR_MESSAGETIMEOUT)
                        InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.UnreachableHost));
                }
            }

            NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// The bool argument is ignored; only an adapter found Disabled triggers ConnectionError,
        /// and re-enabling Wi-Fi does nothing here.
        /// </summary>
        private void WiFiIpNetworkChanged(object sender, bool state)
        {
            NorvaTro.Gfp.Controllers.Shared.ScheduledAction(() =>
            {
                if (wifiAdapter.AdapterState == AdapterState.Disabled)
                {
                    ConnectionError();
                }
            }
            );
        }
        #endregion

        #region HandleConnectMessage
        /// <summary>
        /// Runs on the hello reply; the message contents are not read, so any reply counts as
        /// success. State is checked again because the work runs later through ScheduledAction.
        /// </summary>
        private void OnValidateConnectedGfp(ITCMessage message)
        {
            NorvaTro.Gfp.Controllers.Shared.ScheduledAction(() =>
            {
                if (State == State.Running)
                {
                    Connected();
                    ConnectionState = GfpState.Connected;

                    StoredFp.ControlSecret = new byte[8];

                    // Store the changed controlsecret
                    FpScan.Instance.StoreFavorite(StoredFp);
                }
            }
            );
        }
        #endregion
        #region GetRefreshDataResults

        /// <summary>
        /// The sender is not used; the refresh of all parts is wrapped in ScheduledAction.
        /// </summary>
        private void RequestControllersRefresh(object sender)
        {
            NorvaTro.Gfp.Controllers.Shared.ScheduledAction(() => 
                { 
                    RefreshDataControllers(); 
                });
        }

        #endregion
    }

}
