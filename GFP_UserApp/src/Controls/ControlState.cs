namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// The state of a control.
    /// </summary>
    public enum ControlState
    {
        /// <summary>
        /// A fallback state that gets full alpha and an empty colour.
        /// </summary>
        Unknown,

        /// <summary>
        /// There is no interaction possible.
        /// </summary>
        Disabled,

        /// <summary>
        /// Another part of the control is being interacted with.
        /// </summary>
        Focused,

        /// <summary>
        /// The control is in its base state.
        /// </summary>
        Normal
    }
}
