/*
 * Operating modes a fireplace can be in, from Off through Service.
 */
namespace NorvaTro.Gfp.Controllers
{
    public enum FireplaceMode
    {
        Off,
        Standby,
        Manual,
        Pattern,
        Thermostat,
        Simulate,
        Reset,
        Installing,
        Service
    }
}
