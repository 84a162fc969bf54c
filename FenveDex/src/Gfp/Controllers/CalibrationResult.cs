/*
 * Outcome of a calibration, including failure because the fireplace flame is active.
 */
namespace NorvaTro.Gfp.Controllers
{
    public enum CalibrationResult
    {
        NotAvailable,
        SuccessWithTime,
        SuccessWithoutTime,
        ErrorFireplaceFlameActive
    }
}
