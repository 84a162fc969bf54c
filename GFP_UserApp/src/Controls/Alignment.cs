namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Common control layout to align or retrieve the layout.
    /// </summary>
    public enum Alignment
    {
        /// <summary>
        /// An unrecognized alignment.
        /// </summary>
        Unknown,

        /// <summary>
        /// A big circle.
        /// </summary>
        Big,

        /// <summary>
        /// A big circle: with an additonal setpoint arc.
        /// </summary>
        BigTwo,

        /// <summary>
        /// A big circle: with an additonal setpoint arc, and level indicators.
        /// </summary>
        BigFive,

        /// <summary>
        /// Button on a big circle.
        /// </summary>
        BigButton,

        /// <summary>
        /// Image on a big circle.
        /// </summary>
        BigImage,

        /// <summary>
        /// Text on a big circle.
        /// </summary>
        BigText,

        /// <summary>
        /// Small box to display a button on.
        /// </summary>
        Button,

        /// <summary>
        /// Small board to display computational error levels on.
        /// </summary>
        ErrorLevelIndicator,

        /// <summary>
        /// A footer at the bottom of the page.
        /// </summary>
        Footer,

        /// <summary>
        /// Small box to display an image on.
        /// </summary>
        Image,

        /// <summary>
        /// A medium circle, in the middle of the big one.
        /// </summary>
        Medium,

        /// <summary>
        /// Small board to display a name on.
        /// </summary>
        Name,

        /// <summary>
        /// A small circle.
        /// </summary>
        Small,

        /// <summary>
        /// Button on a small circle.
        /// </summary>
        SmallButton,

        /// <summary>
        /// A small modified circle.
        /// </summary>
        SmallButtonThermostat,

        /// <summary>
        /// Small box to display a temperature on.
        /// </summary>
        Temperature
    }
}
