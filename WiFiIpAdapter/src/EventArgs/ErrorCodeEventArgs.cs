/*
 * Event data pairing a controller error code with a finer ItcError detail and a message, all set
 * once in the constructor.
 */
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.EventArgs
{
    public class ErrorCodeEventArgs: System.EventArgs
    {
        public IOTCM_ERRORCODES ErrorCode { get;  }
        public ItcError DetailCode { get; }
        public string Message { get;  }

        internal ErrorCodeEventArgs(IOTCM_ERRORCODES errorCode, string message, ItcError detailCode)
        {
            DetailCode = detailCode;
            ErrorCode = errorCode;
            Message = message;
        }
    }
}
