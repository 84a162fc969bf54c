/*
 * Writes one configuration item to the device through a shared, lazily created driver; a read
 * answers false without sending anything.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    class SetConfigurationItem : IotCmDriver
    {
        private static SetConfigurationItem instance = null;
        public static SetConfigurationItem Instance
        {
            get
            {
                if (instance != null)
                {
                    return instance;
                }
                return instance = new SetConfigurationItem();
            }
        }

        internal override Task<bool> ReadRequest()
        {
            return Task.FromResult(false);
        }


        /// <summary>
        /// The item id goes in CommandData1 and the numeric value in CommandData2. A non-empty
        /// string is added as ASCII bytes in the data block, and DataLength is set from the string
        /// length, which for ASCII text equals the byte count. Null or empty text leaves DataLength
        /// at 0 and DataArray as constructed.
        /// </summary>
        internal async Task<bool> WriteConfigItem(IOTCM_ITCCONFIGITEMID id, uint value, string data = null)
        {
            ITCMessage pdu = new ITCMessage()
            {
                CommandId = (uint)IOTCM_COMMANDID.IOTCMITC_SETCONFIGURATIONITEM,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT,
            };
            pdu.CommandData1 = (uint)(int)id;
            pdu.CommandData2 = value;
            pdu.DataLength = 0;
            if(!string.IsNullOrEmpty(data))
            {
                pdu.DataArray = Encoding.ASCII.GetBytes(data);
                pdu.DataLength = (uint)data.Length;
            }
            IOTCM_ERRORCODES errorID = await SendMessage(pdu);
            return errorID == IOTCM_ERRORCODES.IOTCMERR_OK;
        }
    }
}
