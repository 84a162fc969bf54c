namespace NorvaTro.Gfp.EventArguments
{
    /// <summary>
    /// Request to the data controllers to read their configuration again, e.g. after a factory
    /// reset; tells whether the user has dealer access or higher.
    /// </summary>
    public class UpdateConfigurationRequest : System.EventArgs
    {
        public UpdateConfigurationRequest(bool isDealerOrHigher)
        {
            IsDealerOrHigher = isDealerOrHigher;
        }

        public bool IsDealerOrHigher { get; }
    }
}
