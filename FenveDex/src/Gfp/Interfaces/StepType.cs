namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// The flame width steps of the fireplace (NoStep, SingleStepBase, DuoStepBase, as the control
    /// record counts them) and the names the screens give the same kinds: no step (Step, Rotary),
    /// low/high (StepLowHigh, Toggle) and the three-position picker (StepOnOffPicker, Picker, Duo).
    /// </summary>
    public enum StepType
    {
        NoStep,
        SingleStepBase,
        DuoStepBase,
        Ignition,
        Step = NoStep,
        Rotary = NoStep,
        StepLowHigh = SingleStepBase,
        Toggle = SingleStepBase,
        StepOnOffPicker = DuoStepBase,
        Picker = DuoStepBase,
        Duo = DuoStepBase,
    }
}
