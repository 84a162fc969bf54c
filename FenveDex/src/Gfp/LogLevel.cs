/*
 * Log level bit flags: four info, four warn and four error levels each take one bit, and Critical
 * takes a bit of its own. Info, Warn and Error alias the first level of their group.
 * WarningOrAbove adds bits that never overlap, so the sum equals an OR, 0x1FF0. All sets every bit
 * of the uint.
 */
using System;

namespace NorvaTro.Gfp
{
    [Flags]
    public enum LogLevel : uint
    {
        None = 0x00_00_00_00,

        Info_1 = 0x00_00_00_01,
        Info_2 = 0x00_00_00_02,
        Info_3 = 0x00_00_00_04,
        Info_4 = 0x00_00_00_08,

        Warn_1 = 0x00_00_00_10,
        Warn_2 = 0x00_00_00_20,
        Warn_3 = 0x00_00_00_40,
        Warn_4 = 0x00_00_00_80,

        Error_1 = 0x00_00_01_00,
        Error_2 = 0x00_00_02_00,
        Error_3 = 0x00_00_04_00,
        Error_4 = 0x00_00_08_00,

        Critical = 0x00_00_10_00,

        Info = Info_1,
        Warn = Warn_1,
        Error = Error_1,

        WarningOrAbove = (Warn_1 + Warn_2 + Warn_3 + Warn_4 + Error_1 + Error_2 + Error_3 + Error_4 + Critical),
        All = 0xFF_FF_FF_FF
    }
}
