using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee het binnen of buiten een bepaalde (ingegeven) range gecontroleerd kan worden.
    /// </summary>

    // Voorbeeld 1 - XAML.
    // IsEnable = "{Binding GfpenContainer.GfpSelected.Belevingsmodule.T1exDiagnose, Converter = {StaticResource IsInRange}}

    // Voorbeeld 2 - XAML.
    // IsEnable = "{Binding GfpenContainer.GfpSelected.Belevingsmodule.T1exDiagnose, Converter = {StaticResource IsInRange}, ConverterParameterMinValue = 10, ConverterParameterMaxValue = 20}}

    public class IsInRange<T> : BindableObject, IValueConverter
    {
        /// <summary>
        /// Minimum grens.
        /// </summary>
        public static BindableProperty MinValueProperty =
            BindableProperty.Create(nameof(MinValue), typeof(int), typeof(IsInRange<T>), -1, BindingMode.TwoWay);
        /// <summary>
        /// Default -1 means not set; Convert refuses to compare while either bound is still below
        /// 0.
        /// </summary>
        public int MinValue
        {
            get { return (int)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        /// <summary>
        /// Maximale grens.
        /// </summary>
        public static BindableProperty MaxValueProperty =
            BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(IsInRange<T>), -1, BindingMode.TwoWay);
        /// <summary>
        /// Inclusive upper bound; with MinValue 10 and MaxValue 20 both 10 and 20 pass.
        /// </summary>
        public int MaxValue
        {
            get { return (int)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        /// <summary>
        /// Only a boxed int is compared; a double or uint value goes to the type check and is not
        /// accepted.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Controleer of value is geinitialiseerd. Bij het opstarten van de applicatie is de initiele waarde null.
            if(value == null)
            {
                // On every rejected input this returns int 0, not a bool, so the target must cope
                // with both.
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");

                return 0;
            }

            // Is het niet gecast naar het goede ariabele type?
            if (value is int == false)
            {
                // A value of any type other than int ends here.
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De value dient Double te zijn.");

                return 0;
            }

            // Controleer of argument is aangegeven.
            if (MinValue < 0)
            {
                // A bound of 0 is allowed; only negatives, such as the -1 default, are rejected.
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, $"De {nameof(MinValue)} = {MinValue } dient groter dan 0 te zijn.");

                return 0;
            }

            // Controleer of argument is aangegeven.
            if (MaxValue < 0)
            {
                // Same check for the upper bound; a MaxValue below MinValue is not checked and
                // gives false for every value.
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, $"De {nameof(MaxValue)} = {MaxValue } dient groter dan 0 te zijn.");

                return 0;
            }

            // Controleer of value gelijk of gelegen is tussen minValue en maxValue.
            return MinValue <= (int)value && (int)value <= MaxValue;
        }

        /// <summary>
        /// One-way converter; the returned 0 is not written back in a meaningful way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return 0;
        }
    }
}
