/*
 * Checks whether one stored device answers. CheckAlive opens a connection to the device's IP
 * address on a pool thread. Once connected, the state-change handler schedules the hello exchange,
 * and a decoded hello reply is raised through OnAlive. Disconnect closes the connection and also
 * unsubscribes the handler. It runs after the hello round trip, when the device is unreachable, or
 * when no address is stored, so an instance reacts to state changes for one check only.
 */
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using System.Threading.Tasks;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal class GfpAliveCheck
    {
        private readonly ITCConnection iTCConnection;

        internal event System.EventHandler<FpAliveEventArgs> OnAlive;

        internal IStoredFp StoredFp { get; set; }

        /// <summary>
        /// The connection is keyed by the serial number, while the endpoint is set from the stored
        /// IP address at each check.
        /// </summary>
        public GfpAliveCheck(IStoredFp fp)
        {
            StoredFp = fp;
            iTCConnection = new ITCConnection(fp.SerialNr);
            iTCConnection.OnConnectionStateChanged += ConnectionStateChanged;
        }

        public void CheckAlive()
        {
            Task.Run(() =>
            {
                // A connection that is not Disconnected is left alone, so a check already under
                // way is not started again.
                if (iTCConnection.ConnectionState == ConnectionState.Disconnected)
                {
                    if (IpAddressCheck == IpAddressError.Valid)
                    {
                        iTCConnection.UpdateHostEndPoint(StoredFp.IpAddress);
                        iTCConnection.Connect();
                    }
                    else
                    {
                        Logging.Log<GfpAliveCheck>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, "Het IP-adres is ongeldig.");
                        iTCConnection.connectRequested = true;
                        Disconnect();
                    }
                }
            });
        }

        private static readonly object lockConnection = new object();

        /// <summary>
        /// Only a null address counts as invalid; the address format is not checked here.
        /// </summary>
        private IpAddressError IpAddressCheck
        {
            get
            {
                if (StoredFp.IpAddress == null)
                {
                    return IpAddressError.Invalid;
                }

                return IpAddressError.Valid;
            }
        }

        private void ConnectionStateChanged(object sender, ConnectionState state)
        {
            Logging.Log<GfpAliveCheck>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Info_1, $"{nameof(ConnectionStateChanged)}={state} Name={StoredFp.FireplaceName}");

            switch (state)
            {
                case ConnectionState.Connected:
                    {
                        // The hello exchange is handed to the shared scheduled action instead of
                        // running inside the state-change event.
                        Controllers.Shared.ScheduledAction(Connected);
                        break;
                    }
                case ConnectionState.Disconnected:
                    break;
                case ConnectionState.Unreachable:
                    Disconnect();
                    break;
                default:
                    break;
            }
        }

        private async void Connected()
        {
            Logging.Log<GfpAliveCheck>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Info_1, "Connected Start Name=" + StoredFp.FireplaceName);

            await Shared.SendHello(iTCConnection, StoredFp.SerialNr, HandleResponse);

            // Runs once SendHello's task completes, whether or not a usable reply was decoded.
            Disconnect();
        }

        private void Disconnect()
        {
            iTCConnection.Disconnect();
            iTCConnection.OnConnectionStateChanged -= ConnectionStateChanged;
        }

        /// <summary>
        /// A null decode result raises no event and is only logged as Result=False.
        /// </summary>
        private void HandleResponse(ITCMessage message)
        {
            var alive = Decode.HelloDecode(message);

            if (alive != null)
            {
                OnAlive?.Invoke(this, new FpAliveEventArgs(StoredFp, alive));
            }

            Logging.Log<GfpAliveCheck>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Info_1, $"{nameof(Connected)} Result={(alive != null)} Name={StoredFp.FireplaceName}");
        }
    }
}
