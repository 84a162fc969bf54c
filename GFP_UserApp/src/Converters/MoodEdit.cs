/*
 * Binding converters between mood-edit enum values and zero-based integer positions. The two
 * transition converters look up a MoodEditTransition in a static array on MoodEditLightTop or
 * MoodEditLightBottom and return its index, and map an index back to the element at that position.
 * Those arrays alone fix the ordering, so reordering one changes the index each transition gets.
 * The layout converter instead hard-codes a four-step mapping between the odd MoodEditLayout
 * members and 0 to 3. Bad input is logged as a warning and replaced by a fallback rather than
 * thrown.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class MoodEditTransitionTop : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return 0;
            }

            if ((value is MoodEditTransition) == false)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"value dient 'MoodEditTransition' te zijn.");
                return 0;
            }

            // IndexOf with a predicate comes from Xamarin.Forms.Internals and yields the first
            // matching position or -1. A transition listed twice therefore maps to its first
            // index, and one not listed gives -1.
            var moodEditTransitionTopIndex = MoodEditLightTop.MoodEditTransitionTop.IndexOf(t => t == (MoodEditTransition)value);
            if (moodEditTransitionTopIndex >= 0) return moodEditTransitionTopIndex;

            // Reached only when the lookup gave -1, so the logged index is -1 here. The caller
            // then gets 0, which selects the first transition in the array.
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(moodEditTransitionTopIndex)} '{moodEditTransitionTopIndex}' wordt niet ondersteund.");
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is int) == false)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"value dient 'Int32' te zijn.");
                // Non-int input, null included, yields the enum's default member instead of an
                // index lookup.
                return default(MoodEditTransition);
            }

            // Controleren of de waarde houdbaar is...
            if ((int)value >= 0 && (int)value < MoodEditLightTop.MoodEditTransitionTop.Length)
                return MoodEditLightTop.MoodEditTransitionTop[(int)value];

            // Out-of-range input such as -1, or an index equal to the array length, ends here. The
            // bounds check above keeps the indexer from throwing.
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(value)} '{(int)value}' wordt niet ondersteund.");
            return 0;
        }
    }

    public class MoodEditTransitionBottom : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return 0;
            }

            if ((value is MoodEditTransition) == false)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"value dient 'MoodEditTransition' te zijn.");
                return 0;
            }

            // Same lookup as the top converter but against
            // MoodEditLightBottom.MoodEditTransitionBottom. Top and bottom indices are
            // independent, so one transition can sit at different positions in each array.
            var moodEditTransitionBottomIndex = MoodEditLightBottom.MoodEditTransitionBottom.IndexOf(t => t == (MoodEditTransition)value);
            if (moodEditTransitionBottomIndex >= 0)
                return moodEditTransitionBottomIndex;

            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(moodEditTransitionBottomIndex)} '{moodEditTransitionBottomIndex}' wordt niet ondersteund.");
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is int) == false)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"value dient 'Int32' te zijn.");
                return default(MoodEditTransition);
            }

            // Controleren of de waarde houdbaar is...
            if ((int)value >= 0 && (int)value < MoodEditLightBottom.MoodEditTransitionBottom.Length)
                return MoodEditLightBottom.MoodEditTransitionBottom[(int)value];

            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(value)} '{(int)value}' wordt niet ondersteund.");
            return 0;
        }
    }

    /// <summary>
    /// Maps only L1, L3, L5 and L7 to positions 0 to 3; the even members have no position of their
    /// own.
    /// </summary>
    public class MoodEditLayout : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return 0;
            }

            if ((value is Interfaces.MoodEditLayout) == false)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"value dient 'MoodEditLayout' te zijn.");
                return 0;
            }

            switch ((Interfaces.MoodEditLayout)value)
            {
                case Interfaces.MoodEditLayout.L1: return 0;
                case Interfaces.MoodEditLayout.L3: return 1;
                case Interfaces.MoodEditLayout.L5: return 2;
                case Interfaces.MoodEditLayout.L7: return 3;

                // Even layouts are accepted without logging and shown as position 0, so a round
                // trip turns them into L1. For example, L4 gives 0, and ConvertBack of 0 gives L1.
                case Interfaces.MoodEditLayout.L0:
                case Interfaces.MoodEditLayout.L2:
                case Interfaces.MoodEditLayout.L4:
                case Interfaces.MoodEditLayout.L6:
                case Interfaces.MoodEditLayout.L8:
                    return 0;

                // Only a value outside the named members, such as an integer cast to the enum,
                // reaches this logged fallback.
                default:
                    Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(MoodEditLayout)} '{(Interfaces.MoodEditLayout)value}' wordt niet ondersteund.");
                    return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is int) == false)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"value dient 'Int32' te zijn.");
                // Non-int input falls back to L1, the member that position 0 stands for.
                return Interfaces.MoodEditLayout.L1;
            }

            switch ((int)value)
            {
                case 0: return Interfaces.MoodEditLayout.L1;
                case 1: return Interfaces.MoodEditLayout.L3;
                case 2: return Interfaces.MoodEditLayout.L5;
                case 3: return Interfaces.MoodEditLayout.L7;

                default:
                    Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(value)} '{(int)value}' wordt niet ondersteund.");
                    return Interfaces.MoodEditLayout.L1;
            }
        }
    }
}
