using System;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    /// <summary>
    /// Actual write RTC command class, extends from a generic control operation driver class.<br />
    /// Carries out the write request to the controller to set its current RTC time.
    /// </summary>
    /// <example><code>
    /// SetRtc cmd = new SetRtc();
    /// bool result = await cmd.WriteRtcTime();
    /// </code></example>
    internal class SetRtc : IotCmDriver
    {
        /// <summary>
        /// Not Implemented, always throws NotSupport exception.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        internal override Task<bool> ReadRequest()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Send a write message to controller to set RTC with current device time.
        /// </summary>
        /// <returns>true if controller successfully returned error code zero</returns>
        internal async Task<bool> WriteRtcTime()
        {
            // Local device time is sent, not UTC, so the controller clock follows the phone's time
            // zone.
            DateTime time = DateTime.Now;
            ITCMessage message = new ITCMessage()
            {
                CommandId = (uint)IOTCM_COMMANDID.IOTCM_SETRTC,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT
            };
            // Both command fields stay zero; the time travels only in the seven-byte data array.
            message.CommandData1 = 0;
            message.CommandData2 = 0;

            byte[] payload = new byte[7];
            // Year is stored as an offset from 2000 in one byte, e.g. 2024 becomes 24; the cast
            // wraps outside 2000 to 2255.
            payload[0] = (byte)(time.Year - 2000);
            payload[1] = (byte)time.Month;
            payload[2] = (byte)time.Day;
            // DayOfWeek casts to 0 for Sunday through 6 for Saturday.
            payload[3] = (byte)time.DayOfWeek;
            payload[4] = (byte)time.Hour;
            payload[5] = (byte)time.Minute;
            payload[6] = (byte)time.Second;

            // DataLength must match the array, here always 7.
            message.DataLength = (uint)payload.Length;
            message.DataArray = payload;

            return ( await SendMessage( message ) == IOTCM_ERRORCODES.IOTCMERR_OK );
        }
    }
}
