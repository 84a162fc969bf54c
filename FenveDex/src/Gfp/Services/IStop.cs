namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// Platform service that closes the application.
    /// </summary>
    public interface IStop
    {
        void CloseApplication();
    }
}
