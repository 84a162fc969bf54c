namespace NorvaTro.Gfp.Controllers
{
    /// <summary>
    /// Connection state of the fireplace link (Gfp.ConnectionState and Gfp.GfpState).
    /// </summary>
    public enum GfpState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
    }
}
