/*
 * Whether a connection is started by the user or automatically.
 */
namespace NorvaTro.Gfp.Controllers
{
    public enum ConnectType
    {
        User,
        Auto
    }
}
