/*
 * Status word layout: the level uses the top three bits, as multiples of 0x2000, and Mask keeps
 * the low 13 bits.
 */
namespace NorvaTro.Gfp.Controllers
{
    enum Error_Level
    {
        Ok = 0x0000,
        History = 0x2000,
        NotConnected = 0x4000,
        Info = 0x8000,
        Warning = 0xA000,
        Error = 0xC000,
        Lock = 0xE000,
        Mask = 0x1FFF,
    }
}
