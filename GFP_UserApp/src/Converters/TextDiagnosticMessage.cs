/*
 * Picks one text field of a diagnostic message for display from a GfpError value. Convert checks
 * for null, for a GfpError value and for a DiagnosticMessageTextDetail parameter, logging and
 * returning an empty string on each failure. It then hands the error to Shared.ParseDiagnosticCode
 * and returns the field the parameter selects. ConvertBack only logs a warning and returns null.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using Xamarin.Forms;
using NorvaTro.Gfp.Hmi.Model;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class TextDiagnosticMessage : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null is checked before the type test so it is logged at Info level rather than
            // Info_4.
            if (value == null)
            {
                Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Info, $"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return string.Empty;
            }
            if (!(value is GfpError))
            {
                Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Info_4, $"De value dient {nameof(GfpErrorCode)} te zijn.");
                return string.Empty;
            }

            if (!(parameter is DiagnosticMessageTextDetail))
            {
                Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Info_4, $"De parameter dient {nameof(DiagnosticMessageTextDetail)} te zijn.");
                return string.Empty;
            }
            DiagnosticMessage diagnosticMessage;
            DiagnosticType diagnosticType;
            string diagnosticCode;
            // Only the parsed message is used below; the type and code outputs are not read.
            Shared.ParseDiagnosticCode((GfpError)value, out diagnosticMessage, out diagnosticType, out diagnosticCode);

            var parameterValue = (DiagnosticMessageTextDetail)parameter;
            switch (parameterValue)
            {
                case DiagnosticMessageTextDetail.Code:
                    return diagnosticMessage.Code;
                case DiagnosticMessageTextDetail.CodeTitle:
                    return diagnosticMessage.CodeTitle;
                case DiagnosticMessageTextDetail.Title:
                    return diagnosticMessage.Title;
                case DiagnosticMessageTextDetail.LastDateOccuredAndCounts:
                    // With a date the result is the date, a comma and a space, then the count;
                    // without a date only Count is returned.
                    if (diagnosticMessage.Date != null)
                    {
                        return $"{diagnosticMessage.Date}, {diagnosticMessage.Count}";
                    }
                    return diagnosticMessage.Count;
            }

            // Reached for any detail value the switch does not handle, which is logged and shown
            // as empty text.
            Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Info_4, $"De {nameof(DiagnosticMessageTextDetail)} is {parameterValue}.");
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return null;
        }
    }
}
