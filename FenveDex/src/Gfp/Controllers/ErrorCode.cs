/*
 * Error codes carried by ControllersErrorCodeEventArgs; the connect path raises ShowFireplaces,
 * NotPaired and InterfaceIdMissmatch, and RetryAttemptsExceeded from a data controller triggers a
 * device cache refresh.
 */
namespace NorvaTro.Gfp.Controllers
{
    public enum ErrorCode
    {
        Unknown,
        ShowFireplaces,
        InterfaceIdMissmatch,
        InvalidIpAddress,
        NotPaired,
        AccessLevelMismatch,
        ResetDataComplete,
        ResetGfpComplete,
        RtcNotSynchronized,
        FireplaceControlDisabled,
        BluetoothException,
        WriteBeforeRead,
        ThermostatProgramCorrupted,
        RetryAttemptsExceeded,
        InvalidInput,
        EnableBluetoothFailed,
        EnableWiFiFailed,
        UnreachableHost,
    }
}
