/*
 * Generic state and update-action enums for the Gfp namespace; each defaults to Unknown.
 */
namespace NorvaTro.Gfp
{
    public enum State
    {
        Unknown,
        Started,
        Stopped
    }

    public enum UpdateAction
    {
        Unknown,
        Add,
        Remove
    }
}
