/*
 * Start binds a UDP socket on every local address at the given port, then runs a receive loop on a
 * pool thread until Stop cancels its token and disposes the socket. Each datagram is parsed, those
 * too short are dropped, and the rest are raised as events from that background thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter
{
    /// <summary>
    /// Listens on a UDP port for the announcements of fireplaces' WiFi modules and raises one
    /// DiscoveryServiceMessage per datagram.
    /// </summary>
    public class DiscoveryService
    {
        private readonly int portNumber;
        private UdpClient udpServer;
        private CancellationTokenSource cancel;

        public event EventHandler<DiscoveryServiceMessage> EvDiscoveryMessage;

        public DiscoveryService(int port)
        {
            portNumber = port;
        }

        public void Start()
        {
            // A second Start while running only traces a warning; Stop must come first.
            if (udpServer != null)
            {
                Trace.Message(TraceLevel.Warning, "{0}: discovery already running", ItcError.E3);
                return;
            }

            try
            {
                udpServer = new UdpClient();
                // ReuseAddress must be set before Bind to take effect; it lets other sockets share
                // the port.
                udpServer.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udpServer.Client.Bind(new IPEndPoint(IPAddress.Any, portNumber));
            }
            catch (SocketException ex)
            {
                Trace.Message(TraceLevel.Error, "{0}: {1}", ItcError.E2, ex.Message);
                // The failed socket is dropped so a later Start can try again.
                udpServer?.Dispose();
                udpServer = null;
                return;
            }

            cancel = new CancellationTokenSource();
            // Receive works on copies of the socket and token, so a later Stop and Start that
            // replace the fields cannot redirect the loop already running.
            var server = udpServer;
            var token = cancel.Token;
            Task.Run(() => Receive(server, token));
        }

        public void Stop()
        {
            cancel?.Cancel();
            udpServer?.Dispose();
            udpServer = null;
        }

        private async Task Receive(UdpClient server, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                UdpReceiveResult datagram;
                try
                {
                    datagram = await server.ReceiveAsync(token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    // Stop disposes the socket, which can end a pending receive this way instead
                    // of by cancellation.
                    Trace.Message(TraceLevel.Info, "{0}: discovery socket closed", ItcError.E10);
                    return;
                }
                catch (SocketException ex)
                {
                    Trace.Message(TraceLevel.Error, "{0}: {1}", ItcError.E7, ex.Message);
                    // A socket error on one datagram only skips it; the loop keeps listening.
                    continue;
                }

                var message = DiscoveryServiceMessage.Parse(datagram.Buffer, datagram.RemoteEndPoint.Address);
                // Handlers run on the receive task's thread, so work on the UI must be marshalled
                // by them.
                if (message != null)
                    EvDiscoveryMessage?.Invoke(this, message);
            }
        }
    }
}
