/*
 * Starts a calibration run on the device and exposes the time reported in the reply.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    class RunCalibration : IotCmDriver
    {
        /// <summary>
        /// For the start command only, the connection's receive timeout is raised to this value,
        /// then restored to its previous value.
        /// </summary>
        internal const int timeOut = 45000;

        internal double CalibrationTime
        {
            get
            {
                // double.MinValue means no result: either there is no reply yet or CommandData2
                // holds 0xFFFF. Otherwise CommandData2 is divided by 1000, so 12500 gives 12.5.
                if (Response == null || Response.CommandData2 == 0xFFFF)
                {
                    return double.MinValue;
                }
                else
                {
                    return Response.CommandData2 / 1000.0;
                }
            }
        }

        //RUN_CALIBRATION
        internal override async Task<bool> ReadRequest()
        {
            ITCMessage pdu = new ITCMessage()
            {
                CommandId = (uint)IOTCM_COMMANDID.IOTCMITC_STARTCALIBRATIONRUN,
                SecurityCode = SECURITYIDDEFAULT,
                SerialNr = SerialNumber,
            };
            int timeout = Gfp.ITCConnection.TimeOutReceive;
            Gfp.ITCConnection.TimeOutReceive = timeOut;
            IOTCM_ERRORCODES errorId = await SendMessage(pdu);
            Gfp.ITCConnection.TimeOutReceive = timeout;
            return errorId == IOTCM_ERRORCODES.IOTCMERR_OK;
        }
    }
}
