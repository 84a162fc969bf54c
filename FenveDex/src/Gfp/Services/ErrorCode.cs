namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// Codes of the services' error events: the storage's failures and the scheduler's task
    /// timeout (N1).
    /// </summary>
    public enum ErrorCode
    {
        Unknown,
        N1,
        FileEmpty,
        SelectFailed,
        InsertFailed,
        UpdateFailed,
        DeleteFailed,
    }
}
