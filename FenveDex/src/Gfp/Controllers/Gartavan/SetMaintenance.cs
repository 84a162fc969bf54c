/*
 * Writes a maintenance date and hour count to the device in a 6-byte payload; reading throws
 * NotSupportedException.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    class SetMaintenance : IotCmDriver
    {
        internal override Task<bool> ReadRequest()
        {
            throw new NotSupportedException();
        }

        internal async Task<bool> Write(DateTime date, uint hours)
        {
            ITCMessage pdu = new ITCMessage()
            {
                CommandId = (uint)IOTCM_COMMANDID.IOTCMITC_SETMAINTENANCE,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT,
            };
            pdu.CommandData1 = 0;
            pdu.CommandData2 = 0;
            // Layout: byte 0 holds the last two digits of the year, byte 1 the month and byte 2
            // the day. Hours are written by SetUInt16 starting at index 3, and byte 5 stays 0.
            byte[] s = new byte[6];
            s[0] = (byte)(date.Year % 100);
            s[1] = (byte)(date.Month);
            s[2] = (byte)(date.Day);
            Controllers.Shared.SetUInt16(ref s, hours, 3);
            pdu.DataLength = (uint)s.Length;
            pdu.DataArray = s;

            IOTCM_ERRORCODES errorID = await SendMessage(pdu);
            return errorID == IOTCM_ERRORCODES.IOTCMERR_OK;
        }
   }
}
