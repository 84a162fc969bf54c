namespace NorvaTro.Gfp.EventArguments
{
    /// <summary>
    /// Error raised by a controller: the code and a message that may be empty.
    /// </summary>
    public class ControllersErrorCodeEventArgs : System.EventArgs
    {
        public ControllersErrorCodeEventArgs(Controllers.ErrorCode errorCode, string message = "")
        {
            ErrorCode = errorCode;
            Message = message;
        }

        public Controllers.ErrorCode ErrorCode { get; }

        public string Message { get; }
    }

    /// <summary>
    /// Error raised by a service (scheduler, storage): the code and a message.
    /// </summary>
    public class ServicesErrorCodeEventArgs : System.EventArgs
    {
        public ServicesErrorCodeEventArgs(Services.ErrorCode errorCode, string message)
        {
            ErrorCode = errorCode;
            Message = message;
        }

        public Services.ErrorCode ErrorCode { get; }

        public string Message { get; }
    }
}
