namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Step picker of an E-Fire's heating: off, low and high.
    /// </summary>
    internal class SKPickerStepEFire : SKPickerStep
    {
        internal static readonly string[] STEP_CIRCLE_PICTURE_FILE_NAME = { "STEP_verwarming_uit.svg", "STEP_verwarming_laag.svg", "STEP_verwarming_hoog.svg" };

        protected override string[] Pictures => STEP_CIRCLE_PICTURE_FILE_NAME;
    }
}
