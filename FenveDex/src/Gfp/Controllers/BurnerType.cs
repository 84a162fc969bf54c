/*
 * Burner types; only Unknown is defined, and it is the default.
 */
namespace NorvaTro.Gfp.Controllers
{
    public enum BurnerType
    {
        Unknown,
    }
}
