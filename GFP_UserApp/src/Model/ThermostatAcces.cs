namespace NorvaTro.Gfp.Hmi.Model
{
    /// <summary>
    /// The levels of access for the control device; both server and client have to send in the correct combination from these enumerations.
    /// </summary>
    public enum ThermostatAcces
    {
        /// <summary>
        /// Internal value to store errors in.
        /// </summary>
        Unknown,
        /// <summary>
        /// No manual fireplace control or thermostat mode activator will be made available.
        /// </summary>
        NoAccess,
        /// <summary>
        /// The fireplace can be opterated manually by increasing and decreasing the height and depth of the fire, and the emulation mode can be activated.
        /// </summary>
        ManualOnly,
        /// <summary>
        /// Besides manual control, the thermostat can also be manipulated and activated.
        /// </summary>
        Full
    }
}
