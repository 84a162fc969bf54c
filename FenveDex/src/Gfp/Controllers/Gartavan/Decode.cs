/*
 * Turns a hello response into an AliveModel. Null input gives null and any payload other than 96
 * bytes gives an empty model. A 96-byte payload yields the pairing state from byte 0 and text from
 * bytes 32 to 63 and 64 to 95.
 */
using System.Linq;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal static class Decode
    {
        public static AliveModel HelloDecode(ITCMessage iTCResponse)
        {
            if (iTCResponse is null)
                return null;

            var aliveModel = new AliveModel();

            if (iTCResponse.DataLength == 96)
            {
                aliveModel.PairingState = (byte)iTCResponse?.DataArray.GetUint8(0);
                aliveModel.SystemArticleId = aliveModel.SystemName = iTCResponse?.DataArray.Skip(32).Take(32).BytesToString();
                aliveModel.SystemName = iTCResponse?.DataArray.Skip(64).Take(32).BytesToString();
            }

            return aliveModel;
        }
    }

}
