/*
 * Defers a gateway device state request on the current Gfp instance, which must be this
 * namespace's Gfp type.
 */
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    class IrqHandler
    {
        internal void PostRequest()
        {
            Shared.ScheduledAction(((Honeywell.Gfp)Gfp.Instance).Gateway.RequestGatewayDevicesState);
        }
    }
}
