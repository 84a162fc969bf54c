namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// The flame step hardware (NoStep, SingleStepBase, DuoStepBase) and how the screens handle
    /// steps (Step, StepLowHigh, StepOnOffPicker, Duo, Ignition; Toggle, Picker, Rotary settings).
    /// </summary>
    public enum StepType
    {
        NoStep,
        SingleStepBase,
        DuoStepBase,
        Step,
        StepLowHigh,
        StepOnOffPicker,
        Duo,
        Ignition,
        Toggle,
        Picker,
        Rotary,
    }
}
