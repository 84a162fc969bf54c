using System;

namespace NorvaTro.Gfp.Hmi
{
    /// <summary>
    /// Position and dimensions of a component.
    /// </summary>
    [Flags]
    public enum Position
    {
        /// <summary>
        /// An undefined position and dimension.
        /// </summary>
        Unknown = 0b0000,

        /// <summary>
        /// Height of the component.
        /// </summary>
        Height = 0b0001,

        /// <summary>
        /// Left position of the component.
        /// </summary>
        Left = 0b0010,

        /// <summary>
        /// Top position of the component.
        /// </summary>
        Top = 0b0100,

        /// <summary>
        /// Width of the component.
        /// </summary>
        Width = 0b1000
    }
}
