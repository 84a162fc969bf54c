using System;
using System.Globalization;
using System.Linq;

using Xamarin.Forms;

using NorvaTro.Gfp.Design;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// <para>Converter om te controleren of het nummer(s) overeenkomt/komen met een bepaalde waarde.</para>
    /// <para>Bijvoorbeeld 4.0 == 4.0</para>
    /// </summary>
    /// <typeparam name="T">Object van de klasse waarop logging wordt toegepast.</typeparam>
    public class IsNumberEqual<T>: IMultiValueConverter
    {
        /// <summary>
        /// <para>CLASS:        IsNumberEqual</para>
        /// <para>FUNCTIE:      Convert</para>
        /// <para>GENERATION:   --</para>
        /// 
        /// <para>BESCHRIJVING:</para>
        /// <para> </para>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// 
        /// <returns></returns>
        public object Convert(/* IN */     object[]    value, 
                              /* IN */     Type        targetType, 
                              /* IN */     object      parameter, 
                              /* IN */     CultureInfo culture)
        {
            // ! check of alle meegegeven waarden van het type 'double' zijn
            if (!value.All(v => v is double))
            {
                // Any non-double entry, including null or an unset binding value, makes the result
                // false instead of throwing.
                Logging.Log(this, Project.ID, (uint)Component.Onbekend,
                    $"{Component.Onbekend}",
                    LogLevel.Warn, "De waarden van de value-array dienen Double te zijn");

                return false;
            }

            // ! check of alle meegegeven nummers gelijk zijn aan het eerste nummer
            double firstNumber = (double)value.First();
            // Exact double comparison, so 4.0 and 4.0000001 count as different. An empty array
            // throws on First before this line is reached.
            return value.All(v => (double)v == firstNumber);
        }

        /// <summary>
        /// <para>CLASS:        IsNumberEqual</para>
        /// <para>FUNCTIE:      ConvertBack</para>
        /// <para>GENERATION:   --</para>
        /// 
        /// <para>BESCHRIJVING:</para>
        /// <para> </para>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// 
        /// <returns></returns>
        public object[] ConvertBack(/* IN */     object     value, 
                                    /* IN */     Type[]     targetType, 
                                    /* IN */     object     parameter, 
                                    /* IN */     CultureInfo culture)
        {
            // Binding is one-way only; returns null, so a two-way binding gets nothing back.
            Logging.Log(this, Project.ID, (uint)Component.Onbekend,
                $"{Component.Onbekend}",
                LogLevel.Error, "De functie ConvertBack wordt niet ondersteund");

            return default;
        }
    }
}
