/*
 * Converters that treat an integer mood id as one of three user moods, whose ids run from
 * Controllers.Gfp.Instance.MyMoodIdBase to that base plus 2. IsMyMood tests whether an id falls in
 * that window. TextMyMood turns the offset from the base into an edit caption built from the
 * matching Effect.MyMood entry. Both read the base again on every conversion.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class IsMyMood<T> : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is int) == false)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De value dient Int32 te zijn.");
                return 0;
            }

            // Example: with a base of 100 the window is 100 to 102 inclusive, so 102 gives true
            // and 103 gives false.
            var le = (Interfaces.CustomMood)Controllers.Gfp.Instance.MyMoodIdBase;
            var ue = (Interfaces.CustomMood)Controllers.Gfp.Instance.MyMoodIdBase + 2;
            return ((int)value >= (int)le) && ((int)value <= (int)ue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie ConvertBack wordt niet ondersteund.");
            return 0;
        }
    }

    public class TextMyMood<T> : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is int) == false)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De value dient Int32 te zijn.");
                return 0;
            }

            // Subtracting the base gives the zero-based slot. With a base of 100, id 101 selects
            // Effect.MyMood[1], whose Name fills the Edit translation; ids outside the window give
            // a negative or too large slot, which is logged in hex.
            var myMood = (Interfaces.CustomMood)((int)value - Controllers.Gfp.Instance.MyMoodIdBase);

            // Controleren of de waarde houdbaar is...
            if (((int)myMood >= 0) && ((int)myMood <= 2))
                return string.Format(Languages.Translations.Edit, Middleware.Interfaces.Effect.MyMood[(int)myMood].Name) ?? "";

            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(myMood)} = {(int)myMood:X4} wordt niet ondersteund.");
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie ConvertBack wordt niet ondersteund.");
            return 0;
        }
    }
}
