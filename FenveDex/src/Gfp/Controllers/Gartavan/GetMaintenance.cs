/*
 * Reads the maintenance counters and next-service schedule, and writes a new schedule back. The
 * read response holds four 24-bit totals at bytes 0–11, four 16-bit since-last-maintenance values
 * at 12–19, a year, month and day at 20–22, and a 16-bit hour limit at 23. SetMaintenance sends
 * its own six-byte payload using the same two-digit year encoding that NextMaintenanceDate undoes.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal class GetMaintenance : IotCmDriver
    {
        #region Public Properties and fields

        private static GetMaintenance instance = null;

        public static GetMaintenance Instance
        {
            get
            {
                if (instance != null)
                    return instance;

                return instance = new GetMaintenance();
            }
        }

        internal override async Task<bool> ReadRequest()
        {
            var IOMessage = new ITCMessage()
            {
                CommandId = (ushort)IOTCM_COMMANDID.IOTCMITC_GETMAINTENANCE,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT
            };
            var ret = await SendMessage(IOMessage);

            return ret == IOTCM_ERRORCODES.IOTCMERR_OK;
        }

        internal async Task<bool> SetMaintenance(DateTime date, int hours)
        {
            var IOMessage = new ITCMessage()
            {
                CommandId = (ushort)IOTCM_COMMANDID.IOTCMITC_SETMAINTENANCE,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT,

                CommandData1 = 0,
                CommandData2 = 0           
            };

            //create data
            var data = new byte[6];
            // Only the last two digits of the year are sent, and NextMaintenanceDate adds 2000
            // back, so a year outside 2000–2099 does not come back unchanged.
            data[0] = (byte)(date.Year % 100);
            data[1] = (byte)date.Month;
            data[2] = (byte)date.Day;
            // Hours go in at offset 3, after the three date bytes. DataLength is then taken from
            // the array so the declared length matches the payload.
            Controllers.Shared.SetInt16(ref data, hours, 3);

            IOMessage.DataLength = (uint)data.Length;
            IOMessage.DataArray = data;
         
            return await SendMessage(IOMessage) == IOTCM_ERRORCODES.IOTCMERR_OK;
        }

        #region Maintenace data elements
        /// <summary>
        /// The totals are 24-bit values packed back to back at 0, 3, 6 and 9, so the
        /// since-last-maintenance fields start at 12.
        /// </summary>
        internal UInt32 RunningHoursOverall => (Response?.DataArray).GetUint24(0);

        internal UInt32 StandbyHoursOverall => (Response?.DataArray).GetUint24(3);

        internal UInt32 CommControlActiveHoursOverall => (Response?.DataArray).GetUint24(6);

        internal UInt32 EnergyConsumedOverall => (Response?.DataArray).GetUint24(9);

        internal UInt32 RunningHoursSinceLM => (Response?.DataArray).GetUint16(12);

        internal UInt32 StandbyHoursSinceLM => (Response?.DataArray).GetUint16(14);

        internal UInt32 CommControllerActiveSinceLM => (Response?.DataArray).GetUint16(16);

        internal UInt32 EnergyConsumedSinceLM => (Response?.DataArray).GetUint16(18);

        internal DateTime NextMaintenanceDate()
        {
            // A raw 0 for the month or day, or a day past the month's end, makes the constructor
            // throw. The catch then leaves the default DateTime (DateTime.MinValue) as the result,
            // which callers can test for as no valid date.
            var year = (int)(Response?.DataArray).GetUint8(20) + 2000;
            var month = (int)(Response?.DataArray).GetUint8(21);
            var day = (int)(Response?.DataArray).GetUint8(22);

            DateTime date = new DateTime();

            try
            {
                date = new DateTime(year, month, day);
            }
            catch (ArgumentOutOfRangeException)
            {
            }

            return date;
        }

        internal UInt32 NextMaintenanceMaxHours => (Response?.DataArray).GetUint16(23);

        #endregion
        #endregion
    }
}
