/*
 * Sends single user commands, such as the glow on/off commands used by Effect, through one shared,
 * lazily created driver instance.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    class SendUserRequest : IotCmDriver
    {
        private static SendUserRequest instance = null;
        public static SendUserRequest Instance
        {
            get
            {
                if (instance != null)
                {
                    return instance;
                }
                return instance = new SendUserRequest();
            }
        }

        /// <summary>
        /// This driver only writes; a read answers false at once and sends nothing.
        /// </summary>
        internal override Task<bool> ReadRequest()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// value defaults to 0, so argument-free commands such as glow on/off send 0 in
        /// CommandData2. The result is true only for IOTCMERR_OK.
        /// </summary>
        internal async Task<bool> WriteUserRequest(IOTCM_FPCMD id, uint value = 0)
        {
            ITCMessage pdu = new ITCMessage()
            {
                CommandId = (uint)IOTCM_COMMANDID.IOTCMITC_SENDUSERREQUEST,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT,
            };
            // The command id travels in CommandData1; the optional argument goes in CommandData2.
            pdu.CommandData1 = (uint)(int)id;
            pdu.CommandData2 = value;
            IOTCM_ERRORCODES errorID = await SendMessage(pdu);
            return errorID == IOTCM_ERRORCODES.IOTCMERR_OK;
        }
   }
}
