using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.EventArgs;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter
{
    /// <summary>
    /// The command link to one fire controller: ITCMessage frames over UDP, one request at a time,
    /// each answered by a frame whose CommandId is the request's with RESPONSEFLAG set.
    /// </summary>
    public class ITCConnection
    {
        public const int PortNumber = 59780;        // UDP port of the fire controller's command link
        public const uint RESPONSEFLAG = 0x10000000;
        private const int MAXFAILURES = 3;          // failed requests in a row before the host counts as unreachable

        private readonly uint serialNr;
        private readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
        private IPEndPoint hostEndPoint;
        private UdpClient udpClient;
        private int failures;

        /// <summary>
        /// Set while a connection is wanted; a lost link is then reported as unreachable.
        /// </summary>
        public bool connectRequested;

        public event EventHandler<ConnectionState> OnConnectionStateChanged;
        public event EventHandler<ErrorCodeEventArgs> OnError;

        public ConnectionState ConnectionState { get; private set; } = ConnectionState.Disconnected;

        /// <summary>
        /// Milliseconds to wait for the reply to one request.
        /// </summary>
        public int TimeOutReceive { get; set; } = 2000;

        public ITCConnection(uint serialNr)
        {
            this.serialNr = serialNr;
        }

        public void UpdateHostEndPoint(byte[] ipAddress)
        {
            hostEndPoint = new IPEndPoint(new IPAddress(ipAddress), PortNumber);
        }

        public void Connect()
        {
            connectRequested = true;
            failures = 0;
            SetState(ConnectionState.Connecting);
            try
            {
                udpClient?.Dispose();
                udpClient = new UdpClient(AddressFamily.InterNetwork);
                udpClient.Connect(hostEndPoint);
            }
            catch (Exception ex) when (ex is SocketException || ex is ArgumentNullException)
            {
                udpClient?.Dispose();
                udpClient = null;
                RaiseError(IOTCM_ERRORCODES.IOTCMERR_GENERALERROR, ex.Message, ItcError.E9);
                SetState(ConnectionState.Unreachable);
                return;
            }
            SetState(ConnectionState.Connected);
        }

        public void Disconnect()
        {
            connectRequested = false;
            if (udpClient != null)
            {
                SetState(ConnectionState.Disconnecting);
                udpClient.Dispose();
                udpClient = null;
            }
            SetState(ConnectionState.Disconnected);
        }

        /// <summary>
        /// Sends the message and hands the reply to onResponse; returns the controller's result
        /// code from the reply's CommandData1, or the local error when no reply came.
        /// </summary>
        public async Task<IOTCM_ERRORCODES> SendMessageGetResponse(ITCMessage message, Action<ITCMessage> onResponse)
        {
            await sendLock.WaitAsync();
            try
            {
                var client = udpClient;
                if (client == null)
                {
                    RaiseError(IOTCM_ERRORCODES.IOTCMERR_GENERALERROR, "Not connected", ItcError.E11);
                    return IOTCM_ERRORCODES.IOTCMERR_GENERALERROR;
                }

                var frame = message.Encode();
                using var timeOut = new CancellationTokenSource(TimeOutReceive);
                try
                {
                    await client.SendAsync(frame, frame.Length);
                    while (true)
                    {
                        var datagram = await client.ReceiveAsync(timeOut.Token);
                        var reply = new ITCMessage();
                        if (reply.Decode(datagram.Buffer, datagram.Buffer.Length) != 0 || reply.CommandId != (message.CommandId | RESPONSEFLAG))
                            continue;   // a stray or late frame

                        failures = 0;
                        reply.SerialNr = serialNr;
                        onResponse?.Invoke(reply);
                        return (IOTCM_ERRORCODES)reply.CommandData1;
                    }
                }
                catch (Exception ex) when (ex is OperationCanceledException || ex is SocketException { SocketErrorCode: SocketError.ConnectionRefused or SocketError.ConnectionReset })
                {
                    // A host whose link is closed refuses at once: as unreachable as a silent one.
                    Failed(IOTCM_ERRORCODES.IOTCMERR_MESSAGETIMEOUT, ex is SocketException ? ex.Message : $"No reply to {message.CommandId:X} within {TimeOutReceive} ms", ItcError.E6);
                    return IOTCM_ERRORCODES.IOTCMERR_MESSAGETIMEOUT;
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
                {
                    Failed(IOTCM_ERRORCODES.IOTCMERR_GENERALERROR, ex.Message, ItcError.E12);
                    return IOTCM_ERRORCODES.IOTCMERR_GENERALERROR;
                }
            }
            finally
            {
                sendLock.Release();
            }
        }

        private void Failed(IOTCM_ERRORCODES errorCode, string text, ItcError detail)
        {
            RaiseError(errorCode, text, detail);
            if (++failures >= MAXFAILURES && connectRequested)
                SetState(ConnectionState.Unreachable);
        }

        private void RaiseError(IOTCM_ERRORCODES errorCode, string text, ItcError detail)
        {
            Trace.Message(TraceLevel.Error, "{0}: {1}", detail, text);
            OnError?.Invoke(this, new ErrorCodeEventArgs(errorCode, text, detail));
        }

        private void SetState(ConnectionState state)
        {
            if (ConnectionState == state)
                return;
            ConnectionState = state;
            OnConnectionStateChanged?.Invoke(this, state);
        }
    }
}
