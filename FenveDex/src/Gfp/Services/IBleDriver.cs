using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// The platform's Bluetooth LE driver, registered with the DependencyService by the host.
    /// </summary>
    public interface IBleDriver
    {
        IBluetoothLE BluetoothLE { get; }

        void OpenSettings();

        /// <summary>
        /// Asks for the Bluetooth adapter to be switched on; false when that could not be asked.
        /// </summary>
        Task<bool> RequestEnableAdapter();
    }
}
