/*
 * Reads the device configuration block with one request and exposes bytes 0 to 9 of the last
 * response as settings. Each property decodes Response again on every access, so its value
 * reflects whichever response is currently stored. The values are only meaningful after
 * ReadRequest returned true.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal class GetConfiguration : IotCmDriver
    {
        #region Public Properties and fields

        private static GetConfiguration instance = null;

        /// <summary>
        /// Created lazily on first access and then reused, so all callers share one Response.
        /// </summary>
        public static GetConfiguration Instance
        {
            get
            {
                if (instance != null)
                    return instance;

                return instance = new GetConfiguration();
            }
        }

        internal override async Task<bool> ReadRequest()
        {
            var IOMessage = new ITCMessage()
            {
                CommandId = (ushort)IOTCM_COMMANDID.IOTCMITC_GETCONFIGURATION,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT
            };

            var ret = await SendMessage(IOMessage);

            return ret == IOTCM_ERRORCODES.IOTCMERR_OK;

        }

        #region "Properties"
        internal int MaxRoomTemperature => (Response?.DataArray).GetInt8(0);

        internal int MaxControllerTemperature => (Response?.DataArray).GetInt8(1);

        internal int InteractionTimeout => (Response?.DataArray).GetInt8(2);

        internal int TimeZone => (Response?.DataArray).GetInt8(3);

        /// <summary>
        /// The raw value is in tenths: a byte of 15 gives 1.5.
        /// </summary>
        internal double TemperatureOffset => (Response?.DataArray).GetInt8(4) * 0.1;

        internal int TimeBaseOffset => (Response?.DataArray).GetInt8(5);

        internal int ModIMin => (Response?.DataArray).GetInt8(6);

        internal int ModIMax => (Response?.DataArray).GetInt8(7);

        internal int Eco => (Response?.DataArray).GetInt8(8);

        internal int GlowledBrightness => (Response?.DataArray).GetInt8(9);

        /// <summary>
        /// True only for 1 to 100; for example, 0 or 101 gives false.
        /// </summary>
        internal bool GlowledDimmable => GlowledBrightness > 0 && GlowledBrightness <= 100 ;

        #endregion
        #endregion
    }
}
