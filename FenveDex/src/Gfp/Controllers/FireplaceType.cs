/*
 * Controller types a fireplace can report, with Undefined as the default.
 */
namespace NorvaTro.Gfp.Controllers
{
    public enum FireplaceType
    {
        Undefined,
        ITC_Controller,
        ITC_M_Controller,
        ITC_S_Controller
    }
}
