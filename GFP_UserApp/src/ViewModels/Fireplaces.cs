namespace NorvaTro.Gfp.Hmi.ViewModels
{
    using System.Collections.ObjectModel;

    using NorvaTro.Gfp.EventArguments;
    using NorvaTro.Gfp.Services;

    /// <summary>
    /// Known fireplaces.
    /// </summary>
    public class Fireplaces
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Fireplaces" /> class.
        /// </summary>
        public Fireplaces() => this.StoredFireplaces = new ObservableCollection<IStoredFp>(Application.FpScan.KnownFireplaces);

        #endregion

        #region Properties

        /// <summary>
        /// Gets the stored fireplaces.
        /// </summary>
        public ObservableCollection<IStoredFp> StoredFireplaces { get; private set; }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public void Start()
        {
            // The update callback is registered before scanning starts, so fireplaces found by the
            // scan are not missed.
            Application.FpScan.OnUpdateFireplace(this.OnUpdateFireplace);

            // Any active fireplace session is stopped before scanning; Gfp may be null when no
            // fireplace has been opened yet.
            Application.Gfp?.Stop();
            Application.FpScan.CheckNetworkStatus();
            // Stop unregisters the same callback and stops the scan, so each Start must be paired
            // with a Stop.
            Application.FpScan.StartScan(30);
        }

        /// <inheritdoc/>
        public void Stop()
        {
            Application.FpScan.OnUpdateFireplace(this.OnUpdateFireplace, false);

            Application.FpScan.StopScan(true);
        }

        /// <summary>
        /// Called when [user interface update].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="fp">The fp.</param>
        private void OnUpdateFireplace(object sender, UpdateActionEventArgs<IStoredFp> fp)
        {
            // Applies the add, change or remove action from the scanner to the bound list.
            Application.UpdateObservableValues(this.StoredFireplaces, fp);
        }

        #endregion
    }
}
