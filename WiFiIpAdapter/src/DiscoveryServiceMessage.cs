using System;
using System.Net;
using System.Text;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter
{
    /// <summary>
    /// One announcement of a fireplace's WiFi module: serial number (4 bytes, MSB first), IPv4
    /// address (4 bytes), signal strength in dB (signed byte), flags (bit 0: update notification),
    /// then the system name in 32 bytes, zero padded.
    /// </summary>
    public class DiscoveryServiceMessage
    {
        public const int MESSAGELENGTH = 42;        // minimal length of an announcement
        private const int NAMELENGTH = 32;          // length of the system name field

        public uint SerialNbr { get; }
        public byte[] IpAddressFromMessage { get; }
        public int WifiSignalStrengthDB { get; }
        public bool UpdateNotificationFlags { get; }
        public string SystemNameBroadcast { get; }
        public IPAddress IpAddress { get; }         // the address the datagram came from

        private DiscoveryServiceMessage(byte[] data, IPAddress sender)
        {
            SerialNbr = (uint)data[0] << 24 | (uint)data[1] << 16 | (uint)data[2] << 8 | data[3];
            IpAddressFromMessage = new[] { data[4], data[5], data[6], data[7] };
            WifiSignalStrengthDB = (sbyte)data[8];
            UpdateNotificationFlags = (data[9] & 0x01) != 0;
            SystemNameBroadcast = Encoding.UTF8.GetString(data, 10, NAMELENGTH).TrimEnd('\0');
            IpAddress = sender;
        }

        /// <summary>
        /// Returns null for a datagram too short to hold an announcement.
        /// </summary>
        public static DiscoveryServiceMessage Parse(byte[] data, IPAddress sender)
        {
            if (data == null || data.Length < MESSAGELENGTH)
            {
                Trace.Message(TraceLevel.Warning, "Discovery message of {0} bytes dropped", data?.Length ?? 0);
                return null;
            }
            return new DiscoveryServiceMessage(data, sender);
        }

        /// <summary>
        /// The announcement as a fireplace sends it.
        /// </summary>
        public static byte[] Encode(uint serialNbr, byte[] ipAddress, int signalStrengthDB, bool updateNotification, string name)
        {
            var data = new byte[MESSAGELENGTH];
            data[0] = (byte)(serialNbr >> 24);
            data[1] = (byte)(serialNbr >> 16);
            data[2] = (byte)(serialNbr >> 8);
            data[3] = (byte)serialNbr;
            Array.Copy(ipAddress, 0, data, 4, 4);
            data[8] = (byte)(sbyte)signalStrengthDB;
            data[9] = (byte)(updateNotification ? 1 : 0);
            var nameBytes = Encoding.UTF8.GetBytes(name ?? string.Empty);
            Array.Copy(nameBytes, 0, data, 10, Math.Min(nameBytes.Length, NAMELENGTH));
            return data;
        }
    }
}
