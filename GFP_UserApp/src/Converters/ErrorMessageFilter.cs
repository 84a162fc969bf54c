/*
 * Removes from a bound collection of GfpError the entries that are inactive or at Healthy level
 * and whose LastOccurred lies before the gateway's ResetErrorHistoryDate, then returns that same
 * collection. Entries that are active with a non-healthy level stay, whatever their date.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Deze klasse haalt de foutmeldingen weg die niet actief zijn of geen foutniveau hebben en die voor de reset-datum van de foutgeschiedenis voor het laatst opgetreden zijn.
    /// </summary>
    public class ErrorMessageFilter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                Logging.LogInformation($"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return Array.Empty<GfpError>().AsEnumerable<GfpError>();
            }
            if (!(value is IEnumerable<GfpError>))
            {
                Logging.LogWarning($"De value dient IEnumerable van GfpErrorCode te zijn.");
                return Array.Empty<GfpError>().AsEnumerable<GfpError>();
            }
            // Count() is evaluated again on every pass because the loop shrinks the collection it
            // walks.
            for (int i = 0; i < ((IEnumerable<GfpError>)value).Count(); i++)
            {
                GfpError gfpError = ((IEnumerable<GfpError>)value).ElementAt(i);
                if (!gfpError.Active || gfpError.ErrorLevel == ErrorLevelIndicator.Healthy)
                {
                    // Both conditions must hold: an inactive error that occurred after the reset
                    // date is kept.
                    if (gfpError.LastOccurred < Controllers.Gfp.Instance.Gateway.ResetErrorHistoryDate)
                    {
                        // The collection is changed in place, which requires it to be an
                        // ICollection; after a successful removal i steps back so the element that
                        // moved into slot i is not skipped, e.g. removing index 2 of five moves
                        // the old index 3 into index 2.
                        if (((ICollection<GfpError>)value).Remove(gfpError))
                            i--;
                    }
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return Array.Empty<GfpError>().AsEnumerable<GfpError>();
        }
    }
}
