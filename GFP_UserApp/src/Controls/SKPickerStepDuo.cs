namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Step picker of a duo-step burner: narrow, low and high.
    /// </summary>
    internal class SKPickerStepDuo : SKPickerStep
    {
        internal static readonly string[] STEP_CIRCLE_PICTURE_FILE_NAME = { "STEP_functie_smal.svg", "STEP_functie_laag.svg", "STEP_functie_hoog.svg" };

        protected override string[] Pictures => STEP_CIRCLE_PICTURE_FILE_NAME;
    }
}
