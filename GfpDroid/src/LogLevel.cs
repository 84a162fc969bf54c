/*
 * Bit-flag log levels, four each for info, warning and error plus Critical, each on its own bit so
 * they combine with OR and are tested by masking.
 */
using Android.Runtime;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Droid;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Droid
{
    [Flags]
    public enum LogLevel : uint
    {
        None = 0b_0000_0000_0000_0000,
        Info_1 = 0b_0000_0000_0000_0001,
        Info_2 = 0b_0000_0000_0000_0010,
        Info_3 = 0b_0000_0000_0000_0100,
        Info_4 = 0b_0000_0000_0000_1000,
        Warn_1 = 0b_0000_0000_0001_0000,
        Warn_2 = 0b_0000_0000_0010_0000,
        Warn_3 = 0b_0000_0000_0100_0000,
        Warn_4 = 0b_0000_0000_1000_0000,
        Error_1 = 0b_0000_0001_0000_0000,
        Error_2 = 0b_0000_0010_0000_0000,
        Error_3 = 0b_0000_0100_0000_0000,
        Error_4 = 0b_0000_1000_0000_0000,
        Critical = 0b_0001_0000_0000_0000,
        /// <summary>
        /// Covers Warn_1 through Critical, bits 4 to 12: Error_2 masked with it is non-zero, while
        /// Info_3 gives zero.
        /// </summary>
        WarningOrAbove = 0b_0001_1111_1111_0000,
        All = 0b_1111_1111_1111_1111_1111_1111_1111_1111,
    }
}
