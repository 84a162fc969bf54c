using NorvaTro.Gfp.Interfaces;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    using Gfp = NorvaTro.Gfp.Controllers.Gfp;

    /// <summary>
    /// Binding context of the Belevings-module monitoring page: the connected fireplace and the
    /// FenveDex interface whose diagnose readings (voltages, temperatures, spots) the page shows.
    /// </summary>
    public class DiagnosticsMonitoringBelevingsModuleViewModel
    {
        /// <summary>
        /// The fireplace the page was opened for; its IsConnected enables the rows.
        /// </summary>
        public Gfp Gfp { get; } = Gfp.Instance;

        /// <summary>
        /// The interface set of this connection, taken when the page is built.
        /// </summary>
        public IFenveDex FenveDex { get; } = Middleware.Interfaces.FenveDex;
    }
}
