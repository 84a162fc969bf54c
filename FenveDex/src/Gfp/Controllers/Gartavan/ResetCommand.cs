using System;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    /// <summary>
    /// Actual reset command class, extends from a generic control operation driver class.<br />
    /// Carries out the write request to the controller to reset to some page.
    /// </summary>
    /// <example><code>
    /// ResetCommand cmd = new ResetCommand();
    /// bool result = await cmd.WriteResetCommand( IOTCM_ITCRESETID.InfoInterval );
    /// </code></example>
    internal class ResetCommand : IotCmDriver
    {
        /// <summary>
        /// Not Implemented, always return false.
        /// </summary>
        /// <returns>false</returns>
        internal override Task<bool> ReadRequest()
        {
            return Task.FromResult( false );
        }

        /// <summary>
        /// Send a write message to controller to reset given page.
        /// </summary>
        /// <param name="id">the corresponding enum for the page to be FAC reset</param>
        /// <param name="value">(Optional) some reset commands which require specific value, such as IP settings for Route or Addressing</param>
        /// <returns>true if controller successfully returned error code zero</returns>
        internal async Task<bool> WriteResetCommand( IOTCM_ITCRESETID id, uint value = 0 )
        {
            ITCMessage message = new ITCMessage
            {
                CommandId = (uint)IOTCM_COMMANDID.IOTCM_RESET,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT
            };
            // For IPAddressRoute the message is flagged NoResponse, so the result then depends on
            // what SendMessage returns without a reply; every other id expects one.
            if ( id == IOTCM_ITCRESETID.ITC_RESET_SS_WIFI )
            {
                message.NoResponse = true;
            }
            // CommandData1 carries the reset group id and CommandData2 the optional value, which
            // stays 0 when the caller omits it.
            message.CommandData1 = (uint)id;
            message.CommandData2 = value;

            // Any code other than IOTCMERR_OK is reported as false, so callers cannot tell
            // which error occurred.
            return ( await SendMessage( message ) == IOTCM_ERRORCODES.IOTCMERR_OK );
        }
    }
}
