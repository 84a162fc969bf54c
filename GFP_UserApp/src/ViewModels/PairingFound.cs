/*
 * Keeps a live list of fireplaces found by the network scan. Start attaches the discovery and
 * Scanned handlers, stops any current Gfp, checks the network and starts a timed scan. Discovery
 * events then update the list in place. Stop detaches both handlers and ends the scan, and a
 * finished scan closes the views.
 */
using System;
using System.Collections.ObjectModel;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    public class PairingFound
    {
        public ObservableCollection<IStoredFp> FoundFireplaces { get; private set; }

        internal const int ScanTime = 120;
        private const int Minute = 60;

        public PairingFound()
        {
            // The list starts from the fireplaces already discovered. Later additions and changes
            // arrive through OnUpdateFireplace.
            FoundFireplaces = new ObservableCollection<IStoredFp>(Application.FpScan.DiscoveredFireplaces);
        }

        public void Start()
        {
            // Handlers are attached before StartScan, so results from the new scan reach the list.
            Application.FpScan.OnDiscoverFireplace(OnUpdateFireplace, true);
            Application.FpScan.Scanned += OnScanned;
            // Without a current Gfp, Stop is skipped.
            Application.Gfp?.Stop();
            Application.FpScan.CheckNetworkStatus();
            Application.FpScan.StartScan(ScanTime);
        }

        public void Stop()
        {
            Application.FpScan.OnDiscoverFireplace(OnUpdateFireplace, false);
            Application.FpScan.Scanned -= OnScanned;
            Application.FpScan.StopScan();
        }

        private void OnUpdateFireplace(object e, UpdateActionEventArgs<IStoredFp> fp)
        {
            Application.UpdateObservableValues(FoundFireplaces, fp);
        }

        private void OnScanned(object sender, System.EventArgs e)
        {
            // The handler detaches itself first, so a further Scanned event does not remove the
            // views a second time.
            Application.FpScan.Scanned -= OnScanned;
            Application.RemoveViews();
        }
    }
}
