using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Xamarin.Forms;

using NorvaTro.Gfp.Design;

namespace NorvaTro.Gfp.Hmi.Converters.Weather.VisualCrossing
{
    /// <summary>
    /// Turns a weather icon name into the background picture file name; anything not in the list
    /// yields an empty string.
    /// </summary>
    public class IconBase<T>: IValueConverter
    {
        /// <summary>
        /// Every name built in Convert must be listed here exactly, case included, or the converter
        /// returns an empty string.
        /// </summary>
        private static readonly IEnumerable<string> Filename = new[]
        {
            "BackgroundClearDay.png",
            "BackgroundClearNight.png",
            "BackgroundCloudy.png",
            "BackgroundFog.png",
            "BackgroundHail.png",
            "BackgroundPartlyCloudyDay.png",
            "BackgroundPartlyCloudyNight.png",
            "BackgroundRainSnowShowersDay.png",
            "BackgroundRainSnowShowersNight.png",
            "BackgroundRainSnow.png",
            "BackgroundRain.png",
            "BackgroundShowersDay.png",
            "BackgroundShowersNight.png",
            "BackgroundSleet.png",
            "BackgroundSnowShowersDay.png",
            "BackgroundSnowShowersNight.png",
            "BackgroundSnow.png",
            "BackgroundThunderRain.png",
            "BackgroundThunderShowersDay.png",
            "BackgroundThunderShowersNight.png",
            "BackgroundThunder.png",
            "BackgroundWind.png"
        };

        /// <summary>
        /// <para>CLASS:        IconBase</para>
        /// <para>FUNCTIE:      Convert</para>
        /// <para>GENERATION:   --</para>
        /// 
        /// <para>BESCHRIJVING:</para>
        /// <para>Converteerd de waarde van icon (SubString) naar de eigenschap 'Source' van Image.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// 
        /// <returns></returns>
        public object Convert(/* IN */     object       value,
                              /* IN */     Type         targetType,
                              /* IN */     object       parameter,
                              /* IN */     CultureInfo  culture)
        {
            // ! check of de value van het type string is
            if (!(value is string))
            {
                Logging.Log(this, Project.ID, (uint)Component.Onbekend,
                    $"{Component.Onbekend}",
                    LogLevel.Error, "De value dient String te zijn.");
                return string.Empty;
            }

            // ! check of de value niet leeg is
            if ((string)value == string.Empty)
            {
                // An empty icon string cannot yield a file name, so it is rejected before building
                // one.
                Logging.Log(string.Empty, Project.ID, (uint)Component.Onbekend,
                    $"{Component.Onbekend}",
                    LogLevel.Error, "De value is leeg.");
                return string.Empty;
            }

            // ! haal 'snow-showers-day' op uit value, bewerk elk deel 'snow-showers-day' -> 'SnowShowersDay' -> BackgroundSnowShowersDay.png
            string[] iconStr = ((string)value).Split('-');
            // Example: "partly-cloudy-night" splits into partly, cloudy and night, is title-cased
            // and joined to BackgroundPartlyCloudyNight.png.
            StringBuilder filename = new StringBuilder("Background");
            foreach (string iconSubstr in iconStr)
            {
                // Title casing depends on the passed culture; under a culture with different
                // casing rules, such as tr-TR, a part with an i can produce a name that is not in
                // the list.
                string filenameSubstr = culture.TextInfo.ToTitleCase(iconSubstr);                
                filename = filename.Append(filenameSubstr);
            }
            filename = filename.Append(".png");

            // ! check of de filename voorkomt in de filenames
            string filenameStr = filename.ToString();
            // Linear search over 22 entries, ordinal and case-sensitive.
            if (!Filename.Contains(filenameStr))
            {
                Logging.Log(string.Empty, Project.ID, (uint)Component.Onbekend,
                    $"{Component.Onbekend}",
                    LogLevel.Error, $"De filename {filenameStr} wordt niet ondersteund.");
                return string.Empty;
            }

            return filenameStr;
        }

        /// <summary>
        /// <para>CLASS:        IconBase</para>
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
        public object ConvertBack(/* IN */     object       value,
                                  /* IN */     Type         targetType,
                                  /* IN */     object       parameter,
                                  /* IN */     CultureInfo  culture)
        {
            Logging.Log(this, Project.ID, (uint)Component.Onbekend,
                $"{Component.Onbekend}",
                LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return string.Empty;
        }

    }

    /// <summary>
    /// Maps a moon phase from 0.0 to 1.0 onto one of eight icons, each covering a band 0.125 wide
    /// centred on its phase.
    /// </summary>
    public class IconMoonphase<T>: IValueConverter
    {
        /// <summary>
        /// <para>CLASS:        IconMoonphase</para>
        /// <para>FUNCTIE:      Convert</para>
        /// <para>GENERATION:   --</para>
        /// 
        /// <para>BESCHRIJVING:</para>
        /// <para>Converteerd de waarde van Moonphase (0.0 tot 1.0) naar de eigenschap 'Source' van Image.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// 
        /// <returns></returns>
        public object Convert(/* IN */     object       value,
                              /* IN */     Type         targetType,
                              /* IN */     object       parameter,
                              /* IN */     CultureInfo  culture)
        {
            // ! check of de value van het type double is
            if (!(value is double))
            {
                Logging.Log(this, Project.ID, (uint)Component.Onbekend,
                    $"{Component.Onbekend}",
                    LogLevel.Error, "De value dient Double te zijn.");
                return string.Empty;
            }

            // ! check of de value tussen de 0.0 tot 1.0 zit
            if ((double)value < 0.0 || (double)value > 1.0)
            {
                Logging.Log(this, Project.ID, (uint)Component.Onbekend,
                    $"{Component.Onbekend}",
                    LogLevel.Error, $"De {nameof(value)} {value} wordt niet ondersteund.");
                return string.Empty;
            }

            // ! Waxing Crescent
            if ((double)value >= 0.0625 && (double)value < 0.1875)
            {
                return $"IconMoonWaxingCrescent.png";
            }
            // ! First Quarter
            else if ((double)value >= 0.1875 && (double)value < 0.3125)
            {
                return $"IconMoonFirstQuarter.png";
            }
            // ! Waxing Gibbous
            else if ((double)value >= 0.3125 && (double)value < 0.4375)
            {
                return $"IconMoonWaxingGibbous.png";
            }
            // ! Full
            else if ((double)value >= 0.4375 && (double)value < 0.5625)
            {
                return $"IconMoonFull.png";
            }
            // ! Waning Gibbous
            else if ((double)value >= 0.5625 && (double)value < 0.6875)
            {
                return $"IconMoonWaningGibbous.png";
            }
            // ! Last Quarter
            else if ((double)value >= 0.6875 && (double)value < 0.8125)
            {
                return $"IconMoonLastQuarter.png";
            }
            // ! Waning Crescent
            else if ((double)value >= 0.8125 && (double)value < 0.9375)
            {
                return $"IconMoonWaningCrescent.png";
            }
            
            // ! New
            return "IconMoonNew.png";
        }

        /// <summary>
        /// <para>CLASS:        IconMoonphase</para>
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
        public object ConvertBack(/* IN */     object       value,
                                  /* IN */     Type         targetType,
                                  /* IN */     object       parameter,
                                  /* IN */     CultureInfo  culture)
        {
            Logging.Log(this, Project.ID, (uint)Component.Onbekend,
                $"{Component.Onbekend}",
                LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            // Binding is one-way only; the returned 0.0 carries no meaning.
            return 0.0;
        }
    }
}
