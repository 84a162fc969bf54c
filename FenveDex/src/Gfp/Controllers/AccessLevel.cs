/*
 * Access levels a user or session can hold, ordered from User to Odm.
 */
namespace NorvaTro.Gfp.Controllers
{
    public enum AccessLevel
    {
        User,
        Dealer,
        DealerPlus,
        Oem,
        Odm
    }
}
