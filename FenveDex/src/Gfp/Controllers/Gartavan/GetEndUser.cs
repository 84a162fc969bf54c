/*
 * Reads the user-info record with IOTCM_GETUSERINFO and exposes its fixed-width text fields, which
 * are meaningful only after ReadRequest returns true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    class GetEndUser : IotCmDriver
    {
        internal override async Task<bool> ReadRequest()
        {
            ITCMessage pdu = new ITCMessage()
            {
                CommandId = (uint)IOTCM_COMMANDID.IOTCM_GETUSERINFO,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT,
            };
            IOTCM_ERRORCODES errorID = await SendMessage(pdu);
            // A null Response makes this false. The non-short-circuit & evaluates both sides, and
            // success needs an OK code and exactly 224 payload bytes.
            var ValidLength = Response?.DataLength == 224;
            return errorID == IOTCM_ERRORCODES.IOTCMERR_OK & ValidLength;
        }

        /// <summary>
        /// Slots: given name bytes 0-31, family name 32-63, phone 64-95, email 96-159; bytes
        /// 160-223 are not read.
        /// </summary>
        internal string GetGivenName => Controllers.Shared.BytesToString(Response.DataArray.Skip(0).Take(32));
        internal string GetFamilyName => Controllers.Shared.BytesToString(Response.DataArray.Skip(32).Take(32));
        internal string GetPhone => Controllers.Shared.BytesToString(Response.DataArray.Skip(64).Take(32));
        internal string GetEmail => Controllers.Shared.BytesToString(Response.DataArray.Skip(96).Take(64));
    }
}
