using NorvaTro.Gfp.Controllers.Gartavan;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.EventArguments
{
    /// <summary>
    /// A stored WiFi fireplace answered the alive check, with the values read from its reply.
    /// </summary>
    internal class FpAliveEventArgs : System.EventArgs
    {
        internal FpAliveEventArgs(IStoredFp fp, AliveModel alive)
        {
            Fp = fp;
            Alive = alive;
        }

        internal IStoredFp Fp { get; }

        internal AliveModel Alive { get; }
    }
}
