/*
 * Builds the labels for the statistics view. StatisticsDescription reads its bound value only when
 * logging; it formats a title from the shared FenveDex detail level and requested date, so its
 * text changes only when the binding runs again. StatisticsTime maps the bound detail level to the
 * name of the unit one step finer, such as hours for a day.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class StatisticsDescription : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (Middleware.Interfaces.FenveDex.StatisticsDetailLevel)
            {
                // Day uses the culture's short date pattern "d", and Month the year-month pattern
                // "Y".
                case Interfaces.StatisticsDetailLevel.Day:
                    return Middleware.Interfaces.FenveDex.StatisticsRequestedDate.ToString("d", culture);
                case Interfaces.StatisticsDetailLevel.Week:
                    // The week number comes from the invariant calendar, independent of the
                    // display culture. Weeks start on Monday, and the first week is the first one
                    // with at least four days in the new year. The year shown is the date's
                    // calendar year, so a date in the first days of January can be labelled week
                    // 52 or 53 with the new year.
                    return $"{Languages.Translations.StatisticsWeekChart} {CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(Middleware.Interfaces.FenveDex.StatisticsRequestedDate, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)}, {Middleware.Interfaces.FenveDex.StatisticsRequestedDate.Year}";
                case Interfaces.StatisticsDetailLevel.Month:
                    return Middleware.Interfaces.FenveDex.StatisticsRequestedDate.ToString("Y", culture);
                case Interfaces.StatisticsDetailLevel.Year:
                    // Year returns the boxed int itself rather than a string, and Decade ignores
                    // the date and shows a fixed two-part text.
                    return Middleware.Interfaces.FenveDex.StatisticsRequestedDate.Year;
                case Interfaces.StatisticsDetailLevel.Decade:
                    return Languages.Translations.Statistics + " > " + Languages.Translations.StatisticsDecade;

                default:
                    Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, $"{nameof(Interfaces.StatisticsDetailLevel)} '{(Interfaces.StatisticsDetailLevel)value}' wordt niet ondersteund.");
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie ConvertBack wordt niet ondersteund.");
            return Interfaces.StatisticsDetailLevel.Day;
        }
    }

    public class StatisticsTime : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is Interfaces.StatisticsDetailLevel) == false)
            {
                // Non-enum input, null included, is rejected before the switch, so the cast below
                // cannot fail.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, $"De value dient StatisticsDetailLevel te zijn.");
                return string.Empty;
            }

            switch ((Interfaces.StatisticsDetailLevel)value)
            {
                case Interfaces.StatisticsDetailLevel.Day: return Languages.Translations.StatisticsHour;

                case Interfaces.StatisticsDetailLevel.Week:
                case Interfaces.StatisticsDetailLevel.Month:
                    return Languages.Translations.StatisticsDay;

                case Interfaces.StatisticsDetailLevel.Year: return Languages.Translations.StatisticsMonth;
                case Interfaces.StatisticsDetailLevel.Decade: return Languages.Translations.StatisticsYear;

                default:
                    Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, $"{nameof(Interfaces.StatisticsDetailLevel)} '{(Interfaces.StatisticsDetailLevel)value}' wordt niet ondersteund.");
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie ConvertBack wordt niet ondersteund.");
            return Interfaces.StatisticsDetailLevel.Day;
        }
    }
}
