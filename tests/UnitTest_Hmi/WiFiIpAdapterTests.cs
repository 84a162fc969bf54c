using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using Xunit;

namespace UnitTest_Hmi
{
    [Collection("Network")]
    public class WiFiIpAdapterTests
    {
        private static ITCConnection Loopback()
        {
            var connection = new ITCConnection(1234) { TimeOutReceive = 500 };
            connection.UpdateHostEndPoint(IPAddress.Loopback.GetAddressBytes());
            connection.Connect();
            return connection;
        }

        [Fact]
        public async Task ReplyReachesCallbackDecoded()
        {
            // The responder is bound before the request goes out, so the datagram is not lost.
            using var responder = new UdpClient(new IPEndPoint(IPAddress.Loopback, ITCConnection.PortNumber));
            var answer = Task.Run(async () =>
            {
                var request = await responder.ReceiveAsync();
                var message = new ITCMessage();
                // Decode returns 0 for a datagram it parsed in full.
                Assert.Equal(0, message.Decode(request.Buffer, request.Buffer.Length));
                // The reply echoes the request with RESPONSEFLAG set on the command id and OK in
                // CommandData1, plus three data bytes.
                message.CommandId |= ITCConnection.RESPONSEFLAG;
                message.CommandData1 = (uint)IOTCM_ERRORCODES.IOTCMERR_OK;
                message.DataArray = new byte[] { 7, 8, 9 };
                message.DataLength = 3;
                var reply = message.Encode();
                await responder.SendAsync(reply, reply.Length, request.RemoteEndPoint);
            });

            var connection = Loopback();
            ITCMessage received = null;
            // The callback gets the decoded reply. The returned code is expected to be the OK
            // status the responder wrote.
            var result = await connection.SendMessageGetResponse(new ITCMessage { CommandId = (uint)IOTCM_COMMANDID.IOTCMITC_GETSTATUS }, m => received = m);
            // Awaiting the responder task makes any assert that failed inside it fail this test.
            await answer;

            Assert.Equal(IOTCM_ERRORCODES.IOTCMERR_OK, result);
            Assert.Equal((uint)IOTCM_COMMANDID.IOTCMITC_GETSTATUS | ITCConnection.RESPONSEFLAG, received.CommandId);
            Assert.Equal(3u, received.DataLength);
            Assert.Equal(9, received.DataArray[2]);
            connection.Disconnect();
        }

        [Fact]
        public async Task UnansweredRequestsTimeOutThenHostIsUnreachable()
        {
            // This socket holds the port but never answers.
            using var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, ITCConnection.PortNumber));
            var connection = Loopback();
            var called = false;
            // Each request must end in a message time-out. After three of them the connection must
            // be Unreachable and the callback never called.
            for (var attempt = 0; attempt < 3; attempt++)
            {
                var result = await connection.SendMessageGetResponse(new ITCMessage { CommandId = (uint)IOTCM_COMMANDID.IOTCM_NOPIN_HELLO }, _ => called = true);
                Assert.Equal(IOTCM_ERRORCODES.IOTCMERR_MESSAGETIMEOUT, result);
            }
            Assert.False(called);
            Assert.Equal(ConnectionState.Unreachable, connection.ConnectionState);
            connection.Disconnect();
        }

        /// <summary>
        /// Starts discovery on a fresh adapter, sends one datagram to port 59779 and returns the
        /// first message raised, or null after a one-second wait. The finally block stops discovery
        /// even when an assert or send fails, so the next call can listen again.
        /// </summary>
        private static async Task<DiscoveryServiceMessage> Announce(byte[] datagram)
        {
            var adapter = new WiFiAdapter();
            var received = new TaskCompletionSource<DiscoveryServiceMessage>();
            adapter.EvDiscoveryMessage += (_, e) => received.TrySetResult(e);
            adapter.StartDiscovery();
            try
            {
                using var sender = new UdpClient();
                await sender.SendAsync(datagram, datagram.Length, new IPEndPoint(IPAddress.Loopback, 59779));
                return await Task.WhenAny(received.Task, Task.Delay(1000)) == received.Task ? received.Task.Result : null;
            }
            finally
            {
                adapter.StopDiscovery();
            }
        }

        [Fact]
        public async Task AnnouncementComesOutOfTheAdapter()
        {
            // The datagram is built with DiscoveryServiceMessage.Encode, so each field checked
            // below must survive the encode and the adapter's decode unchanged.
            var message = await Announce(DiscoveryServiceMessage.Encode(0x01020304, new byte[] { 127, 0, 0, 1 }, -61, true, "Living room"));

            Assert.Equal(0x01020304u, message.SerialNbr);
            Assert.Equal(new byte[] { 127, 0, 0, 1 }, message.IpAddressFromMessage);
            Assert.Equal(-61, message.WifiSignalStrengthDB);
            Assert.True(message.UpdateNotificationFlags);
            Assert.Equal("Living room", message.SystemNameBroadcast);
            Assert.Equal(IPAddress.Loopback, message.IpAddress);
        }

        [Fact]
        public async Task ShortDatagramRaisesNothing()
        {
            // A datagram one byte short of MESSAGELENGTH must raise no event, so Announce returns
            // null after its one-second wait.
            Assert.Null(await Announce(new byte[DiscoveryServiceMessage.MESSAGELENGTH - 1]));
        }
    }
}
