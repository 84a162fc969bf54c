/*
 * Static helpers that turn fireplace data into what the HMI shows. Mood and pattern ids become
 * embedded image file names, GfpError records become filled DiagnosticMessage objects, and
 * booleans, colours, days, doubles and software versions become text; it also parses '|' lists,
 * enums and doubles, and converts between Celsius and Fahrenheit. ParseDiagnosticCode is the
 * largest piece: it copies counts and dates from the error, uses one switch on the numeric code to
 * pick texts, a DiagnosticType and view types, then builds CodeTitle and Title through
 * ParseString(DiagnosticType), with the private ParseString(params string[]) building every part
 * list. Several members read live shared state instead of parameters: temperature and power
 * settings from GfpStorage, the fireplace from Application.Gfp, the mood base from Gfp.Instance,
 * and two middleware counters that the image lookups raise on misses to decide when to log. Those
 * members need the app and fireplace objects set up before they are called.
 */
namespace NorvaTro.Gfp.Hmi
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using NorvaTro.Gfp.Controllers;
    using NorvaTro.Gfp.Design;
    using NorvaTro.Gfp.Hmi.Model;
    using NorvaTro.Gfp.Hmi.Views;
    using NorvaTro.Gfp.Interfaces;
    using NorvaTro.Gfp.Languages;
    using NorvaTro.Gfp.Services;
    using Color = Xamarin.Forms.Color;
    using Component = NorvaTro.Gfp.Design.Component;
    using Diagnostics = NorvaTro.Valbetra.Languages.Diagnostics;

    /// <summary>
    /// Represent a shared helper class for Hmi.
    /// </summary>
    public static class Shared
    {
        /// <summary>
        /// Represent a celsius value in Fahrenheit.
        /// </summary>
        internal const double Celsius = 32d;

        /// <summary>
        /// Represent a string used to format a diagnostic code from a Honeywell burner.
        /// </summary>
        internal const string DiagnosticHoneywellCodeFormat = "HWL-{0:D3}";

        /// <summary>
        /// Represent a string with a part number.
        /// </summary>
        internal const string DiagnosticPartHoneywellBranderAutomaat = "<PN ESYS> Honeywell brander automaat";

        /// <summary>
        /// Represent a string with a part number.
        /// </summary>
        internal const string DiagnosticPartHoneywellGasblok = "<PN> Honeywell gasblok";

        /// <summary>
        /// Represent a string with a part number.
        /// </summary>
        internal const string DiagnosticPartItcController = "20613500 ITC Controller";

        /// <summary>
        /// Represent a string with a part number.
        /// </summary>
        internal const string DiagnosticPartKabelComm = "<PN> Kabel Comm";

        /// <summary>
        /// Represent a string with a part number.
        /// </summary>
        internal const string DiagnosticPartLedModule = "<PN> LED module";

        /// <summary>
        /// Represent a string with a part number.
        /// </summary>
        internal const string DiagnosticPartRemoteControl = "20613400 Remote control";

        /// <summary>
        /// Represent a string with a part number.
        /// </summary>
        internal const string DiagnosticPartStepKlep = "<PN> StepKlep";

        /// <summary>
        /// Represent a fahrenheit value in Celsius.
        /// </summary>
        internal const double Fahrenheit = 1.8d;

        /// <summary>
        /// Represent the first day in a week.
        /// </summary>
        internal const DayOfWeek FirstDay = DayOfWeek.Monday;

        /// <summary>
        /// Represent the namespace for Resources.
        /// </summary>
        private const string namespaceResources = "NorvaTro.Gfp.Hmi.Resources";

        /// <summary>
        /// Represent a value either or not representing a temperature unit in Celsius.
        /// </summary>
        internal static bool IsCelsius => GfpStorage.Settings.Temperature == Temperature.Celsius;

        /// <summary>
        /// Represent a value either or not representing a value in energy.
        /// </summary>
        internal static bool IsEnergy => GfpStorage.Settings.Power == Power.Energy;

        /// <summary>
        /// Represent a value either or not representing a value in weight.
        /// </summary>
        internal static bool IsWeight => Application.Gfp?.Fireplace.GasType.Value == GasType.Propane;


        /// <summary>
        /// Represent a temperature unit.
        /// </summary>
        internal static string TemperatureUnit => IsCelsius ? "°C" : "°F";

        /// <summary>
        /// Represent as vertical factor.
        /// </summary>
        internal static double VerticalFactor => 0.125d;

        /// <summary>
        /// Get the path of the Svg or Png resource for the given <see cref="moodId"/>. Example: IconPineTree.svg or IconPencilOutline1.png.
        /// </summary>
        /// <param name="moodId">The <see cref="MoodId"/> related to the resource path</param>
        /// <returns>The path of the Svg or Png resource.</returns>
        internal static string GetResourcePath(this MoodId moodId)
        {
            // Mood ids from 11 to 100 all share one generic palette icon, whatever their exact
            // value.
            if ((int)moodId >= 11 && (int)moodId <= 100)
            {
                // Example: ids 11, 50 and 100 all return this icon, while 10 and 101 go on to the
                // built-in range check and the custom mood check below.
                return "IconPaletteOutline.svg";
            }
            else if ((int)moodId >= 200002 && (int)moodId <= 200049)
            {
                // Only ids inside 200002..200049 reach this switch, so every named mood handled
                // here must lie in that range.
                switch (moodId)
                {
                    // Pine and the other moods with Icon-prefixed files use images that no pattern
                    // id returns, while five of the moods below reuse the flame files of the
                    // pattern lookup further down.
                    case MoodId.Pine:
                        // The names returned here are bare file names; ParseResource turns such a
                        // name into a full embedded resource name by adding the resource
                        // namespace.
                        return "IconPineTree.svg";
                    case MoodId.Campfire:
                        return "Hout_vuur.svg";
                    case MoodId.BeachFire:
                        return "IconIsland.svg";
                    // SparkyFire returns the same Romantisch_vuur.svg file that pattern id 3, the
                    // Romantic pattern, returns.
                    case MoodId.SparkyFire:
                        return "Romantisch_vuur.svg";
                    case MoodId.RelaxZen:
                        return "IconPeace.svg";
                    case MoodId.SeaSide:
                        return "IconPier.svg";
                    // Mountains takes the Constant pattern's flame image, Standaard_vuur.svg,
                    // which pattern id 0 also returns.
                    case MoodId.Mountains:
                        return "Standaard_vuur.svg";
                    // Prairie shares ECO_vuur.svg with the Eco pattern, id 2, so editing that file
                    // changes both the mood icon and the pattern image.
                    case MoodId.Prairie:
                        return "ECO_vuur.svg";
                    case MoodId.Desert:
                        return "IconCactus.svg";
                    case MoodId.Party:
                        return "IconLooks.svg";
                    case MoodId.Graffiti:
                        return "IconSpray.svg";
                    case MoodId.Hypnosis:
                        return "IconCircleDouble.svg";
                    // Party and Hallucinate get different files: the Party mood uses
                    // IconLooks.svg, while Hallucinate takes Party_vuur.svg, the image of pattern
                    // id 4.
                    case MoodId.Hallucinate:
                        return "Party_vuur.svg";
                    default:
                        // An id in the built-in range without its own icon is logged as a warning
                        // and falls back to the splash image.
                        Logging.Log(moodId, 2u, 0u, $"{Component.Onbekend}", LogLevel.Warn, $"{nameof(MoodId)} '{moodId}' wordt niet ondersteund.");
                        // Unlike the counted logs further down, this warning is written on every
                        // call for such an id, so a built-in id without an icon logs each time its
                        // icon is looked up.
                        return "OEM_vlammen_Splash.svg";
                }
            }
            else if (Gfp.Instance.Effect.IsMoodUid)
            {
                // Custom moods are numbered relative to MyMoodIdBase, so the base is subtracted
                // before matching One, Two and Three.
                switch ((CustomMood)moodId - Gfp.Instance.MyMoodIdBase)
                {
                    // The enum subtraction leaves the offset as a CustomMood value. Example: with
                    // a base B, the id B + (int)CustomMood.MyMood1 gives offset MyMood1 and
                    // returns IconPencilOutline1.png.
                    case CustomMood.MyMood1:
                        // Each of the three offsets has its own numbered pencil icon, and these
                        // are PNG files, unlike the SVG files used for built-in moods and pattern
                        // ids.
                        return "IconPencilOutline1.png";
                    case CustomMood.MyMood2:
                        return "IconPencilOutline2.png";
                    case CustomMood.MyMood3:
                        return "IconPencilOutline3.png";
                    default:
                        // Any other offset still gets the generic pencil icon instead of the
                        // splash image.
                        return "IconPencilOutline.png";
                }
            }
            else if (++Middleware.Interfaces.Effect.MoodIdIgnoreNullCounter > 8)
            {
                // IsMoodUid was false in the branch above, so this check reads it again at the
                // moment of logging.
                if (Gfp.Instance.Effect.IsMoodUid)
                {
                    // The shared MoodIdIgnoreNullCounter is raised only when an id falls outside
                    // both built-in ranges while IsMoodUid is false, and this method never lowers
                    // it. Example, if it starts at 0: calls one to eight raise it to 8 and log
                    // nothing, call nine makes it 9 and is the first to log, and every later miss
                    // logs too.
                    Logging.Log(moodId, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_3, $"{nameof(MoodId)} '{moodId}' is een my mood van een ander smart device.");
                }
                else
                {
                    // Both counted messages use level Info_3, while an unknown id inside the
                    // built-in range is logged at Warn level.
                    Logging.Log(moodId, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_3, $"{nameof(MoodId)} '{moodId}' wordt niet ondersteund.");
                }
            }

            // Every id not matched above, logged or not, ends on the splash image.
            return "OEM_vlammen_Splash.svg";
        }

        /// <summary>
        /// Get the path of the Svg resource for the given <see cref="patternId"/>. Example: Standaard_vuur.svg or OEM_vlammen_Splash.svg.
        /// </summary>
        /// <param name="patternId">The <see cref="int"/> related to the resource path</param>
        /// <returns>The path of the Svg resource.</returns>
        internal static string GetResourcePath(this int patternId)
        {
            // Pattern ids 0 to 4 map to fixed flame images. Every other value, negative ones
            // included, goes to the default branch.
            switch (patternId)
            {
                // The cases follow the PatternId enum values, Constant 0 up to Party 4, so an id
                // cast from PatternId picks its own flame image. Example: (int)PatternId.Eco is 2
                // and gives ECO_vuur.svg.
                case 0:
                    return "Standaard_vuur.svg";
                // Campfire, id 1, returns the same file as the Campfire mood in the MoodId
                // overload above.
                case 1:
                    return "Hout_vuur.svg";
                // Eco, id 2, shares its image with the Prairie mood.
                case 2:
                    return "ECO_vuur.svg";
                // Romantic, id 3, shares its image with the SparkyFire mood.
                case 3:
                    return "Romantisch_vuur.svg";
                // Party, id 4, shares its image with the Hallucinate mood, not with the Party
                // mood.
                case 4:
                    return "Party_vuur.svg";
                default:
                    // As with moods, the first unknown pattern id is not logged, and every later
                    // one is.
                    if (++Middleware.Interfaces.Fire.PatternIdIgnoreNullCounter > 1)
                    {
                        // The counter is shared middleware state that this method only increments,
                        // so once it is past 1, every later unknown id is logged whatever its
                        // value. Example: ids 7 and then 9 arriving as the first two misses give 7
                        // silent and 9 logged.
                        Logging.Log(patternId, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_3, $"PatternId '{patternId}' wordt niet ondersteund.");
                    }

                    // Unknown pattern ids end on the same splash image as unmatched mood ids, so
                    // each call returns a non-empty file name and never null.
                    return "OEM_vlammen_Splash.svg";
            }
        }

        /// <summary>
        /// Get the <see cref="DayOfWeek"/> overridden by the given <see cref="firstDay"/>.
        /// </summary>
        /// <param name="dayOfWeek">The <see cref="DayOfWeek"/> based on <see cref="DayOfWeek.Monday"/></param>
        /// <param name="firstDay">The <see cref="DayOfWeek"/> to be used as new value for the first day of the week</param>
        /// <returns>The <see cref="DayOfWeek"/> based on the given <see cref="firstDay"/></returns>
        internal static DayOfWeek Override(this DayOfWeek dayOfWeek, DayOfWeek firstDay = DayOfWeek.Monday)
        {
            // The start day is added to the given day and the sum wraps at the number of
            // thermostat program days. Example: with 7 days, Sunday (0) with first day Monday (1)
            // gives 1, and Saturday (6) gives 7 % 7 = 0. An empty program list makes the modulo
            // divide by zero.
            var index = (int)firstDay + (int)dayOfWeek;
            // This reads the live fireplace state, so Application.Gfp and its thermostat program
            // must already be set when this is called.
            var length = Application.Gfp.Fireplace.ThermostatProgram.Value.Count;
            // With the default Monday each day moves one forward, so Monday (1) becomes Tuesday
            // (2). Passing DayOfWeek.Sunday (0) as firstDay leaves each day unchanged when the
            // program holds 7 days, since index then equals the day and 0 to 6 modulo 7 stays the
            // same.
            return (DayOfWeek)(index % length);
        }

        /// <summary>
        /// Get a type object with the specified name in the current execution environment.
        /// </summary>
        /// <typeparam name="T">The Type to parse</typeparam>
        /// <param name="input">The case-sensitive name of the Type to get</param>
        /// <returns>The specific Type</returns>
        internal static T Parse<T>(string input)
        {
            // Any exception from finding or running the converter, including a bad format, is
            // swallowed and becomes default(T).
            try
            {
                // TypeDescriptor returns the converter registered for T, so Parse<int>("12") gives
                // 12 and Parse<bool>("true") gives true, with no type-specific code here.
                var converter = TypeDescriptor.GetConverter(typeof(T));
                // When GetConverter returns null, the null-conditional call gives null, and the
                // cast turns it into default for reference types.
                return (T)converter?.ConvertFromString(input);
            }
            catch
            {
                // For value types default is zero or false, so Parse<int>("abc") returns 0 and a
                // caller cannot tell it from a parsed "0".
                return default;
            }
        }

        /// <summary>
        /// Parsing the <see cref="GfpError"/> to use as Hmi <i>ToString</i> message.
        /// </summary>
        /// <param name="gfpError">The <see cref="GfpError"/> to be parsed</param>
        /// <param name="diagnosticCode">The DiagnosticCode of the error</param>
        /// <param name="diagnosticType">The DiagnosticType of the error</param>
        /// <param name="location">The string of the view</param>
        /// <returns>True if the DiagnosticCode exists otherwise False.</returns>
        public static bool ParseDiagnosticCode(this GfpError gfpError, out DiagnosticMessage diagnosticCode, out DiagnosticType diagnosticType, out string location)
        {
            // Error is the starting type, and only cases that set another value change it. Cases
            // that don't set a type, and unknown codes, are reported as errors.
            diagnosticType = DiagnosticType.Error;
            // Code holds the numeric value, while EnumName holds the enum member name. For a value
            // with no named member, both show the number.
            diagnosticCode = new DiagnosticMessage { Code = $"{(int)gfpError.ErrorCode}" };

            // EnumName is filled before the switch, so every path, the default included, returns
            // it set. The cases below only add fields and never touch Code or EnumName.
            diagnosticCode.EnumName = $"{gfpError.ErrorCode}";
            // Count, date and burning hours are only filled in when the error has actually
            // occurred at least once.
            if (0 < gfpError.Counts)
            {
                // A count of 0 or less skips this whole block, so Count, Date and BurningHours
                // keep whatever values a new DiagnosticMessage starts with.
                diagnosticCode.Count = $"{gfpError.Counts}";

                // A last-occurred year of 2000 or earlier is treated as having no real timestamp,
                // so no date is shown.
                if (gfpError.LastOccurred.Year > 2000)
                {
                    // The colons are escaped so the time separator stays ':' in every culture.
                    diagnosticCode.Date = $"{gfpError.LastOccurred:dd-MM-yyyy HH\\:mm\\:ss}";
                }
                // Burning hours are checked on their own: an error counted 3 times with 0 burning
                // hours gets a Count, and a Date if the year is after 2000, but no BurningHours.
                if (0 < gfpError.BurningHours)
                {
                    diagnosticCode.BurningHours = $"{gfpError.BurningHours}";
                }
            }

            // This stays true for every listed case, and only the default branch sets it to false.
            // The caller can use it to tell whether the code is known.
            var result = true;
            var text = string.Empty;
            // Cases are matched by number rather than by enum member, so codes missing from the
            // enum can still have text. The switch order, including where the default sits, has no
            // effect on which case matches.
            switch ((int)gfpError.ErrorCode)
            {
                #region Core error group
                // DiagnosticType stays Error here because this case never sets it. Its
                // ErrorPriority of 10 is the smallest value used anywhere in this switch, where
                // priorities run from 10 to 95.
                case 1:
                    {
                        // Message cases never set the action button, and only three Counter cases
                        // do so: 1427, 2449 and 3589. Most Error and Warning cases set it.
                        diagnosticCode.CustomerActionButton = true;
                        // Codes 1, 15 and 16 give the customer the same
                        // SettingsButtonResetFenveDex view type together with the action button.
                        diagnosticCode.CustomerViewType = typeof(SettingsButtonResetFenveDex);
                        diagnosticCode.ErrorPriority = 10;
                        // Title holds the raw title text while the switch runs, and is replaced
                        // after the switch, so a case must set only the plain title resource here.
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemInterHwErr;
                        // ReSystem is the shared restrictions text, reused by many cases in the
                        // core, gas valve volume, thermostat and active flue groups.
                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        // The menu path words are formatted into the solution text, so the
                        // resource string must contain four placeholders in this order.
                        diagnosticCode.SolutionCustomer = string.Format(Diagnostics.ScSystem, Translations.Menu, Translations.MenuSettings, Translations.Reset, Translations.ResetFireplace);
                        break;
                    }
                // Codes 2, 3 and 4 set the same three values, Counter, priority 30 and the system
                // title, and differ only in the generic text. None of them carries a solution,
                // restriction or part text.
                case 2: // Counter, auto reset
                    {
                        // Setting the type changes the word that starts CodeTitle and Title after
                        // the switch, because both are built from ParseString(diagnosticType).
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 30;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemBusUARTBLE;
                        break;
                    }
                case 3: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 30;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemBusUARTWifi;
                        break;
                    }
                case 4:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 30;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemBusSPI;
                        break;
                    }
                // This is the only Warning in the core group that sets a priority; code 273 is
                // also a Warning but leaves ErrorPriority unset.
                case 5:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.ErrorPriority = 40;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemBatteryLow;
                        break;
                    }
                // Codes 6 to 14 are nine Counter entries at priority 90 that differ only in their
                // EgSystemReset generic text, so each reset kind gets its own code and text.
                case 6: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemResetLPWR;
                        break;
                    }
                case 7: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemResetWWDG;
                        break;
                    }
                case 8: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemResetIWDG;
                        break;
                    }
                case 9: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemResetSW;
                        break;
                    }
                case 10: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemResetPOR;
                        break;
                    }
                case 11: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemResetPIN;
                        break;
                    }
                case 12: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemResetOBL;
                        break;
                    }
                case 13: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemResetV18;
                        break;
                    }
                case 14: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemResetHardFault;
                        break;
                    }
                // Code 15 repeats code 1's customer fields at priority 20, and adds dealer and
                // last-resort texts plus a one-part list, which ParseString turns into the
                // controller line followed by a newline.
                case 15:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.CustomerViewType = typeof(SettingsButtonResetFenveDex);
                        diagnosticCode.ErrorPriority = 20;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemEEPROM;
                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = string.Format(Diagnostics.ScSystem, Translations.Menu, Translations.MenuSettings, Translations.Reset, Translations.ResetFireplace);

                        // SdSystem is the dealer text of codes 15, 16 and 18.
                        diagnosticCode.SolutionDealer = Diagnostics.SdSystem;
                        // SnReplaceController is the last-resort text shared by codes 15, 16, 897,
                        // 898 and 1347.
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnReplaceController;

                        // The part list is built as one string with each part on its own line.
                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartItcController);
                        break;
                    }
                // Code 16 differs from 15 only in priority 40, the flash generic text and
                // ReSystemFlash restrictions. The customer, dealer, last-resort and part texts are
                // the same.
                case 16:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.CustomerViewType = typeof(SettingsButtonResetFenveDex);
                        diagnosticCode.ErrorPriority = 40;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemFlash;
                        diagnosticCode.Restrictions = Diagnostics.ReSystemFlash;

                        diagnosticCode.SolutionCustomer = string.Format(Diagnostics.ScSystem, Translations.Menu, Translations.MenuSettings, Translations.Reset, Translations.ResetFireplace);

                        diagnosticCode.SolutionDealer = Diagnostics.SdSystem;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnReplaceController;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartItcController);
                        break;
                    }
                // No priority is set and the type stays Error. The customer view type is
                // SettingsButtonResetBurnerSIT, which no other case uses.
                case 31:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.CustomerViewType = typeof(SettingsButtonResetBurnerSIT);
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGartavanReset;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScGartavanReset;
                        break;
                    }
                // Code 272 keeps the Error type and has no priority, while 273 below is a Warning;
                // both set the action button and their own dealer text.
                case 272:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgThermocoupleVoltageHigh;

                        // ScInfo is the shared customer text reused by many cases in almost every
                        // group, so changing it alters a large share of the customer solutions.
                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdThermocoupleVoltageHigh;
                        break;
                    }
                case 273:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgThermocoupleVoltageLow;

                        // The two customer texts are joined with one space, so neither resource
                        // needs a leading or trailing space of its own.
                        diagnosticCode.SolutionCustomer = Diagnostics.ScMaintenance + " " + Diagnostics.ScThermocoupleVoltageLow;
                        diagnosticCode.SolutionDealer = Diagnostics.SdThermocoupleVoltageLow;
                        break;
                    }
                // Code 17 is a Counter at priority 90 like codes 6 to 14, and it is the only
                // counter in the core group that also carries a customer solution.
                case 17: // Counter, auto reset
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemTransferNotEmpty;
                        diagnosticCode.SolutionCustomer = Diagnostics.ScSystemTransfer;
                        break;
                    }
                // Code 18 has no priority and keeps the Error type. It shares the dealer text
                // SdSystem with codes 15 and 16.
                case 18:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemMemoryFail;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdSystem;
                        break;
                    }
                #endregion Core error group

                #region Gas valve volume
                // Codes 65 and 66 are identical apart from the generic and technical texts:
                // priority 50, system restrictions, the gas valve voltage expert and last-resort
                // texts, and a two-part list.
                case 65:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.Title = Diagnostics.TiGasValveVolume;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveVolumeOverVoltage;
                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        // The expert and last-resort voltage texts are the same for 65 and 66 and
                        // for the width codes 129 and 130.
                        diagnosticCode.SolutionExpert = Diagnostics.SeGasValveVoltage;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGasValveVoltage;

                        // The technical text is shared with width code 129, so editing
                        // EtGasValveOverVoltage changes both messages.
                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveOverVoltage;

                        // Parts appear in argument order, each followed by a newline, so here the
                        // controller part is the second line.
                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartHoneywellBranderAutomaat, DiagnosticPartItcController);
                        break;
                    }
                case 66:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.Title = Diagnostics.TiGasValveVolume;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveVolumeUnderVoltage;
                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionExpert = Diagnostics.SeGasValveVoltage;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGasValveVoltage;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveUnderVoltage;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartHoneywellBranderAutomaat, DiagnosticPartItcController);
                        break;
                    }
                // Code 67 has priority 60, above the 50 of codes 65, 66 and 68. Unlike 65 and 66
                // it sets a dealer text and lists a different first part before the controller.
                case 67:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 60;
                        diagnosticCode.Title = Diagnostics.TiGasValveVolume;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveVolumeNotConnected;
                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdGasValveVolumeNotConnected;
                        diagnosticCode.SolutionExpert = Diagnostics.SeGasValveVolumeNotConnected;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGasValveVolume;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveVolumeNotConnected;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartHoneywellGasblok, DiagnosticPartItcController);
                        break;
                    }
                // Code 68 uses priority 50 again and reuses 67's expert and last-resort texts,
                // while having its own dealer and technical texts.
                case 68:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.Title = Diagnostics.TiGasValveVolume;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveVolumeShort;
                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdGasValveVolumeShort;
                        diagnosticCode.SolutionExpert = Diagnostics.SeGasValveVolumeNotConnected;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGasValveVolume;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveVolumeShort;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartHoneywellGasblok, DiagnosticPartItcController);
                        break;
                    }
                // Code 70 uses the system title, not the gas valve volume title used by 65 to 68
                // and 73, and sets no last-resort text.
                case 70:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveVolumeSettingsNotOk;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveVolumeSettingsNotOk;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdGasValveVolumeSettingsNotOk;
                        diagnosticCode.SolutionExpert = Diagnostics.SeGasValveVolumeSettingsNotOk;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartItcController);
                        break;
                    }
                // Code 71 is one of only two cases, with 1548, that set DealerViewType; here it is
                // the SettingsBurner view type.
                case 71:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.DealerViewType = typeof(SettingsBurner);
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveVolumeCalibrationNotOk;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveVolumeCalibrationNotOk;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        // SdGasValveVolumeCalibrationNotOk must take three placeholders, filled
                        // with the Menu, MenuSettings and BurnerConfig words in that order.
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdGasValveVolumeCalibrationNotOk, Translations.Menu, Translations.MenuSettings, Translations.BurnerConfig);

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartItcController);
                        break;
                    }
                // Code 69 lists three parts, as only 1345 and 1348 also do. Its priority 40 is the
                // smallest number in the gas valve volume group.
                case 69:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 40;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveVolumeNotSafe;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveVolumeNotSafe;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        // The technical texts for "not connected" and "short" are inserted into
                        // the dealer solution, so this text follows those two resource strings.
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdGasValveVolumeNotSafe, Diagnostics.EtGasValveVolumeNotConnected, Diagnostics.EtGasValveVolumeShort);

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartHoneywellBranderAutomaat, DiagnosticPartHoneywellGasblok, DiagnosticPartItcController);
                        break;
                    }
                // Codes 72 and 73 are Warnings without a priority. Code 72 reuses the expert
                // voltage text SeGasValveVoltage of 65 and 66.
                case 72:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveVolumeVoltage;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveVolumeVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdGasValveVolumeVoltage;
                        diagnosticCode.SolutionExpert = Diagnostics.SeGasValveVoltage;
                        break;
                    }
                // Code 73 is the only case using ReGasValve as restrictions and ScGasValve as
                // customer text.
                case 73:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiGasValveVolume;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveOutOfRange;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveOutOfRange;

                        diagnosticCode.Restrictions = Diagnostics.ReGasValve;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScGasValve;
                        diagnosticCode.SolutionDealer = Diagnostics.SdGasValveOutOfRange;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGasValveVolume;
                        break;
                    }
                #endregion Gas valve volume

                #region Gas valve width
                // Codes 129 and 130 mirror 65 and 66 field for field, except for the width title,
                // the width generic texts and ReBurner restrictions.
                case 129:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.Title = Diagnostics.TiGasValveWidth;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveWidthOverVoltage;
                        diagnosticCode.Restrictions = Diagnostics.ReBurner;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionExpert = Diagnostics.SeGasValveVoltage;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGasValveVoltage;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveOverVoltage;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartHoneywellBranderAutomaat, DiagnosticPartItcController);
                        break;
                    }
                case 130:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.Title = Diagnostics.TiGasValveWidth;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveWidthUnderVoltage;
                        diagnosticCode.Restrictions = Diagnostics.ReBurner;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionExpert = Diagnostics.SeGasValveVoltage;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGasValveVoltage;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGasValveUnderVoltage;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartHoneywellBranderAutomaat, DiagnosticPartItcController);
                        break;
                    }
                // Codes 131 and 132 share all solution texts and the part list, and differ in
                // generic text and priority, 60 against 50. Their part list puts the controller
                // first, unlike the volume codes.
                case 131:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 60;
                        diagnosticCode.Title = Diagnostics.TiGasValveWidth;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveWidthNotConnected;
                        diagnosticCode.Restrictions = Diagnostics.ReBurner;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdGasValveWidthNotConnected;
                        diagnosticCode.SolutionExpert = Diagnostics.SeGasValveWidthShort;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGasValveWidth;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartItcController, DiagnosticPartStepKlep);
                        break;
                    }
                case 132:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.Title = Diagnostics.TiGasValveWidth;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveWidthShort;
                        diagnosticCode.Restrictions = Diagnostics.ReBurner;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdGasValveWidthNotConnected;
                        diagnosticCode.SolutionExpert = Diagnostics.SeGasValveWidthShort;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGasValveWidth;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartItcController, DiagnosticPartStepKlep);
                        break;
                    }
                #endregion Gas valve width

                #region Gas valve dummy
                // Code 193 is alone in its group. It is the first case in the switch to set
                // Symptoms, using the shared SySystem text.
                case 193:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 40;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellNotConnected;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtHoneywellNotConnected;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;
                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellNotConnected;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnHoneywellNotConnected;
                        break;
                    }
                #endregion Gas valve dummy

                #region Honeywell
                // Code 194 is the only Warning in this group without a three-digit HWL code. Code
                // 195 differs from it by adding code 1 and using a different restrictions text.
                case 194:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellBlocked;
                        diagnosticCode.Restrictions = Diagnostics.ReHoneywellBlocked;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScHoneywellBlocked;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellBlocked;
                        diagnosticCode.SolutionExpert = Diagnostics.SeHoneywellBlocked;
                        break;
                    }
                case 195:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.ErrorPriority = 50;
                        // The Honeywell code shows the given number as three digits. Example: 1
                        // becomes "HWL-001" and 27 becomes "HWL-027".
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 1);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellBlocked;
                        diagnosticCode.Restrictions = Diagnostics.ReHoneywellLocked;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScHoneywellBlocked;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellBlocked;
                        diagnosticCode.SolutionExpert = Diagnostics.SeHoneywellBlocked;
                        break;
                    }
                // The three-digit codes are written out per case and are not derived from the
                // error code: 196 gives 2, 199 gives 8 and 205 gives 99, so a new entry needs its
                // own number.
                case 196:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 2);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellFalseFlame;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtHoneywellFalseFlame;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScHoneywell;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellFalseFlame;
                        break;
                    }
                // Codes 197 and 198 share generic, restriction and dealer texts, and differ in the
                // technical text and in their codes 3 and 4.
                case 197:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 3);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellSafetySwitch;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtHoneywellSafetySwitch;

                        diagnosticCode.Restrictions = Diagnostics.ReFireplace;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellSafetySwitch;
                        break;
                    }
                case 198:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 4);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellSafetySwitch;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtHoneywellAPS;

                        diagnosticCode.Restrictions = Diagnostics.ReFireplace;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellSafetySwitch;
                        break;
                    }
                // Code 199 reuses 196's generic text with its own technical text and the shared
                // SySystem symptoms.
                case 199:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 8);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellFalseFlame;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtHoneywellFlameCurcuit;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScHoneywell;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellFlameCurcuit;
                        break;
                    }
                // This sets Error explicitly, the value diagnosticType already had, so codes 200
                // to 203 and 218 are Errors while the rest of this group are Warnings.
                case 200:
                    {
                        diagnosticType = DiagnosticType.Error;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 9);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellValveDrive;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellValveDrive;
                        break;
                    }
                // Within this group, codes 201, 203, 217 and 218 all give SdReplaceBurner as
                // dealer text.
                case 201:
                    {
                        diagnosticType = DiagnosticType.Error;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 12);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellEEPROM;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdReplaceBurner;
                        break;
                    }
                case 202:
                    {
                        diagnosticType = DiagnosticType.Error;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 13);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellRemoteReset;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtHoneywellRemoteReset;

                        diagnosticCode.Restrictions = Diagnostics.ReFireplace;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellRemoteReset;
                        break;
                    }
                case 203:
                    {
                        diagnosticType = DiagnosticType.Error;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 21);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellADCErr;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdReplaceBurner;
                        break;
                    }
                // Code 218 sits between 203 and 204 in the source, and its three-digit code 25
                // falls between theirs, 21 and 27.
                case 218:
                    {
                        diagnosticType = DiagnosticType.Error;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 25);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellMatchingError;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdReplaceBurner;
                        break;
                    }
                case 204:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 27);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellFlameLost;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScHoneywell;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellFlameLost;
                        diagnosticCode.SolutionExpert = Diagnostics.SeHoneywellFlameLost;
                        break;
                    }
                // Code 215 is the only one in this group without a dealer text. Its priority 40
                // matches code 205, while the others here use 50.
                case 215:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 40;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 30);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellManyHeatDemands;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtHoneywellManyHeatDemands;

                        diagnosticCode.Restrictions = Diagnostics.ReHoneywellManyHeatDemands;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScHoneywellManyHeatDemands;
                        break;
                    }
                case 217:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 50;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 50);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellEnableInputs;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdReplaceBurner;
                        break;
                    }
                // Code 205 carries the largest three-digit code, 99, which prints as "HWL-099".
                case 205:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 40;
                        diagnosticCode.HoneywellCode = string.Format(DiagnosticHoneywellCodeFormat, 99);
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellWiring;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellWiring;
                        break;
                    }
                #endregion Honeywell

                #region Global errors
                // Cases 206 to 208 use the same structure and differ only in the generic text.
                case 206: // Counter (from 3 to 4)
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiFireplace;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellFireIn1Starts;
                        break;
                    }
                case 207: // Counter (from 3 to 5)
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiFireplace;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellFireIn2Starts;
                        break;
                    }
                case 208: // Counter (from 3 to 5)
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiFireplace;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellFireIn3Starts;
                        break;
                    }
                // Code 209 is a Counter like 206 to 208, but sets no priority and uses a different
                // title resource.
                case 209: // Counter (from 3 to 5)
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellAutoReset;
                        break;
                    }
                // Codes 210 and 220 are both Counters with the system title; only 220 also gives a
                // customer text.
                case 210:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellAborted;
                        break;
                    }
                // Codes 211 and 212 are Warnings that share ScMaintenance and the action button,
                // but point the dealer to different texts.
                case 211:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellIonisationHigh;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScMaintenance;
                        diagnosticCode.SolutionDealer = Diagnostics.SdReplaceBurner;
                        break;
                    }
                case 212:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellIonisationLow;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScMaintenance;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellIonisation;
                        break;
                    }
                // Code 213 is a Counter that still carries a customer solution.
                case 213:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellRestart;
                        diagnosticCode.SolutionCustomer = Diagnostics.ScHoneywellRestart;
                        break;
                    }
                // Code 214 keeps the Error type and has no priority or dealer text.
                case 214:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellSafetyCheckFailed;
                        diagnosticCode.Restrictions = Diagnostics.ReHoneywellSafetyCheckFailed;
                        diagnosticCode.SolutionCustomer = Diagnostics.ScHoneywell;
                        break;
                    }
                // Code 216 is a Message with only a title and a generic text, so it has no
                // solution fields.
                case 216:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellLocked;
                        break;
                    }
                // Like 216 this is a Message, but titled for the fireplace and with a customer
                // text.
                case 219:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiFireplace;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellIgnitionFailed;
                        diagnosticCode.SolutionCustomer = Diagnostics.ScHoneywellIgnitionFailed;
                        break;
                    }
                case 220:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgHoneywellAbortedByController;
                        diagnosticCode.SolutionCustomer = Diagnostics.ScHoneywellAbortedByController;
                        break;
                    }
                // Code 255 stays an Error and sets no action button; besides the generic text it
                // shows only a title and a customer text.
                case 255:
                    {
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgItcBlocked;
                        diagnosticCode.SolutionCustomer = Diagnostics.ScItcBlocked;
                        break;
                    }
                // Code 259 is a Counter titled for the fireplace, with no solution text.
                case 259:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiFireplace;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFireplaceManualReset;
                        break;
                    }
                #endregion Global errors

                #region Thermostat
                // Codes 321 and 322 match in every field except the technical text, and both stay
                // Errors with the action button.
                case 321:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverTemperature;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtClimateCtrlAbove85;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdClimate;
                        break;
                    }
                case 322:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverTemperature;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtClimateMaxOperatingTemp;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdClimate;
                        break;
                    }
                // Code 323 sets no Title, so after the switch text stays empty, CodeTitle ends in
                // a space after the code, and location returns whatever Title the message started
                // with. Code 327 behaves the same way.
                case 323:
                    {
                        diagnosticCode.CustomerViewType = typeof(SettingsRotaryMaxTemperature);
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgClimateMaxRoomTemp;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtClimateMaxRoomTemp;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.Restrictions = Diagnostics.ReClimateMaxRoomTemperature;

                        // ScClimateMaxRoomTemp takes four placeholders, filled with the Menu,
                        // MenuSettings, EnergySaving and MaxRoomTemperature words in that order.
                        diagnosticCode.SolutionCustomer = string.Format(Diagnostics.ScClimateMaxRoomTemp, Translations.Menu, Translations.MenuSettings, Translations.EnergySaving, Translations.MaxRoomTemperature);
                        break;
                    }
                case 324:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgClimateRoomTempNotUpdated;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScClimate;
                        break;
                    }
                // Codes 325 and 577 both use the SelectController view type at priority 80, though
                // 325 is a Warning and 577 stays an Error.
                case 325:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerViewType = typeof(SelectController);
                        diagnosticCode.ErrorPriority = 80;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgClimateNoClimateSensor;

                        // Three placeholders here: Menu, Info and MenuPairRemote.
                        diagnosticCode.SolutionCustomer = string.Format(Diagnostics.ScClimateNoClimateSensor, Translations.Menu, Translations.Info, Translations.MenuPairRemote);
                        break;
                    }
                // Code 326 keeps the Error type and, unlike 321 and 322, sets no action button.
                case 326:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgClimateCanNotCheck;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;
                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScClimate;
                        break;
                    }
                case 327:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgClimateOpenWindow;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;
                        break;
                    }
                // Code 328 is the only case that uses the room title.
                case 328:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiRoom;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgClimateMinOperatingTemp;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtClimateMinOperatingTemp;
                        break;
                    }
                // Codes 385 and 386 are Messages with symptoms and a customer text; 387 below has
                // the same fields but keeps the Error type.
                case 385:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgThermostatFullPowerTooLong;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScThermostatFullPowerTooLong;
                        break;
                    }
                case 386:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgThermostatNoFireTimeout;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScThermostatNoFireTimeout;
                        break;
                    }
                case 387:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgThermostatNoTemperatureAvailable;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScThermostatNoTemperatureAvailable;
                        break;
                    }
                #endregion Thermostat

                #region Presence detection
                case 449:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPresenceDetectionNoPresenceTimeout;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;
                        break;
                    }
                // Code 450 adds the SettingsRotaryTimeout view type and a customer text whose four
                // placeholders take Menu, MenuSettings, EnergySaving and InteractionTimeout.
                case 450:
                    {
                        diagnosticCode.CustomerViewType = typeof(SettingsRotaryTimeout);
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPresenceDetectionNoUserInteractionTimeout;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.SolutionCustomer = string.Format(Diagnostics.ScPresenceDetectionNoUserInteractionTimeout, Translations.Menu, Translations.MenuSettings, Translations.EnergySaving, Translations.InteractionTimeout);
                        break;
                    }
                #endregion Presence detection

                #region Maintenance
                // Codes 512 to 514 are the only MaintenanceMessage entries. They use priority 95,
                // the largest value in this switch, and differ only in the generic text.
                case 512: // Maintenance message
                    {
                        diagnosticType = DiagnosticType.MaintenanceMessage;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 95;
                        diagnosticCode.Title = Diagnostics.TiFireplace;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgMaintenance;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScMaintenance;
                        break;
                    }
                case 513: // Maintenance message
                    {
                        diagnosticType = DiagnosticType.MaintenanceMessage;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 95;
                        diagnosticCode.Title = Diagnostics.TiFireplace;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgMaintenanceTimeElapsed;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScMaintenance;
                        break;
                    }
                case 514: // Maintenance message
                    {
                        diagnosticType = DiagnosticType.MaintenanceMessage;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.ErrorPriority = 95;
                        diagnosticCode.Title = Diagnostics.TiFireplace;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgMaintenanceBurningHoursElapsed;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScMaintenance;
                        break;
                    }
                #endregion Maintenance

                #region Remote control
                // Code 577 is the only remote control code with a customer view type, the action
                // button and a technical text.
                case 577:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.CustomerViewType = typeof(SelectController);
                        diagnosticCode.ErrorPriority = 80;
                        diagnosticCode.Title = Diagnostics.TiRemoteControl;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgRemoteControlNotConnected;

                        // ScRemoteControlNotConnected takes three placeholders, Menu, Info and
                        // PairRemoteFooter; code 325 puts MenuPairRemote in that last slot
                        // instead.
                        diagnosticCode.SolutionCustomer = string.Format(Diagnostics.ScRemoteControlNotConnected, Translations.Menu, Translations.Info, Translations.PairRemoteFooter);
                        diagnosticCode.SolutionDealer = Diagnostics.SdRemoteControlNotConnected;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnRemoteControlNotConnected;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtRemoteControlNotConnected;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartRemoteControl);
                        break;
                    }
                // Codes 578 to 580 stay Errors, have no action button, and each lists only the
                // remote control part.
                case 578:
                    {
                        diagnosticCode.ErrorPriority = 70;
                        diagnosticCode.Title = Diagnostics.TiRemoteControl;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgRemoteControlBatteryLow;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScRemoteControlBatteryLow;

                        diagnosticCode.SolutionDealer = Diagnostics.SdRemoteControlNotConnected;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartRemoteControl);
                        break;
                    }
                case 579:
                    {
                        diagnosticCode.ErrorPriority = 70;
                        diagnosticCode.Title = Diagnostics.TiRemoteControl;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgRemoteControlOverheat;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScRemoteControlOverheat;

                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnRemoteControlButtonStuck;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartRemoteControl);
                        break;
                    }
                case 580:
                    {
                        diagnosticCode.ErrorPriority = 80;
                        diagnosticCode.Title = Diagnostics.TiRemoteControl;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgRemoteControlButtonStuck;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScRemoteControlButtonStuck;

                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnRemoteControlButtonStuck;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartRemoteControl);
                        break;
                    }
                #endregion Remote control

                #region Reset
                // Codes 705 to 707 are Counters at priority 90, with only a title and a generic
                // text.
                case 705: // Counter
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgResetUser;
                        break;
                    }
                case 706: // Counter
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgResetSuperUser;
                        break;
                    }
                case 707: // Counter
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.ErrorPriority = 90;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgResetStatistics;
                        break;
                    }
                #endregion Reset

                #region Power
                // In the power group only 784 and 785 change the type, to Warning. Every other
                // code here stays an Error, and none sets a priority.
                case 769:
                    {
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerV24OverVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdReplaceBurner;
                        break;
                    }
                // Codes 770, 771 and 773 share their dealer text with code 193.
                case 770:
                    {
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerV24UnderVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellNotConnected;
                        break;
                    }
                case 771:
                    {
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerV24NotConnected;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellNotConnected;
                        break;
                    }
                // Codes 769 and 772 share the SdReplaceBurner dealer text.
                case 772:
                    {
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerV6OverVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdReplaceBurner;
                        break;
                    }
                case 773:
                    {
                        diagnosticCode.Title = Diagnostics.TiHoneywell;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerV6UnderVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellNotConnected;
                        break;
                    }
                case 774:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerV5OverVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerV5OverVoltage;
                        break;
                    }
                case 775:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerV5UnderVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerV5UnderVoltage;
                        break;
                    }
                // Codes 776, 777 and 779 share the SdPowerShort dealer text.
                case 776:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerIcommOverCurrent;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerShort;
                        break;
                    }
                case 777:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerLINShort;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerShort;
                        break;
                    }
                // Codes 778 and 782 send the dealer to SdReplaceController.
                case 778:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerVLINOverVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdReplaceController;
                        break;
                    }
                case 779:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerVLINUnderVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerShort;
                        break;
                    }
                // Codes 780, 781 and 784 to 786 all use SdPowerVExt as dealer text.
                case 780:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerExternalVLIN;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerVExt;
                        break;
                    }
                case 781:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerVpowerOverVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerVExt;
                        break;
                    }
                case 782:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerVstepOverVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdReplaceController;
                        break;
                    }
                // Code 783 is one of two power codes with a restrictions text; the other is 786.
                case 783:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerVstepUnderVoltage;

                        diagnosticCode.Restrictions = Diagnostics.RePowerVstepUnderVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerVstepUnderVoltage;
                        break;
                    }
                case 784:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiPower;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerVExtOverVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerVExt;
                        break;
                    }
                case 785:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiPower;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerVExtUnderVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerVExt;
                        break;
                    }
                case 786:
                    {
                        diagnosticCode.Title = Diagnostics.TiPower;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerVExtNotConnected;

                        diagnosticCode.Restrictions = Diagnostics.RePower;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerVExt;
                        break;
                    }
                // Code 787 sets only a title and a generic text, the fewest fields in the power
                // group.
                case 787:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerV5Short;
                        break;
                    }
                // Code 788 is the only power code with the action button.
                case 788:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPowerEFuseOverTemp;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPowerEFuseOverTemp;
                        break;
                    }
                #endregion Power

                #region Statistics
                // Code 833 is a Counter with only a title and a generic text.
                case 833:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgStatisticsWriteFailed;
                        break;
                    }
                #endregion Statistics

                #region Touch panel
                // Codes 897 and 898 share the last-resort text and the part list; only 897 has
                // symptoms and the action button.
                case 897:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgButtonFPStuck;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdButtonFPStuck;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnReplaceController;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartItcController);
                        break;
                    }
                case 898:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgButtonComStuck;

                        diagnosticCode.Restrictions = Diagnostics.ReButtonComStuck;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScButtonComStuck;
                        diagnosticCode.SolutionDealer = Diagnostics.SdButtonComStuck;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnReplaceController;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartItcController);
                        break;
                    }
                #endregion Touch panel

                #region Monitor
                // Code 961 is a Counter with only a title and a generic text.
                case 961:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgMonitor;
                        break;
                    }
                #endregion

                #region Climate
                // Unknown codes still get the counts and date filled in above, and still get
                // CodeTitle and Title built below. Only the returned result marks them as
                // unsupported.
                default:
                    // This is the only place result becomes false, so every listed code returns
                    // true, even when its case sets nothing but a title, as for 1921 to 1936.
                    result = false;
                    break;
                #endregion Climate
                #region Glow led
                // Codes 1345 and 1348 share dealer, last-resort and part texts, with the same
                // three parts in the same order.
                case 1345:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiGlowLed;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGlowLedNotConnected;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdGlowLedNotConnected;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGlowLedUnderVoltage;

                        diagnosticCode.Restrictions = Diagnostics.ReGlowLedNotConnected;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartKabelComm, DiagnosticPartLedModule, DiagnosticPartItcController);
                        break;
                    }
                // Code 1346 is the only glow led code with symptoms and an expert text, and it
                // lists just the LED module part.
                case 1346:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiGlowLed;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverTemperature;

                        diagnosticCode.Symptoms = Diagnostics.SyGlowLedOverTemperature;

                        diagnosticCode.Restrictions = Diagnostics.ReGlowLedOverTemperature;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdGlowLedOverTemperature;
                        diagnosticCode.SolutionExpert = Diagnostics.SeGlowLedOverTemperature;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartLedModule);
                        break;
                    }
                // Code 1347 has no dealer text, and its two parts put the controller first.
                case 1347:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiGlowLed;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnReplaceController;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGlowLedOverVoltage;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartItcController, DiagnosticPartLedModule);
                        break;
                    }
                case 1348:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiGlowLed;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgUnderVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdGlowLedNotConnected;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnGlowLedUnderVoltage;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtGlowLedUnderVoltage;

                        diagnosticCode.PartNumbers = ParseString(DiagnosticPartKabelComm, DiagnosticPartLedModule, DiagnosticPartItcController);
                        break;
                    }
                #endregion Glow led

                #region Domotics
                // Code 1409 keeps the Error type and shares its dealer text SdDomotics with code
                // 1427.
                case 1409:
                    {
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiDomotics;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgDomoticsNotConnected;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdDomotics;
                        break;
                    }
                // Code 1410 is the only case that uses ScInfoDomotics as customer text.
                case 1410:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiDomotics;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgDomoticsDIOWiring;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfoDomotics;
                        diagnosticCode.SolutionDealer = Diagnostics.SdDomoticsDIOWiring;
                        break;
                    }
                case 1424:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiDomotics;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgDomoticsInternHwErr;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdDomoticsInternHwErr;
                        break;
                    }
                case 1426:
                    {
                        // The type is set to Counter here, whatever the trailing comment says.
                        diagnosticType = DiagnosticType.Counter; // Temporarily a warning then a counter like the old infodot.
                        diagnosticCode.Title = Diagnostics.TiDomotics;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        break;
                    }
                // Of the three counters 1426 to 1428, only 1427 shows the action button.
                case 1427:
                    {
                        diagnosticType = DiagnosticType.Counter; // Temporarily a warning then a counter like the old infodot.
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiDomotics;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgUnderVoltage;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdDomotics;
                        break;
                    }
                case 1428:
                    {
                        diagnosticType = DiagnosticType.Counter; // Temporarily a warning then a counter like the old infodot.
                        diagnosticCode.Title = Diagnostics.TiDomotics;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverTemperature;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdDomoticsMaxOperatingTemp;
                        break;
                    }
                #endregion Domotics
                #region Communication
                // Codes 1473 to 1483 are eleven Counters with the system title and no solution
                // text; 1535 below keeps the Error type with the same two fields.
                case 1473:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationConnectionTimeout;
                        break;
                    }
                case 1474:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationResetPor;
                        break;
                    }
                case 1475:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationResetBor;
                        break;
                    }
                case 1476:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationResetPin;
                        break;
                    }
                case 1477:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationResetSW;
                        break;
                    }
                case 1478:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationResetLock;
                        break;
                    }
                case 1479:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationResetWDog;
                        break;
                    }
                case 1480:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationEM4;
                        break;
                    }
                case 1481:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationMessageTimeout;
                        break;
                    }
                case 1482:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationLifeSignTimeout;
                        break;
                    }
                case 1483:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationNoConnections;
                        break;
                    }
                case 1535:
                    {
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgCommunicationNotConnected;
                        break;
                    }
                #endregion Communication
                #region Belevingsmodule
                // Code 1537 is the only code in this module group that sets technical,
                // restrictions, dealer and last-resort texts together.
                case 1537:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgBelevingsModuleNotConnected;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtBelevingsModuleNotConnected;

                        diagnosticCode.Restrictions = Diagnostics.ReBelevingsModuleNotConnected;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdBelevingsModuleNotConnected;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnBelevingsModuleNotConnected;
                        break;
                    }
                case 1538:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverTemperature;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtBelevingsModuleOverTemperature;

                        // ReBelevingsModuleOff takes the title as its one placeholder, so the same
                        // template also serves room sensor codes 2562 to 2564 and wall panel codes
                        // 3586 to 3588.
                        diagnosticCode.Restrictions = string.Format(Diagnostics.ReBelevingsModuleOff, Diagnostics.TiBelevingsModule);

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdBelevingsModuleTemperature;
                        break;
                    }
                case 1539:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverVoltage;

                        diagnosticCode.Restrictions = string.Format(Diagnostics.ReBelevingsModuleOff, Diagnostics.TiBelevingsModule);

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        // The number 5 is passed into the module text template as its first
                        // argument, and the module title as its second.
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdModule, 5, Diagnostics.TiBelevingsModule);
                        // The last-resort template takes the same two arguments as the dealer text
                        // above, 5 and the module title.
                        diagnosticCode.SolutionNothingHelps = string.Format(Diagnostics.SnModule, 5, Diagnostics.TiBelevingsModule);
                        break;
                    }
                case 1540:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgUnderVoltage;

                        diagnosticCode.Restrictions = string.Format(Diagnostics.ReBelevingsModuleOff, Diagnostics.TiBelevingsModule);

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdModule, 5, Diagnostics.TiBelevingsModule);
                        diagnosticCode.SolutionNothingHelps = string.Format(Diagnostics.SnModule, 5, Diagnostics.TiBelevingsModule);
                        break;
                    }
                // Codes 1541 to 1544 pass their position, 1 to 4, into the same four templates.
                // Example: 1543 formats the generic, dealer, expert and last-resort texts with 3.
                case 1541:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = string.Format(Diagnostics.EgBelevingsModuleStepNotConnected, 1);

                        diagnosticCode.Restrictions = Diagnostics.ReBelevingsModuleStep;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdBelevingsModuleStep, 1);
                        diagnosticCode.SolutionExpert = string.Format(Diagnostics.SeBelevingsModuleStep, 1);
                        diagnosticCode.SolutionNothingHelps = string.Format(Diagnostics.SnBelevingsModuleStep, 1);
                        break;
                    }
                case 1542:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = string.Format(Diagnostics.EgBelevingsModuleStepNotConnected, 2);

                        diagnosticCode.Restrictions = Diagnostics.ReBelevingsModuleStep;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdBelevingsModuleStep, 2);
                        diagnosticCode.SolutionExpert = string.Format(Diagnostics.SeBelevingsModuleStep, 2);
                        diagnosticCode.SolutionNothingHelps = string.Format(Diagnostics.SnBelevingsModuleStep, 2);
                        break;
                    }
                case 1543:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = string.Format(Diagnostics.EgBelevingsModuleStepNotConnected, 3);

                        diagnosticCode.Restrictions = Diagnostics.ReBelevingsModuleStep;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdBelevingsModuleStep, 3);
                        diagnosticCode.SolutionExpert = string.Format(Diagnostics.SeBelevingsModuleStep, 3);
                        diagnosticCode.SolutionNothingHelps = string.Format(Diagnostics.SnBelevingsModuleStep, 3);
                        break;
                    }
                case 1544:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = string.Format(Diagnostics.EgBelevingsModuleStepNotConnected, 4);

                        diagnosticCode.Restrictions = Diagnostics.ReBelevingsModuleStep;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdBelevingsModuleStep, 4);
                        diagnosticCode.SolutionExpert = string.Format(Diagnostics.SeBelevingsModuleStep, 4);
                        diagnosticCode.SolutionNothingHelps = string.Format(Diagnostics.SnBelevingsModuleStep, 4);
                        break;
                    }
                // Code 1545 is a Warning without the action button, and its dealer text is
                // formatted with a menu path.
                case 1545:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgBelevingsModuleLedError;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtBelevingsModuleLedError;

                        diagnosticCode.Symptoms = Diagnostics.SyBelevingsModule;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScBelevingsModule;
                        // Four placeholders: Menu, MenuDiagnostics, MenuMonitor and
                        // ExperienceModule, in the same order as code 1548 uses them.
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdBelevingsModuleLedError, Translations.Menu, Translations.MenuDiagnostics, Translations.MenuMonitor, Translations.ExperienceModule);
                        diagnosticCode.SolutionExpert = Diagnostics.SeBelevingsModuleLedError;
                        diagnosticCode.SolutionNothingHelps = Diagnostics.SnBelevingsModuleLedError;
                        break;
                    }
                // Codes 1546 and 1547 set only a title and a generic text, and stay Errors.
                case 1546:
                    {
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgBelevingsModuleAshbedOverTemp;
                        break;
                    }
                case 1547:
                    {
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgBelevingsModuleSpotOverTemp;
                        break;
                    }
                // Code 1548 is a Counter that still sets a DealerViewType, the
                // DiagnosticsMonitoringBelevingsModule view type.
                case 1548:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.DealerViewType = typeof(DiagnosticsMonitoringBelevingsModule);
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgBelevingsModuleNtcError;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdBelevingsModuleNtcError, Translations.Menu, Translations.MenuDiagnostics, Translations.MenuMonitor, Translations.ExperienceModule);
                        break;
                    }
                #endregion Belevingsmodule
                #region Control
                // Codes 1600 to 1604 stay Errors and set only title, generic and technical texts;
                // 1604 uses the engine title instead of the water supply title.
                case 1600:
                    {
                        diagnosticCode.Title = Diagnostics.TiWaterSupply;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgWaterControlLow;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtWaterControlLow;
                        break;
                    }
                case 1601:
                    {
                        diagnosticCode.Title = Diagnostics.TiWaterSupply;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgWaterControlFill;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtWaterControlFill;
                        break;
                    }
                case 1602:
                    {
                        diagnosticCode.Title = Diagnostics.TiWaterSupply;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgWaterControlLeak;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtWaterControlLeak;
                        break;
                    }
                case 1603:
                    {
                        diagnosticCode.Title = Diagnostics.TiWaterSupply;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgWaterControlOverflow;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtWaterControlOverflow;
                        break;
                    }
                case 1604:
                    {
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgWaterControlMultipleHallActive;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtWaterControlMultipleHallActive;
                        break;
                    }
                // Codes 1605 to 1608 are Warnings in pairs per valve, and only 1606 and 1608 add
                // the ScWaterControl customer text.
                case 1605:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiControlBox;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgWaterControlValve1;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtWaterControlValve1Short;
                        break;
                    }
                case 1606:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiControlBox;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgWaterControlValve1;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtWaterControlValve1Open;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScWaterControl;
                        break;
                    }
                case 1607:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiControlBox;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgWaterControlValve2;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtWaterControlValve2Short;
                        break;
                    }
                case 1608:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiControlBox;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgWaterControlValve2;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtWaterControlValve2Open;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScWaterControl;
                        break;
                    }
                // Codes 1664, 1728 and 3590 share the EgBasicControl generic text; 1664 and 3590
                // are Warnings and 1728 stays an Error.
                case 1664:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiControlBox;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgBasicControl;
                        break;
                    }
                case 1728:
                    {
                        diagnosticCode.Title = Diagnostics.TiControlPanel;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgBasicControl;
                        break;
                    }
                #endregion Control
                #region Effect
                // Codes 1792 and 1794 use the same short text and 1793 and 1795 the same open
                // text, so these four Messages differ only by code.
                case 1792:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectTransducer;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectTransducerShort;
                        break;
                    }
                case 1793:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectTransducer;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectTransducerOpen;
                        break;
                    }
                case 1794:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectTransducer;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectTransducerShort;
                        break;
                    }
                case 1795:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectTransducer;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectTransducerOpen;
                        break;
                    }
                // Code 1796 and the first fan pair, 1797 and 1798, are Warnings, while the second
                // and third fan pairs, 1799 to 1802, are Messages.
                case 1796:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectTransducerAllBroken;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectTransducerAllBroken;
                        break;
                    }
                case 1797:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectFan;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectFan1Short;
                        break;
                    }
                case 1798:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectFan;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectFan1Open;
                        break;
                    }
                case 1799:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectFan;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectFan2Short;
                        break;
                    }
                case 1800:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectFan;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectFan2Open;
                        break;
                    }
                case 1801:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectFan;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectFan3Short;
                        break;
                    }
                case 1802:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectFan;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectFan3Open;
                        break;
                    }
                // Codes 1803 and 1804 stay Errors, add the action button, share a dealer text, and
                // differ in the technical text.
                case 1803:
                    {
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectExtraction;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectExtractionOpen;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.SolutionDealer = Diagnostics.SdFlameEffectExtraction;
                        break;
                    }
                case 1804:
                    {
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgFlameEffectExtraction;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtFlameEffectExtractionStuck;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.SolutionDealer = Diagnostics.SdFlameEffectExtraction;
                        break;
                    }
                #endregion Effect
                #region Audio
                // The three audio codes are Warnings that differ only in the technical text.
                case 1857:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgAudio;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtAudioSpeaker;
                        break;
                    }
                case 1858:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgAudio;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtAudioAmplifier;
                        break;
                    }
                case 1859:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgAudio;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtAudioSample;
                        break;
                    }
                #endregion Audio
                #region Log item
                #region Log effect
                // These sixteen log codes only get a title, so ErrorGeneric stays at the message's
                // default.
                case 1921:
                case 1922:
                case 1923:
                case 1924:
                case 1925:
                case 1926:
                case 1927:
                case 1928:
                case 1929:
                case 1930:
                case 1931:
                case 1932:
                case 1933:
                case 1934:
                case 1935:
                case 1936:
                    {
                        // None of these sixteen cases sets the type, so all stay Errors and return
                        // true.
                        diagnosticCode.Title = Diagnostics.TiEFireEngine;
                        break;
                    }
                #endregion Log effect
                #region Log belevingsmodule
                // Code 2239 reuses the generic text of 1537, but shows only it and the title, and
                // keeps the Error type.
                case 2239:
                    {
                        diagnosticCode.Title = Diagnostics.TiBelevingsModule;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgBelevingsModuleNotConnected;
                        break;
                    }
                #endregion Log belevingsmodule
                #region Log gas valve
                // Code 2367 keeps the Error type with only the width title and a generic text.
                case 2367:
                    {
                        diagnosticCode.Title = Diagnostics.TiGasValveWidth;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgGasValveNotConnected;
                        break;
                    }
                #endregion Log gas valve
                #region Log active flue
                // Codes 2432 and 2433 are Warnings that add only a dealer text; code 2438 later
                // reuses 2432's dealer text as a Counter.
                case 2432:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFluePressureZero;

                        diagnosticCode.SolutionDealer = Diagnostics.SdActiveFluePressureZero;
                        break;
                    }
                case 2433:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFluePressureNotReached;

                        diagnosticCode.SolutionDealer = Diagnostics.SdActiveFluePressureNotReached;
                        break;
                    }
                // Code 2434 is a Counter with a technical text and no solution.
                case 2434:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFlueBoost;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtActiveFlueBoost;
                        break;
                    }
                case 2435:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFlueMaxPressure;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtActiveFluePressureIncrease;
                        break;
                    }
                // Code 2436 is the only active flue code with its own customer text; the others
                // that give one use ScInfo.
                case 2436:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFlueFan;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScActiveFlueFan;
                        diagnosticCode.SolutionDealer = Diagnostics.SdActiveFlueFan;
                        break;
                    }
                case 2437:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFluePressureNotReachedOnMax;
                        break;
                    }
                case 2438:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFlueFanNotNeeded;

                        diagnosticCode.SolutionDealer = Diagnostics.SdActiveFluePressureZero;
                        break;
                    }
                // From 2448 on, many active flue codes keep the Error type, set ScInfo and the
                // action button, and add a dealer text.
                case 2448:
                    {
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgIntern;
                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.SolutionDealer = Diagnostics.SdActiveFlueIntern;
                        break;
                    }
                // Code 2449 shares its generic, technical, customer and action button fields with
                // wall panel code 3589, both Counters, and differs in title and symptoms.
                case 2449:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgIntern;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtMemory;

                        diagnosticCode.Symptoms = Diagnostics.SyFlamePicture;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        break;
                    }
                // Codes 2450 and 2451 are Warnings with only a title and a generic text.
                case 2450:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverVoltage;
                        break;
                    }
                case 2451:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgUnderVoltage;
                        break;
                    }
                // Codes 2452, 2453, 2454 and 2456 share symptoms, restrictions, customer text and
                // the action button; 2452 and 2456 have no dealer text.
                case 2452:
                    {
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverTemperature;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        break;
                    }
                case 2453:
                    {
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFlueShort;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.SolutionDealer = Diagnostics.SdActiveFlueShort;
                        break;
                    }
                case 2454:
                    {
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFlueUnderVoltage;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.SolutionDealer = Diagnostics.SdActiveFlueUnderVoltage;
                        break;
                    }
                // Code 2455 is a Warning without the action button, unlike its Error neighbours.
                case 2455:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFlueOverVoltage;

                        diagnosticCode.SolutionDealer = Diagnostics.SdActiveFlueOverVoltage;
                        break;
                    }
                case 2456:
                    {
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFluePressureCutOff;

                        diagnosticCode.Symptoms = Diagnostics.SySystem;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        break;
                    }
                // Code 2488 shares its dealer text with codes 197 and 198.
                case 2488:
                    {
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFlueAps;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtActiveFlueAps;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.SolutionDealer = Diagnostics.SdHoneywellSafetySwitch;
                        break;
                    }
                case 2495:
                    {
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFlueNotConnected;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.SolutionDealer = Diagnostics.SdActiveFlueNotConnected;
                        break;
                    }
                // Codes 2457 and 2458 are the only pressure switch entries, and differ in their
                // technical and dealer texts.
                case 2457:
                    {
                        diagnosticCode.Title = Diagnostics.TiPressureSwitch;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPressureSwitch;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtPressureSwitchOpen;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPressureSwitchOpen;
                        break;
                    }
                case 2458:
                    {
                        diagnosticCode.Title = Diagnostics.TiPressureSwitch;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgPressureSwitch;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtPressureSwitchClosed;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.SolutionDealer = Diagnostics.SdPressureSwitchClosed;
                        break;
                    }
                case 2459:
                    {
                        diagnosticCode.Title = Diagnostics.TiActiveFlue;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgActiveFluePressureMatch;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtActiveFluePressureMatch;

                        diagnosticCode.Restrictions = Diagnostics.ReSystem;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        diagnosticCode.SolutionDealer = Diagnostics.SdActiveFluePressureMatch;
                        break;
                    }
                #endregion Log active flue
                #region Log climate
                // Codes 2560 and 2561 are Counters that still set customer, dealer and technical
                // texts, and differ only in the technical text.
                case 2560:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiRoomSensor;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgRoomSensorVCore;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdRoomSensor;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtRoomSensorVCoreOverVoltage;
                        break;
                    }
                case 2561:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiRoomSensor;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgRoomSensorVCore;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = Diagnostics.SdRoomSensor;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtRoomSensorVCoreUnderVoltage;
                        break;
                    }
                // Codes 2562 to 2564 use the module restrictions template with the room sensor
                // title; 2564 has no dealer or last-resort text.
                case 2562:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiRoomSensor;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverVoltage;

                        diagnosticCode.Restrictions = string.Format(Diagnostics.ReBelevingsModuleOff, Diagnostics.TiRoomSensor);

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        // The room sensor and wall panel texts reuse the module template, with 12
                        // as the first argument.
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdModule, 12, Diagnostics.TiRoomSensor);
                        // As in the dealer text above, 12 and the room sensor title fill the
                        // last-resort template; wall panel codes 3586 and 3587 also pass 12.
                        diagnosticCode.SolutionNothingHelps = string.Format(Diagnostics.SnModule, 12, Diagnostics.TiRoomSensor);
                        break;
                    }
                case 2563:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiRoomSensor;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgUnderVoltage;

                        diagnosticCode.Restrictions = string.Format(Diagnostics.ReBelevingsModuleOff, Diagnostics.TiRoomSensor);

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdModule, 12, Diagnostics.TiRoomSensor);
                        diagnosticCode.SolutionNothingHelps = string.Format(Diagnostics.SnModule, 12, Diagnostics.TiRoomSensor);
                        break;
                    }
                case 2564:
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiRoomSensor;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverTemperature;

                        diagnosticCode.Restrictions = string.Format(Diagnostics.ReBelevingsModuleOff, Diagnostics.TiRoomSensor);

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        break;
                    }
                // Codes 2566 and 2567 set only the title, so ErrorGeneric keeps the message's
                // starting value, as for 1921 to 1936.
                case 2566:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiRoomSensor;
                        break;
                    }
                case 2567:
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiRoomSensor;
                        break;
                    }
                // Code 2623 keeps the Error type and uses EgSystemNotConnected, the generic text
                // the remote and wall panel log codes also use.
                case 2623:
                    {
                        diagnosticCode.Title = Diagnostics.TiRoomSensor;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemNotConnected;
                        break;
                    }
                #endregion Log climate
                #region Log remote control
                // These codes are 128 apart (2751 + 128·n for n = 0..6), so the integer division
                // recovers n exactly.
                case 2751:
                case 2879:
                case 3007:
                case 3135:
                case 3263:
                case 3391:
                case 3519:
                    {
                        // Example: 2879 gives (2879 − 2751) / 128 = 1.
                        var remoteIndex = ((int)gfpError.ErrorCode - 2751) / 128;
                        // Only the first byte of the little-endian int is kept and written as two
                        // hex digits. Example: 18 + 1 = 19 gives "13", and 18 + 6 = 24 gives "18".
                        var systemType = BitConverter.ToString(BitConverter.GetBytes(18 + remoteIndex), 0, 1);
                        // Example: 2751 gives index 0, so 18 is written as "12" and formatted into
                        // TiSystemType, which must hold one placeholder for those two hex digits.
                        diagnosticCode.Title = string.Format(Diagnostics.TiSystemType, systemType);
                        // All seven codes share this generic text, so only the formatted title
                        // tells them apart.
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemNotConnected;
                        break;
                    }
                #endregion Log remote control
                #region Log wall panels
                // Codes 3586 to 3588 repeat room sensor codes 2562 to 2564 with the wall panel
                // button title in each template.
                case 3586: // Wall panel button
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiWallPanelButton;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverVoltage;

                        diagnosticCode.Restrictions = string.Format(Diagnostics.ReBelevingsModuleOff, Diagnostics.TiWallPanelButton);

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdModule, 12, Diagnostics.TiWallPanelButton);
                        diagnosticCode.SolutionNothingHelps = string.Format(Diagnostics.SnModule, 12, Diagnostics.TiWallPanelButton);
                        break;
                    }
                case 3587: // Wall panel button
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiWallPanelButton;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgUnderVoltage;

                        diagnosticCode.Restrictions = string.Format(Diagnostics.ReBelevingsModuleOff, Diagnostics.TiWallPanelButton);

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.SolutionDealer = string.Format(Diagnostics.SdModule, 12, Diagnostics.TiWallPanelButton);
                        diagnosticCode.SolutionNothingHelps = string.Format(Diagnostics.SnModule, 12, Diagnostics.TiWallPanelButton);
                        break;
                    }
                case 3588: // Wall panel button
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiWallPanelButton;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgOverTemperature;

                        diagnosticCode.Restrictions = string.Format(Diagnostics.ReBelevingsModuleOff, Diagnostics.TiWallPanelButton);

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        break;
                    }
                // Code 3589 is a Counter with the action button, one of only three counters that
                // set it.
                case 3589: // Wall panel button
                    {
                        diagnosticType = DiagnosticType.Counter;
                        diagnosticCode.Title = Diagnostics.TiWallPanelButton;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgIntern;

                        diagnosticCode.ErrorTechnical = Diagnostics.EtMemory;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScInfo;
                        diagnosticCode.CustomerActionButton = true;
                        break;
                    }
                case 3590: // Wall panel GFP
                    {
                        diagnosticType = DiagnosticType.Warning;
                        diagnosticCode.Title = Diagnostics.TiWallPanelButton;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgBasicControl;
                        break;
                    }
                // Codes 3647 and 3775 stay Errors and reuse EgSystemNotConnected, like 2623 and
                // the remote codes, under their own titles.
                case 3647: // Wall panel button
                    {
                        diagnosticCode.Title = Diagnostics.TiWallPanelButton;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemNotConnected;
                        break;
                    }
                case 3775: // Wall panel display
                    {
                        diagnosticCode.Title = Diagnostics.TiWallPanelDisplay;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgSystemNotConnected;
                        break;
                    }
                #endregion Log wall panels
                #region App
                // The app codes are Messages; 65537 is the only one that sets restrictions,
                // customer and dealer texts.
                case 65537:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiSystem;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgAppIssuesUpToSoftwareV0015;

                        diagnosticCode.Restrictions = Diagnostics.ReAppIssuesUpToSoftwareV0015;

                        diagnosticCode.SolutionCustomer = Diagnostics.ScAppIssuesUpToSoftwareV0015;

                        diagnosticCode.SolutionDealer = Diagnostics.SdAppIssuesUpToSoftwareV0015;
                        break;
                    }
                // Code 65552 is the only case with the app title and sets nothing else but the
                // generic text.
                case 65552:
                    {
                        diagnosticType = DiagnosticType.Message;
                        diagnosticCode.Title = Diagnostics.TiApp;
                        diagnosticCode.ErrorGeneric = Diagnostics.EgAppVirtualCommChannelTimeOut;
                        break;
                    }
                #endregion App
                #endregion Log item
            }

            // The title is wrapped in the DiagnosticTitle format only when one was set. Otherwise
            // the suffix stays empty.
            text = string.Empty;
            // An empty Title counts as missing, so the formatted suffix appears only when a case
            // set real text.
            if (!string.IsNullOrEmpty(diagnosticCode.Title))
            {
                // Translations.DiagnosticTitle must hold a {0} placeholder for the title; the
                // result becomes the last part of both CodeTitle and Title.
                text = string.Format(Translations.DiagnosticTitle, diagnosticCode.Title);
            }

            // CodeTitle is built before Title is overwritten, so it uses the plain text. Example:
            // "<type word> 321 <formatted title>".
            diagnosticCode.CodeTitle = ParseString(diagnosticType) + " " + diagnosticCode.Code + " " + text;

            // The unformatted title is returned as the location before Title is replaced by its
            // display form. This assignment must stay above the next one.
            location = diagnosticCode.Title;
            // From here on, Title holds the type word plus the formatted title, not the raw title.
            diagnosticCode.Title = ParseString(diagnosticType) + " " + text;

            // result only tells whether the code is listed; the out values are filled either way,
            // so callers check it before relying on specific texts.
            return result;
        }

        /// <summary>
        /// Try to get a Double from the given input.
        /// </summary>
        /// <param name="input">The input to convert</param>
        /// <returns>The Double if valid otherwise null</returns>
        internal static double? ParseDouble(string input)
        {
            // A comma is accepted as the decimal separator by turning it into a dot, so "1,5"
            // parses as 1.5. Any thousands separators are changed the same way.
            var text = input?.Replace(",", ".");

            // Null, empty and (after the replace) still-empty input give null, which means no
            // value.
            if (string.IsNullOrEmpty(text))
            {
                // Whitespace-only text is not empty, so "  " skips this return and gives 0 below;
                // a lone "," likewise becomes "." and gives 0.
                return null;
            }

            // NumberStyles.Any with the invariant culture allows surrounding spaces, signs,
            // exponents and currency symbols.
            var canParse = double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var result);
            // Non-empty text that cannot be parsed gives 0, not null, so the caller cannot tell it
            // apart from a real zero.
            return canParse ? result : 0;
        }

        /// <summary>
        /// Enum.TryParse also accepts digits, so "3" returns (T)3 even when no member has that
        /// value.
        /// </summary>
        internal static T? ParseEnum<T>(string input) where T : struct
        {
            // Matching is case-sensitive. An unknown name gives default(T), never null, even
            // though the return type is nullable.
            return Enum.TryParse(input, out T result) ? result : default(T);
        }

        /// <summary>
        /// Nothing checks that the resource exists; a null path gives the namespace followed by a
        /// trailing dot.
        /// </summary>
        internal static string ParseResource(string resourcePath)
        {
            // Example: "IconPineTree.svg" becomes "NorvaTro.Gfp.Hmi.Resources.IconPineTree.svg",
            // the form used for embedded resource names.
            return $"{namespaceResources}.{resourcePath}";
        }

        /// <summary>
        /// Parse the given <i>enabled</i> into either 'Uit' or 'Aan'.
        /// </summary>
        /// <param name="enabled"><i>true</i> or <i>false</i></param>
        /// <returns>Either using 'Uit' or 'Aan'</returns>
        internal static string ParseString(this bool enabled)
        {
            // The words come from Translations.ToggleOn and ToggleOff, so they follow the resource
            // culture rather than fixed words.
            return enabled ? Translations.ToggleOn : Translations.ToggleOff;
        }

        /// <summary>
        /// Parse the given <i>enabled</i> into either 'Uit' or 'Aan'.
        /// </summary>
        /// <param name="enabled"><i>true</i> or <i>false</i></param>
        /// <returns>Either using 'Uit', 'Aan' or string.Empty if the value is null</returns>
        internal static string ParseString(this bool? enabled)
        {
            // A null bool? gives an empty string, so the caller shows no toggle word at all.
            if (!enabled.HasValue)
            {
                return string.Empty;
            }

            return enabled.Value ? Translations.ToggleOn : Translations.ToggleOff;
        }

        /// <summary>
        /// Example: R 1, G 0.5 and B 0 give "#FF7F00".
        /// </summary>
        internal static string ParseString(this Color color)
        {
            // Xamarin colour channels run from 0 to 1, and scaling by 255 truncates. Example: 0.5
            // gives 127, which is "7F". Alpha is left out of the "#RRGGBB" result.
            var red = (int)(255 * color.R);
            var green = (int)(255 * color.G);
            var blue = (int)(255 * color.B);

            return "#" + $"{red:X2}" + $"{green:X2}" + $"{blue:X2}";
        }

        /// <summary>
        /// GetString without a culture uses the current UI culture, while ValueToText looks up enum
        /// names with Translations.Culture, so the two lookups can return different languages when
        /// those cultures differ.
        /// </summary>
        internal static string ParseString(DayOfWeek dayOfWeek, int length = 0)
        {
            // Day names come from resources keyed "Day0" (Sunday) to "Day6". A missing key gives
            // an empty string.
            var day = Translations.ResourceManager.GetString($"Day{(int)dayOfWeek}") ?? string.Empty;
            // Example: if the Day1 resource is "Monday", length 3 gives "Mon".
            if (0 < length)
            {
                // Substring throws when length is longer than the translated name. A length of 0
                // or less returns the whole name.
                return day.Substring(0, length);
            }

            return day;
        }

        /// <summary>
        /// Parse the given <i>Type</i> into a string.
        /// </summary>
        /// <param name="type">The <i>DiagnosticType</i></param>
        /// <returns>The parsed string</returns>
        public static string ParseString(this DiagnosticType type)
        {
            // Every DiagnosticType that ParseDiagnosticCode assigns, namely Error, Warning,
            // Counter, Message and MaintenanceMessage, has a case here, so the default only
            // catches other values.
            switch (type)
            {
                case DiagnosticType.Counter:
                    {
                        return Translations.DiagnosticCount;
                    }
                case DiagnosticType.Message:
                    {
                        return Translations.Diagnostic;
                    }
                // MaintenanceMessage is set only by codes 512 to 514.
                case DiagnosticType.MaintenanceMessage:
                    {
                        return Translations.DiagnosticMaintenanceMessage;
                    }
                case DiagnosticType.Warning:
                    {
                        return Translations.DiagnosticWarning;
                    }
                case DiagnosticType.Error:
                    {
                        return Translations.DiagnosticError;
                    }
                default:
                    {
                        // Any value not listed is logged as an exception and gives an empty prefix
                        // in the diagnostic titles.
                        Logging.Log(type, 2u, 0u, $"{Component.Onbekend}", LogLevel.Error_2, "Onbekend type");
                        return string.Empty;
                    }
            }
        }

        internal static string ParseString(double input, int precision = 0)
        {
            // Example: precision 0 turns 21.6 into "22".
            if (0 == precision)
            {
                // With no precision, the value is rounded to a whole number using the current
                // culture.
                return $"{input:0}";
            }

            // The pattern starts as "0" and is padded with '#' up to the precision. Example:
            // precision 3 gives "0.0##", so 1.5 shows as "1.5" and 1.23456 as "1.235". Precision 1
            // gives "0.0", with one fixed decimal.
            var format = $"{0}";
            // A negative precision skips this loop and, not being 0, still gets "0.0". Precision 2
            // gives "0.0#", so 2 shows as "2.0" and 2.25 as "2.25".
            while (format.Length < precision)
            {
                format += "#";
            }

            // The invariant culture always uses a dot here, unlike the precision-0 path above.
            return string.Format(CultureInfo.InvariantCulture, $"{{0:0.{format}}}", input);
        }

        /// <summary>
        /// Parse the given <i>uint</i> of softwareVersion to a string.
        /// </summary>
        /// <param name="softwareVersion">The <i>uint</i> to be parsed</param>
        /// <returns>The parsed <i>string</i></returns>
        internal static string ParseString(this uint softwareVersion)
        {
            // Only the low 16 bits are shown, as two hex bytes. Example: 0x0115 gives "0115".
            // Higher bits are dropped.
            return $"{(byte)((softwareVersion & 0xFF00) >> 8):X2}{(byte)(softwareVersion & 0x00FF):X2}";
        }

        /// <summary>
        /// With no arguments the result is empty, and a null element adds only a newline. Each case
        /// that sets PartNumbers passes one to three part constants.
        /// </summary>
        private static string ParseString(params string[] input)
        {
            var result = new StringBuilder();
            foreach (var part in input)
            {
                // AppendLine puts a newline after every part, including the last one.
                result.AppendLine(part);
            }

            return result.ToString();
        }

        /// <summary>
        /// Example: "1,5|x||2" gives 1.5, 0, null and 2, in that order.
        /// </summary>
        internal static ICollection<double?> SplitDouble(string input)
        {
            // A new collection is made on each call, so callers can change it without touching
            // other results.
            var result = new Collection<double?>();

            // A null input gives an empty collection. An empty string gives one entry, which
            // ParseDouble turns into null.
            var parts = input?.Split('|') ?? Array.Empty<string>();
            foreach (var part in parts)
            {
                // Each part keeps its position: blank parts become null and parts that don't parse
                // become 0.
                result.Add(ParseDouble(part));
            }

            return result;
        }

        /// <summary>
        /// Example: "a||b " gives "a", "" and "b " with the trailing space kept, while null gives
        /// an empty collection.
        /// </summary>
        internal static ICollection<string> SplitString(string input)
        {
            var result = new Collection<string>();

            // Parts are kept as they are, without trimming, and empty parts between separators are
            // kept as well.
            var parts = input?.Split('|') ?? Array.Empty<string>();
            foreach (var part in parts)
            {
                result.Add(part);
            }

            return result;
        }

        /// <summary>
        /// Converts a value shown in the user's unit back to Celsius. A missing value gives 0, not
        /// null.
        /// </summary>
        internal static double? ToCelsius(this double? temperature, bool isOffset = false)
        {
            // A missing temperature returns 0 straight away without conversion, so in Fahrenheit
            // mode it does not become the −17.8 that 0 °F would convert to.
            if (!temperature.HasValue)
            {
                return 0;
            }

            // IsCelsius reads the stored setting on every call, so a change of unit takes effect
            // at the next conversion.
            if (!IsCelsius)
            {
                // An offset is a temperature difference, so only the scale changes and the
                // 32-degree shift is skipped. Example: 68 °F gives (68 − 32) / 1.8 = 20 °C, and an
                // offset of 9 °F gives 5.
                return (temperature - (isOffset ? 0 : Celsius)) / Fahrenheit;
            }

            // In Celsius mode the value passes through untouched, offset or not.
            return temperature;
        }

        /// <summary>
        /// The reverse of ToCelsius: converts a Celsius value into the user's unit, and a missing
        /// value also gives 0.
        /// </summary>
        internal static double? ToFahrenheit(this double? temperature, bool isOffset = false)
        {
            // As in ToCelsius, null gives 0 unconverted, even in Fahrenheit mode, where 0 °C would
            // be 32 °F.
            if (!temperature.HasValue)
            {
                return 0;
            }

            // ToFahrenheit undoes ToCelsius when both get the same isOffset flag: 20 goes to 68
            // and back to 20, and offset 5 goes to 9 and back to 5, up to floating-point rounding.
            if (!IsCelsius)
            {
                // Example: 20 °C gives 20 × 1.8 + 32 = 68 °F, and an offset of 5 gives 9.
                return (temperature * Fahrenheit) + (isOffset ? 0 : Celsius);
            }

            // Celsius mode again returns the input as it is.
            return temperature;
        }
    }
}
