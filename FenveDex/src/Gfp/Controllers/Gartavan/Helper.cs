/*
 * Defines two internal enums. ITC_MODES numbers its modes 0 to 6, so the unvalued ITCMODE_MAXMODES
 * after them gets 7, their count. IpAddressError's default value is Invalid (0).
 */
namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal enum ITC_MODES
    {
        ITCMODE_OFF = 0,
        ITCMODE_MANUAL = 1,
        ITCMODE_ECO = 2,
        ITCMODE_THERMOSTAT = 3,
        ITCMODE_STARTINGFIRE = 4,
        ITCMODE_STOPPINGFIRE = 5,
        ITCMODE_ERROR = 6,
        ITCMODE_MAXMODES
    };

    internal enum IpAddressError
    {
        Invalid, // IP address invalid (format)
        Valid, // IP address valid (format)
    };
}
