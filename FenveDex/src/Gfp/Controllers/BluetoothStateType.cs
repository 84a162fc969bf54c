/*
 * Bluetooth adapter state as reported to callers, with Unknown as the default.
 */
namespace NorvaTro.Gfp.Controllers
{
    public enum BluetoothStateType
    {
        Unknown,
        Enabled,
        Disabled
    }
}
