using System;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter
{
    /// <summary>
    /// Extension helpers shared within this assembly.
    /// </summary>
    internal static class Shared
    {
        /// <summary>
        /// Helper method to invoke event on target
        /// </summary>
        /// <typeparam name="T">Type of event</typeparam>
        /// <param name="handler">Eventhandler that raises event</param>
        /// <param name="e">Arguments supplied by event</param>
        internal static void Invoke<T>(this EventHandler<T> handler, T e)
        {
            // The delegate's Target is passed as sender. This throws if handler is null, so
            // callers must check first.
            handler(handler.Target, e);
        }
    }
}
