/*
 * Helper extensions for the controllers that pack and unpack big-endian integers, dates and
 * zero-terminated UTF-8 text in byte lists, compute an XOR checksum, write integers as hex text
 * and filter property writes. The readers return 0, an empty string or DateTime.MinValue on null
 * or short input instead of throwing, and several helpers log through Logging.Log with
 * Component.Onbekend. Each SetProperty overload compares with the current value through
 * IsPropertyChanged, then asks Gfp.Instance for write access, then clamps through LimitValue or
 * truncates. Random values come from one shared Random instance through RandomBytes, and
 * ScheduledAction hands work to the controller scheduler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using NorvaTro.Gfp.Services;

using Newtonsoft.Json;

namespace NorvaTro.Gfp.Controllers
{
    public static partial class Shared
    {
        #region Public Methods
        /// <summary>
        /// bit 3 tests mask 0x8; 7 is 0b111, so bit 3 is clear and bit 2 is set.
        /// </summary>
        public static bool IsBitSet(this uint value, byte bit)
        {
            return (value & (1 << bit)) != 0;
        }

        /// <summary>
        /// The byte is widened to uint, so 0x80 with bit 7 gives true.
        /// </summary>
        public static bool IsBitSet(this byte value, byte bit) => IsBitSet((uint)value, bit);
        #endregion

        #region Internal Methods
        /// <summary>
        /// One random byte from the shared generator; FirstOrDefault only guards the sequence
        /// shape, since RandomBytes(1) yields exactly one byte.
        /// </summary>
        internal static byte RandomByte => Shared.RandomBytes(1).FirstOrDefault();

        /// <summary>
        /// Four random bytes read big-endian through GetUint32, so every uint value can come out.
        /// </summary>
        internal static uint RandomUint => Shared.RandomBytes(4).GetUint32(0);

        /// <summary>
        /// Decodes a fixed-length, zero-padded UTF-8 field. The first 0 byte ends the text. Any
        /// failure, a null input or too few bytes gives an empty string plus a log entry.
        /// </summary>
        internal static string BytesSplitToString(this IList<byte> values, int index, int count)
        {
            // Holds the text length; it stays count when no 0 byte is found, so a field filled to
            // its full width is decoded whole.
            int tooShortAt = count;

            if (values != null)
            {
                // The field must lie fully inside the list: index 2 with count 4 needs at least 6
                // bytes.
                if (values.Count( ) >= index + count)
                {
                    var bytes = new byte[count];

                    for (int i = 0; i < count; i++)
                    {
                        // Example: count 4 with bytes 'A','B',0,'C' stops at i = 2, so tooShortAt
                        // is 2 and the result is "AB"; bytes after the first 0 are ignored.
                        if (values[i + index] == 0)
                        {
                            tooShortAt = i;
                            break;
                        }
                        else
                        {
                            bytes[i] = values[i + index];
                        }
                    }

                    // Only the bytes before the terminator are copied, so the zero padding never
                    // reaches the decoder.
                    var dst = new byte[tooShortAt];
                    System.Array.Copy(bytes, 0, dst, 0, tooShortAt);

                    try
                    {
                        return System.Text.Encoding.UTF8.GetString(dst);
                    }
                    catch (Exception ex)
                    {
                        Logging.Log(values, 1, 0, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error_1,
                            $"{ex}");
                    }
                }
                else
                {
                    Logging.Log(values, 1, 0, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error_1, 
                        $"{nameof(index)} {index} + {nameof(count)} {count} is groter dan aantal {nameof(values)} {values.Count}.");
                }
            }
            else
            {
                Logging.Log(values, 1, 0, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error_1, "values is null.");
            }

            return string.Empty;
        }

        /// <summary>
        /// Decodes UTF-8 bytes up to the first 0 byte; null gives an empty string.
        /// </summary>
        internal static string BytesToString(this IEnumerable<byte> values)
        {
            if (values != null)
            {
                try
                {
                    // TakeWhile stops at the first 0, so 'H','i',0,'x' decodes to "Hi"; a sequence
                    // without any 0 is decoded whole.
                    return System.Text.Encoding.UTF8.GetString((values.TakeWhile(x => x != 0)).ToArray());
                }
                catch (Exception ex)
                {
                    Logging.Log(values, 1, 0, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error_1,
                        $"{ex}");
                }
            }
            else
            {
                Logging.Log(values, 1, 0, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error_1, "values is null.");
            }

            return string.Empty;
        }

        /// <summary>
        /// The XOR checksum is then XORed with rnd, so the same key is needed to check it.
        /// </summary>
        internal static byte CalculateCrc(this IEnumerable<byte> values, byte rnd)
        {
            // Example: bytes 0x01,0x03 give 0x02, and with rnd 0x10 the result is 0x12.
            return (byte)(CalculateCrc(values) ^ rnd);
        }

        /// <summary>
        /// XOR of all bytes; an empty input gives 0. Example: 0x01,0x03 gives 0x02.
        /// </summary>
        internal static byte CalculateCrc(this IEnumerable<byte> values)
        {
            byte sum = 0;

            foreach (var i in values)
            {
                sum = (byte)(sum ^ i);
            }

            return (byte)sum;
        }

        /// <summary>
        /// 8 bytes: year as big-endian 16 bit, month, day, weekday with Sunday = 1, hour, minute,
        /// second. Example: 2024 becomes 0x07,0xE8.
        /// </summary>
        internal static byte[] DateTimeToByte(this DateTime date)
        {
            // Example: 15 March 2024, a Friday, 10:30:00 gives 0x07,0xE8,3,15,6,10,30,0.
            return new byte[]
            {
                (byte)((date.Year >> 8) & 0xFF),
                (byte)(date.Year & 0xFF),
                (byte)date.Month,
                (byte)date.Day,
                (byte)((int)date.DayOfWeek + 1),
                (byte)date.Hour,
                (byte)date.Minute,
                (byte)date.Second
            };
        }

        /// <summary>
        /// A negative or out-of-range index also gives 0, because ElementAtOrDefault returns the
        /// default byte.
        /// </summary>
        internal static byte GetByte(this IEnumerable<byte> values, int index)
        {
            if (values == null)
                return 0;

            return values.ElementAtOrDefault(index);
        }

        /// <summary>
        /// Reads the DateTimeToByte layout and skips the weekday at byte 4. Invalid or missing
        /// fields give DateTime.MinValue.
        /// </summary>
        internal static DateTime GetDateTime(this IEnumerable<byte> values)
        {
            DateTime result;

            try
            {
                // Missing bytes read as 0, and month or day 0 makes the constructor throw, so a
                // short or null input lands in the catch. Example: 0x07,0xE8,3,15,x,10,30,0 gives
                // 15 March 2024 10:30:00 with an unspecified Kind.
                result = new DateTime(
                    values.GetInt16(0),
                    values.GetInt8(2),
                    values.GetInt8(3),
                    values.GetInt8(5),
                    values.GetInt8(6),
                    values.GetInt8(7));
            }
            catch
            {
                return result = DateTime.MinValue;
            }

            return result;
        }

        /// <summary>
        /// The byte is widened without a sign, so 0xFF gives 255, not -1.
        /// </summary>
        internal static int GetInt8(this IEnumerable<byte> values, int index)
        {
            if (values == null)
                return 0;

            return values.ElementAtOrDefault(index);
        }

        internal static uint GetUint8(this IEnumerable<byte> values, int index)
        {
            if (values == null)
                return 0;

            return values.ElementAtOrDefault(index);
        }

        /// <summary>
        /// Big-endian signed: 0xFF,0xFE gives -2 through the short cast.
        /// </summary>
        internal static int GetInt16(this IEnumerable<byte> values, int index)
        {
            if (values == null)
                return 0;

            return (short)(values.ElementAtOrDefault(index) << 8 | values.ElementAtOrDefault(index + 1));
        }

        /// <summary>
        /// Big-endian unsigned: 0x01,0x02 gives 258. Missing bytes count as 0.
        /// </summary>
        internal static uint GetUint16(this IEnumerable<byte> values, int index)
        {
            if (values == null)
                return 0;

            return (uint)values.ElementAtOrDefault(index) << 8 | values.ElementAtOrDefault(index + 1);
        }

        /// <summary>
        /// Example: 0x01,0x02,0x03 gives 0x010203, which is 66051.
        /// </summary>
        internal static uint GetUint24(this IEnumerable<byte> values, int index)
        {
            if (values == null)
                return 0;

            return (uint)values.ElementAtOrDefault(index) << 16 | (uint)values.ElementAtOrDefault(index + 1) << 8 | values.ElementAtOrDefault(index + 2);
        }

        internal static int GetInt32(IEnumerable<byte> values, int index)
        {
            if (values == null)
                return 0;

            // Each byte is promoted to int before shifting, so 0x80,0,0,0 gives int.MinValue and
            // 0xFF,0xFF,0xFF,0xFF gives -1.
            return values.ElementAtOrDefault(index) << 24 | values.ElementAtOrDefault(index + 1) << 16 | values.ElementAtOrDefault(index + 2) << 8 | values.ElementAtOrDefault(index + 3);
        }

        internal static uint GetUint32(this IEnumerable<byte> values, int index)
        {
            if (values == null)
                return 0;

            // Used by RandomUint; 0x00,0x00,0x01,0x00 gives 256.
            return (uint)values.ElementAtOrDefault(index) << 24 |
                   (uint)values.ElementAtOrDefault(index + 1) << 16 |
                   (uint)values.ElementAtOrDefault(index + 2) << 8 |
                   (uint)values.ElementAtOrDefault(index + 3);
        }

        internal static bool IsPropertyChanged<T>(this GfpProperty<T> property, T value)
        {
            // Uses the default comparer of T, so two nulls count as unchanged and strings compare
            // by their characters.
            return !EqualityComparer<T>.Default.Equals(property.Value, value);
        }

        /// <summary>
        /// count must be between 1 and 31; at 0 the left shift by 32 is masked to 0 and the value
        /// comes back unchanged.
        /// </summary>
        internal static uint RotateRight(uint value, int count)
        {
            return (value >> count) | (value << (32 - count));
        }

        /// <summary>
        /// Runs the callback on the controller scheduler and logs any exception instead of letting
        /// it escape.
        /// </summary>
        internal static void ScheduledAction(this Action callback)
        {
            // The callback is wrapped so that whatever it throws is logged here and never reaches
            // the scheduler.
            Services.ControllerScheduler.RequestCallback(() =>
            {
                try
                {
                    callback?.Invoke();
                }
                catch (ArgumentNullException ex)
                {
                    Log(ex);
                }
                catch (NullReferenceException ex)
                {
                    Log(ex);
                }
                catch (Exception ex)
                {
                    Log(ex);
                }

                // After running the callback, with or without an exception, the lambda returns
                // ControllerSchedulerResult.Unknown to the scheduler.
                return Services.ControllerSchedulerResult.Unknown;
            });
        }

        /// <summary>
        /// Hex text of the low byte: 10 gives "0A".
        /// </summary>
        internal static string SetInt8(int value)
        {
            // Masking keeps only the low byte, so 266 also gives "0A".
            return ToHex((byte)(value & 0xFF)).Aggregate();
        }

        /// <summary>
        /// 258 gives "0102".
        /// </summary>
        internal static string SetInt16(int value)
        {
            return ToHex(
                (byte)((value >> 8) & 0xFF),
                (byte)(value & 0xFF)).Aggregate();
        }

        internal static string SetInt32(int value)
        {
            // Example: 0x01020304 gives "01020304", and -1 gives "FFFFFFFF".
            return ToHex(
                (byte)((value >> 24) & 0xFF),
                (byte)((value >> 16) & 0xFF),
                (byte)((value >> 8) & 0xFF),
                (byte)(value & 0xFF)).Aggregate();
        }

        /// <summary>
        /// Writes big-endian at offset; a buffer that is too short is left silently untouched.
        /// </summary>
        internal static void SetInt16(ref byte[] values, int value, int offset)
        {
            // Example: a 3-byte buffer with offset 2 fails the check because 2 + 2 > 3. A null
            // buffer throws at Length.
            if (values.Length < offset + 2)
            {
                return;
            }

            values[offset] = (byte)((value >> 8) & 0xFF);
            values[offset + 1] = (byte)(value & 0xFF);
        }

        /// <summary>
        /// Unlike the int overload, a buffer that is too short is logged before returning; only the
        /// low 16 bits of value are written.
        /// </summary>
        internal static void SetUInt16(ref byte[] values, uint value, int offset)
        {
            if (values.Length < offset + 2)
            {
                Logging.Log(values, 1, 0, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error_1,
                    $"{nameof(offset)} ({offset} + 2) > {nameof(values)} lengte {values.Length}");

                return;
            }

            values[offset] = (byte)((value >> 8) & 0xFF);
            values[offset + 1] = (byte)(value & 0xFF);
        }

        /// <summary>
        /// Example: 0x01020304 at offset 0 writes 0x01,0x02,0x03,0x04.
        /// </summary>
        internal static void SetInt32(ref byte[] values, int value, int offset)
        {
            if (values.Length < offset + 4)
            {
                Logging.Log(values, 1, 0, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error_1,
                    $"{nameof(offset)} ({offset} + 4) > {nameof(values)} lengte {values.Length}");

                return;
            }

            values[offset] = (byte)((value >> 24) & 0xFF);
            values[offset + 1] = (byte)((value >> 16) & 0xFF);
            values[offset + 2] = (byte)((value >> 8) & 0xFF);
            values[offset + 3] = (byte)(value & 0xFF);
        }

        internal static void SetUint32(ref byte[] values, uint value, int offset)
        {
            if (values.Length < offset + 4)
            {
                return;
            }

            values[offset] = (byte)((value >> 24) & 0xFF);
            values[offset + 1] = (byte)((value >> 16) & 0xFF);
            values[offset + 2] = (byte)((value >> 8) & 0xFF);
            values[offset + 3] = (byte)(value & 0xFF);
        }

        /// <summary>
        /// Returns the value to store. Without write access the current value is kept.
        /// </summary>
        internal static T SetProperty<T>(this GfpProperty<T> property, T value)
        {
            if (!property.IsPropertyChanged(value))
            {
                // Unchanged, so value equals property.Value and either can be returned; the write
                // access check is skipped.
                return value;
            }

            // A denied write returns the current value, so callers that store the result keep the
            // property as it was.
            if (!Gfp.Instance.VerifyWriteAcces(property.WriteAccess))
            {
                return property.Value;
            }

            // typeof(T) is never the Enum type itself, so no enum range check ever runs here.
            if (typeof(T) == typeof(Enum))
            {
                if (!Enum.IsDefined(typeof(T), value))
                {
                    return property.Value;
                }
            }

            return value;
        }

        internal static double? SetProperty(this GfpProperty<double?> property, double? value)
        {
            if (!property.IsPropertyChanged(value))
            {
                return value;
            }

            if (!Gfp.Instance.VerifyWriteAcces(property.WriteAccess))
            {
                return property.Value;
            }

            // Out-of-range values are clamped: with Min 5 and Max 30, 35 becomes 30.
            return value.LimitValue(property.Min, property.Max);
        }

        internal static int? SetProperty(this GfpProperty<int?> property, int? value)
        {
            if (!property.IsPropertyChanged(value))
            {
                return value;
            }

            if (!Gfp.Instance.VerifyWriteAcces(property.WriteAccess))
            {
                return property.Value;
            }

            // Comparer<int?>.Default orders null below every number, so a null value with Min 5 is
            // raised to 5.
            return value.LimitValue((int)property.Min, (int)property.Max);
        }

        internal static string SetProperty(this GfpProperty<string> property, string value)
        {
            if (!property.IsPropertyChanged(value))
            {
                return value;
            }

            if (!Gfp.Instance.VerifyWriteAcces(property.WriteAccess))
            {
                return property.Value;
            }

            // Max is the maximum length: with Max 4, "abcdef" becomes "abcd". A null value throws.
            var len = (int)property.Max;

            // A value no longer than Max is returned as it is.
            var temp = value;

            if (value.Length > len)
            {
                temp = value.Remove(len, value.Length - len);
            }

            return temp;
        }

        internal static byte[] StringToBytes(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return System.Text.Encoding.UTF8.GetBytes(value);
            }
            else
            {
                // Null and empty both give a zero-length array.
                return Enumerable.Empty<byte>().ToArray();
            }
        }
        #endregion

        #region Private Methods
        static string Aggregate(this IEnumerable<string> values)
        {
            // Joins the hex parts in order: "01","02" gives "0102". An empty sequence makes LINQ
            // Aggregate throw, and every caller here passes at least one byte.
            return values.Aggregate((x1, x2) => x1 + x2);
        }

        /// <summary>
        /// One generator shared by RandomByte and RandomUint through RandomBytes.
        /// </summary>
        static readonly Random rnd = new Random();

        static void Log(System.Exception ex)
        {
            // The entry carries the exception message and stack trace, with the exception itself
            // passed as the first argument.
            Logging.Log(ex, 1, 0, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error_1,
                       $"Exception: {ex.Message}, {ex.StackTrace}");
        }

        /// <summary>
        /// Values below min become min; otherwise values above max become max.
        /// </summary>
        static T LimitValue<T>(this T value, T min, T max)
        {
            // Comparer<T>.Default needs T to be comparable; the nullable overloads in this class
            // rely on it ordering null first.
            var comparer = Comparer<T>.Default;

            // Example: with min 5 and max 30, 3 becomes 5, 35 becomes 30 and 12 stays 12. If min
            // is above max, a value below min still becomes min.
            if (comparer.Compare(value, min) < 0)
            {
                value = min;
            }
            else if (comparer.Compare(value, max) > 0)
            {
                value = max;
            }

            return value;
        }

        static IEnumerable<byte> RandomBytes(int length)
        {
            var bytes = new byte[length];

            // Fills the fresh array in place; the array is returned as the sequence.
            rnd.NextBytes(bytes);

            return bytes;
        }

        static IEnumerable<string> ToHex(params byte[] values)
        {
            // The iterator is lazy, so nothing is formatted until Aggregate enumerates it.
            for (int i = 0; i < values.Count(); i++)
            {
                // X2 gives two uppercase hex digits per byte: 10 becomes "0A", 255 becomes "FF".
                yield return $"{values.ElementAtOrDefault(i):X2}";
            }
        }
        #endregion
    }
}
