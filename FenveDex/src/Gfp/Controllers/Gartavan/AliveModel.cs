/*
 * Holds a pairing state byte, a system article id and a system name as internal auto-properties,
 * with no logic.
 */
namespace NorvaTro.Gfp.Controllers.Gartavan
{
    class AliveModel
    {
        internal byte PairingState
        {
            get;
            set;
        }
        internal string SystemArticleId
        {
            get;
            set;
        }
        internal string SystemName
        {
            get;
            set;
        }
    }
}
