using System;
using System.Threading.Tasks;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts
{
    /// <summary>
    /// Platform-specific adapter; the integer return values of Start, Stop and
    /// TriggerAuthorizationPopup are status codes.
    /// </summary>
    public interface IAdapter
    {
        int Start();
        int Stop();
        event EventHandler<bool> OnWiFiStateChanged;
        AdapterState AdapterState { get; }
        WiFiAdapter WiFiIpAdapter { get; }
        void OpenSettings();
        int TriggerAuthorizationPopup();
        Task<bool> RequestAdapterConnectionAsync();
    }

    public enum WiFiAdapterCode
    {
        /// <summary>
        ///     Fault in UWP Wifi adapter
        /// </summary>
        Unknown,

        /// <summary>
        ///     Phone has Wifi disabled
        /// </summary>
        AdapterDisabled,

        /// <summary>
        ///     Unhandled Socket exception
        /// </summary>
        SocketException,

        /// <summary>
        ///     Generic error
        /// </summary>
        UnexpectedFailure
    };
}
