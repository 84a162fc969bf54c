/*
 * Asks the device for one statistics set by id through the inherited send path, then reads the
 * sample count, sample size and sample bytes out of the shared Response.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using static NorvaTro.Gfp.Controllers.Shared;
using static NorvaTro.Gfp.Controllers.Gartavan.IotCmDriver;
using static NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_COMMANDID;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal class GetStatistics : IotCmDriver
    {
        internal async Task<bool> ReadRequest(IOTCM_ITCSTATISTICSID id)
        {
            RequestedId = id;
            ITCMessage message = new ITCMessage
            {
                CommandId = (uint)IOTCMITC_GETSTATISTICS,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT
            };
            message.CommandData1 = (uint)id;

            var result = await SendMessage(message);

            // True only when the send returns IOTCMERR_OK; any other error code yields false.
            var succes = (result == IOTCM_ERRORCODES.IOTCMERR_OK);
            return succes;
        }

        internal override Task<bool> ReadRequest()
        {
            // Callers must use the overload that takes a statistics id.
            throw new System.NotSupportedException();
        }

        internal IOTCM_ITCSTATISTICSID RequestedId { get; private set; }

        internal int NumberOfSamples => (int)(Response?.DataArray).GetUint8(0);
        internal int SampleSize => (int)(Response?.DataArray).GetUint8(1);
        /// <summary>
        /// Skips a three-byte header, so 4 samples of 2 bytes yield 8 bytes; the result is null
        /// while no reply exists.
        /// </summary>
        internal IEnumerable<byte> Data => Response?.DataArray.Skip(3).Take(NumberOfSamples * SampleSize);
    }
}
