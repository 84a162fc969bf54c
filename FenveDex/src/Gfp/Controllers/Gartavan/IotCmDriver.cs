/*
 * Base for device command drivers. SendMessage hands a message to the shared ITC connection with
 * OnResponse as the reply callback. OnResponse stores the reply in Response for subclasses to
 * parse and logs a warning on a non-OK error code. It then raises DataReceived through the shared
 * scheduler.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using static NorvaTro.Gfp.Controllers.Shared;
using static NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_COMMANDID;
using static NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ERRORCODES;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal abstract class IotCmDriver
    {
        internal EventHandler DataReceived;
        public const uint SECURITYIDDEFAULT = 32237;
        internal const SchedulerPriority DEFAULT_SCHEDULER_PRIO = SchedulerPriority.Prio_Gartavan;
        /// <summary>
        /// Holds the latest reply, replaced on every response and null until the first one arrives.
        /// </summary>
        protected ITCMessage Response;
        protected uint SerialNumber;

        internal abstract Task<bool> ReadRequest();


        protected async Task<IOTCM_ERRORCODES> SendMessage(ITCMessage message)
        {
            return await Gfp.ITCConnection.SendMessageGetResponse(message, OnResponse);
        }

        void OnResponse(ITCMessage message)
        {
            Response = message;
            var errorCode = (IOTCM_ERRORCODES)Response.CommandData1;
            if (errorCode != IOTCMERR_OK)
            {
                // The XOR flips bit 28 of the reply's command id before it is logged.
                IOTCM_COMMANDID responseCommandIdWoResponseFlag = (IOTCM_COMMANDID)(Response.CommandId ^ 0x10000000);
                string errorText = $"\n" +
                    $"{nameof(responseCommandIdWoResponseFlag)} {responseCommandIdWoResponseFlag}\n" +
                    $"{nameof(errorCode)} {errorCode}\n" +
                    $"{nameof(Response.CommandData2)} {Response.CommandData2:X}\n";

                Logging.Log(Response, Design.Component.Gartavan, Design.Interface.UserApp, LogLevel.Warn, errorText);
            }

            // The event is raised for error replies too, and it is queued through ScheduledAction
            // rather than invoked inline.
            Controllers.Shared.ScheduledAction(() =>
            {
                DataReceived?.Invoke(this, System.EventArgs.Empty);
            });
        }
    }
}
