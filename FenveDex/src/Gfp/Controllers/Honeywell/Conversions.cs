/*
 * Turns raw controller diagnostic records into GfpError objects and builds the 32-byte mask for a
 * reset request. The two decoders read fixed-length records: a 10-byte counter with a
 * day-resolution date, and a 16-byte system counter with a to-the-second timestamp plus active and
 * level data. Each decoder unpacks bit fields by hand and rejects a wrong length by returning
 * null. GetResetFlags maps one ResetFlags value to a fresh array with fixed bits set.
 */
#region

using System;
using NorvaTro.Gfp.Design;

#endregion

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal static class Conversions
    {
        private const ushort MAX_DIAGNOSTIC_MESSAGE_BURNING_HOURS = 6000;
        private const byte MAX_DIAGNOSTIC_MESSAGE_COUNT = 250;
        /// <summary>
        /// A year field with all six bits set decodes to 63 + 2020 = 2083, so this value marks a
        /// timestamp the controller does not know.
        /// </summary>
        internal const int UNKNOWN_DATE_YEAR = 2083;

        /// <summary>
        /// Record layout: bytes 0-1 error code, bytes 2-3 packed date, bytes 4-7 burning hours,
        /// bytes 8-9 occurrence count; any other length returns null.
        /// </summary>
        internal static GfpError DiagnosticCounter(byte[] data)
        {
            if (data.Length != 10)
            {
                return null;
            }
            GfpError error = new GfpError();
            // Only the low 13 bits form the code; the top three bits are dropped here, while
            // SysDiagnosticCounter passes the full word to GetErrorLevel.
            int errorCode = Shared.GetInt16(data, 0) & 0x1FFF;
            error.ErrorCode = (GfpErrorCode) ((ushort) errorCode);
            ushort val = (ushort) Shared.GetUint16(data, 2);
            // The date packs 7 bits of years since 2000, 4 bits of month and 5 bits of day, e.g.
            // 0x2A6F gives 21 + 2000 = 2021, month 3, day 15.
            int year = ((val & 0xfe00) >> 9) + 2000;
            int month = (val & 0x01E0) >> 5;
            int day = (val & 0x001F);
            if (val > 0)
            {
                // A non-zero but impossible date, such as month 0, is swallowed here, and
                // LastOccurred keeps whatever GfpError starts with.
                try
                {
                    error.LastOccurred = new DateTime(year, month, day);
                }
                catch (ArgumentOutOfRangeException) { }
            }
            else
            {
                error.LastOccurred = DateTime.MinValue;
            }
            error.BurningHours = Shared.GetUint32(data, 4);
            error.Counts = (int)Shared.GetUint16(data, 8);
            return error;
        }

        /// <summary>
        /// Record layout: bytes 0-1 level and code, bytes 2-5 timestamp, byte 6 active flag, bytes
        /// 8-9 burning hours (16 bits here), bytes 10-11 count; other lengths return null.
        /// </summary>
        internal static GfpError SysDiagnosticCounter(byte[] data)
        {
            if (data.Length != 16)
            {
                return null;
            }
            GfpError error = new GfpError();
            int errorCode = Shared.GetInt16(data, 0) & 0x1FFF;
            error.ErrorCode = (GfpErrorCode)((ushort)errorCode);
            error.ErrorLevel = FenveDex.GetErrorLevel((ushort)Shared.GetUint16(data, 0));
            uint lastOccurred = Shared.GetUint32(data, 2);
            // From the top bit down, the timestamp packs 6 bits of years since 2020, then 4 bits
            // of month, 5 of day, 5 of hour, 6 of minute and 6 of second.
            int year = (int)((lastOccurred & 0xFC00_0000) >> 26) + 2020;
            int month = (int)((lastOccurred & 0x3C0_0000) >> 22);
            int day = (int)((lastOccurred & 0x3E_0000) >> 17);
            int hour = (int)((lastOccurred & 0x1F000) >> 12);
            int minute = (int)((lastOccurred & 0xFC0) >> 6);
            int second = (int)(lastOccurred & 0x3F);
            if (lastOccurred > 0)
            {
                // The unknown-year marker is logged and mapped to MinValue without trying to build
                // a DateTime.
                if (year != UNKNOWN_DATE_YEAR)
                {
                    try
                    {
                        error.LastOccurred = new DateTime(year, month, day, hour, minute, second);
                    }
                    catch (ArgumentOutOfRangeException) { }
                }
                else
                {
                    error.LastOccurred = DateTime.MinValue;
                    Logging.Log(lastOccurred, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_1, "De datum is onbekend.");
                }
            }
            else
            {
                error.LastOccurred = DateTime.MinValue;
            }
            error.Active = (Shared.GetByte(data, 6) & 0x01) > 0;
            error.BurningHours = Shared.GetUint16(data, 8);
            error.Counts = (int)Shared.GetUint16(data, 10);
            return error;
        }

        /// <summary>
        /// Returns a new 32-byte mask on each call, with the bits for the requested reset set; a
        /// flag with no case gives all zeros, and OdmAll sets every bit.
        /// </summary>
        internal static byte[] GetResetFlags(ResetFlags flags)
        {
            byte[] resetBits = new byte[32];
            switch (flags)
            {
                case ResetFlags.DealerPlusSettings:
                    resetBits[3] = 0x06;
                    resetBits[9] = 0x42;
                    break;
                case ResetFlags.DealerSettings:
                    resetBits[11] = 0x02;
                    break;
                case ResetFlags.DiagnosticDataDealer:
                    resetBits[19] = 1;
                    break;
                case ResetFlags.DiagnosticDataOdm:
                    resetBits[19] = 0x04;
                    break;
                case ResetFlags.DiagnosticDataOem:
                    resetBits[19] = 0x02;
                    break;
                case ResetFlags.ExternalDevices:
                    resetBits[23] = 0x0F;
                    break;
                case ResetFlags.OdmAll:
                    for (int i = 0; i < resetBits.Length; i++)
                    {
                        resetBits[i] = 0xff;
                    }
                    break;
                case ResetFlags.OdmSettings:
                    resetBits[0] = 0x01;
                    resetBits[1] = 0xF4;
                    resetBits[9] = 0x10;
                    break;
                case ResetFlags.OemSettings:
                    resetBits[1] = 0x1B;
                    resetBits[7] = 0x01;
                    resetBits[9] = 0x09;
                    break;
                case ResetFlags.Thermostat:
                    resetBits[11] = 0x08;
                    break;
                case ResetFlags.UserSettings:
                    resetBits[9] = 0xA0;
                    resetBits[13] = 0x06;
                    resetBits[15] = 0x01;
                    break;
                case ResetFlags.Statistics:
                    resetBits[25] = 0x10;
                    break;
            }
            return resetBits;
        }
    }
}
