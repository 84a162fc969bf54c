/*
 * Requests dealer information and slices the 224-byte answer into five fixed-width text fields:
 * name 0–31, phone 32–63, URL 64–127, e-mail 128–191 and service data 192–223.
 */
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal class GetDealer : IotCmDriver
    {
        #region Public Properties and fields

        internal override async Task<bool> ReadRequest()
        {
            var IOMessage = new ITCMessage()
            {
                CommandId = (ushort)IOTCM_COMMANDID.IOTCM_GETDEALERINFO,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT
            };

            var ret = await SendMessage(IOMessage);

            // Any other length makes the request report failure even when the device returned OK,
            // because the getters below slice all 224 bytes and index Response without a null
            // check.
            var validresponse = Response?.DataLength == 224;

            return ret == IOTCM_ERRORCODES.IOTCMERR_OK && validresponse;
        }

        internal string GetName => Response.DataArray.Skip(0).Take(32).BytesToString();

        internal string GetPhone => Response.DataArray.Skip(32).Take(32).BytesToString();

        internal string GetUrl => Response.DataArray.Skip(64).Take(64).BytesToString();

        internal string GetEmail => Response.DataArray.Skip(128).Take(64).BytesToString();

        internal string ServiceEngineerData => Response.DataArray.Skip(192).Take(32).BytesToString();

        #endregion
    }
}
