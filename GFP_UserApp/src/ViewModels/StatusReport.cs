/*
 * Builds a plain-text status report of the connected fireplace (identity, menu settings,
 * statistics, messages, controller ids, app and device) and hands it to the platform e-mail
 * composer or to WhatsApp, so the user can pass it on to the dealer. Both public senders first
 * call CompileFireplaceStatusReportMessageBody, and the e-mail sender also calls
 * CompileFireplaceStatusReportMessageSubject. Each compile method returns null only when
 * Gfp.Instance is null, and the senders turn that into -1. The body reads the shared Gfp.Instance,
 * the Middleware message lists and GfpStorage.Settings at the moment of the call, so the report is
 * a snapshot of what they hold then.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Hmi.Model;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using Xamarin.Essentials;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    using Gfp = NorvaTro.Gfp.Controllers.Gfp;

    /// <summary>
    /// Holds no state of its own; every value in the report is read from shared singletons when a
    /// send method runs, so two calls can produce different text if the fireplace data changed in
    /// between.
    /// </summary>
    public static class StatusReport
    {
        /// <summary>
        /// Sends a status report of the fireplace by e-mail to the dealer.
        ///  
        /// Returns the result of the methode ErrorCode:
        /// 0 = success 
        /// -1 = status report failed with exception.
        /// </summary>
        /// <returns></returns>
        public static async Task<int> SendFireplaceStatusReportToEmailApp()
        {
            //Retieval information fireplace and application
            var messageBody = CompileFireplaceStatusReportMessageBody();
            // The body builder returns null only when Gfp.Instance is null, so this check means
            // there is no fireplace data; the failure is already logged there, so nothing more is
            // logged here.
            if (messageBody == null)
                {
                    return -1;
                }

            //Compile the message subject
            var subject = CompileFireplaceStatusReportMessageSubject();
            // By this point the body was built, so a null subject can only come from Gfp.Instance
            // becoming null between the two compile calls; the same -1 code is returned either
            // way.
            if (subject == null)
                {
                    return -1;
                }

            // Compile recipient list (currently only dealer mail address is provided).
            var  recipients = new string[] { GfpStorage.Settings.DealerMail };

            // Start email app and preview the status report before sending
            try
            {
                    // Awaited, so a compose that fails reaches the catch; 0 means the mail app was
                    // shown, not that the mail was sent.
                    await Email.ComposeAsync(subject, messageBody, recipients);
            }
            catch (Exception ex)
            {
                    // Any exception from the composer, for example no mail app or compose
                    // unsupported on the device, is logged with its full text and mapped to -1, so
                    // callers only ever see 0 or -1 and never an exception.
                    Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error,
                        $"Het bericht kon niet worden geopend. Exceptie: {ex}.");

                    return -1;
            }

            //Successfull
            return 0;
        }

        /// <summary>
        /// Sends a status report of the fireplace by whatsapp messenger app to the dealer.
        /// 
        /// Returns the result of the methode ErrorCode:
        /// 0 = success 
        /// -1 = status report failed with exception.
        /// </summary>
        /// <returns>Task with the error code.</returns>
        public static async Task<int> SendFireplaceStatusReportToWhatsappAppAsync()
        {
                //Retieval information fireplace and application
                var messageBody = CompileFireplaceStatusReportMessageBody();
                // Same guard as in the e-mail path; WhatsApp needs no subject, so only the body is
                // compiled here.
                if (messageBody == null)
                {
                    return -1;
                }

                // The whole multi-line body is percent-encoded into the text query parameter, so
                // spaces become %20, line breaks %0A and ':' becomes %3A; without escaping, the
                // first '&' or '#' in a translated label or value would cut the message short.
                var uri = "whatsapp://send?text=" + Uri.EscapeDataString(messageBody);

                // Asks the platform whether any app handles the whatsapp scheme before trying to
                // open it, so a missing app is logged and reported as -1 instead of surfacing as
                // an exception from OpenAsync.
                if (await Launcher.CanOpenAsync(uri))
                {
                    try
                    {
                        // Awaited, so a launch that fails reaches this catch and returns -1.
                        await Launcher.OpenAsync(uri);
                    }
                    catch (Exception ex)
                    {
                        Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error,
                            $"Het bericht kon niet worden geopend. Exceptie: {ex}.");

                        return -1;
                    }
                }
                else
                {
                    // Reached only when CanOpenAsync returned false; this is logged at Error level
                    // and returns -1 like the other failure cases, so the caller cannot tell this
                    // case apart from a launch exception.
                    Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error,
                        $"WhatsApp is niet geïnstalleerd op het smart device.");

                    return -1;
                }

            //Successfull
            return 0;
        }

        /// <summary>
        /// Compiles the message body for both whatsapp and email status report.
        /// </summary>
        /// <returns></returns>
        private static string CompileFireplaceStatusReportMessageBody()
        {
            // Every later section reads Gfp.Instance directly, so this null check is the only
            // guard. The sub-objects (FenveDex, Fireplace, Room, Dealer, Statistics) are used
            // without checks and are expected to be present.
            if (Gfp.Instance == null)
            {
                // This is the only way the method returns null; every other path returns a string,
                // which is at least the fixed section headers even when no value is available.
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error,
                    "De Gfp Instance is null.");
                return null;
            }

            // AppendLine returns the same builder instance, so the repeated 'sr = sr.AppendLine'
            // reassignments keep pointing at one buffer; each line ends with Environment.NewLine
            // of the running platform.
            var sr = new StringBuilder(string.Empty);

            // Each section follows the same pattern: an upper-cased translated header, then
            // 'label: value' lines written only when the value's Available flag is set, then a
            // blank line as separator.
            sr = sr.AppendLine(Translations.Fireplace.ToUpper() + ":");

            if (Gfp.Instance.FenveDex.OemModel.Available)
                sr = sr.AppendLine(Translations.Model + ": " + Gfp.Instance.FenveDex.OemModel.Value);

            if (Gfp.Instance.FenveDex.OemSerialNr.Available)
                sr = sr.AppendLine(Translations.SerialNumber + ": " + Gfp.Instance.FenveDex.OemSerialNr.Value);

            if (Gfp.Instance.FenveDex.OemFamilyCode.Available)
                sr = sr.AppendLine(Translations.FamilyCode + ": " + Gfp.Instance.FenveDex.OemFamilyCode.Value);

            if (Gfp.Instance.FenveDex.OemProductId.Available)
                sr = sr.AppendLine(Translations.ArticleNo + ": " + Gfp.Instance.FenveDex.OemProductId.Value);

            if (Gfp.Instance.FenveDex.OemProductIdNr.Available)
                sr = sr.AppendLine(Translations.ProductIdNr + ": " + Gfp.Instance.FenveDex.OemProductIdNr.Value);

            // The dates use the "d" (short date) pattern of Application.Language, so the layout
            // follows the app language rather than the device culture. If Value is null, '?.'
            // yields null and the line reads only the label and ': '.
            if (Gfp.Instance.FenveDex.InstallationDate.Available)
                sr = sr.AppendLine(Translations.InstallationDate + ": " +
                                   Gfp.Instance.FenveDex.InstallationDate.Value?.ToString("d",
                                       Application.Language));

            if (Gfp.Instance.FenveDex.ProductionDate.Available)
                sr = sr.AppendLine(Translations.ProductionDate + ": " +
                                   Gfp.Instance.FenveDex.ProductionDate.Value?.ToString("d",
                                       Application.Language));

            // Numeric settings are rounded to the value's own Presizion digits and printed with
            // InvariantCulture, so the decimal separator is always '.'; for example 6.456 with
            // Presizion 1 becomes "6.5" even on a device whose culture uses a comma. A null Value
            // is shown as 0.
            if (Gfp.Instance.Fireplace.NominalPower.Available)
            {
                var value = Math.Round(Gfp.Instance.Fireplace.NominalPower.Value.GetValueOrDefault(),
                    Gfp.Instance.Fireplace.NominalPower.Presizion);
                sr = sr.AppendLine(Translations.NominalPower + ": " + value.ToString(CultureInfo.InvariantCulture));
            }

            // Written without an Available check; the enum's ToString form is printed, so the text
            // is the member name, not a translation.
            sr = sr.AppendLine(
                $"{Translations.FireplaceType} {Translations.BurnerController.ToLower()}: " +
                $"{Gfp.Instance.FenveDex.FireplaceType}");

            // On/off flags map true to the lower-cased ToggleOn text and false or null to
            // ToggleOff, so an available flag with no value reads as off.
            if (Gfp.Instance.Fireplace.StepsConnected.Available)
                sr = sr.AppendLine(Translations.Step + ": " + (Gfp.Instance.Fireplace.StepsConnected.Value.GetValueOrDefault()
                                       ? Translations.ToggleOn.ToLower()
                                       : Translations.ToggleOff.ToLower()));

            if (Gfp.Instance.Fireplace.Logburner.Available)
                sr = sr.AppendLine(Translations.Logburner + ": " + (Gfp.Instance.Fireplace.Logburner.Value.GetValueOrDefault()
                                       ? Translations.ToggleOn.ToLower()
                                       : Translations.ToggleOff.ToLower()));

            sr = sr.AppendLine();

            // Overige parameters in menu 'Instellingen'=>'Effecten'
            sr = sr.AppendLine(Translations.MenuSettings.ToUpper() + ": " + Translations.Effects.ToUpper());

            if (Gfp.Instance.Effect.AutoStart.Available)
                sr = sr.AppendLine(Translations.EffectsAutomaticOn + ": " + (Gfp.Instance.Effect.AutoStart.Value.GetValueOrDefault()
                                       ? Translations.ToggleOn.ToLower()
                                       : Translations.ToggleOff.ToLower()));

            // Interpolated values like this one are formatted with the current culture, unlike the
            // rounded InvariantCulture values; a value of 75 prints as "75%", and a null value
            // prints as just "%".
            if (Gfp.Instance.Effect.MoodIntensity.Available)
                sr = sr.AppendLine($"{Translations.EffectsIntensity}: {Gfp.Instance.Effect.MoodIntensity.Value}%");

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.MenuSettings.ToUpper() + ": " + Translations.Thermostat.ToUpper());

            if (Gfp.Instance.Fireplace.ThermostatPrivilege.Available)
                sr = sr.AppendLine(Translations.Thermostat + ": " + (Gfp.Instance.Fireplace.ThermostatPrivilege.Value.GetValueOrDefault()
                                       ? Translations.ToggleOn.ToLower()
                                       : Translations.ToggleOff.ToLower()));

            if (Gfp.Instance.Fireplace.ThermostatClockPrivilege.Available)
                sr = sr.AppendLine(Translations.ClockThermostat + ": " + (Gfp.Instance.Fireplace.ThermostatClockPrivilege.Value.GetValueOrDefault()
                                       ? Translations.ToggleOn.ToLower()
                                       : Translations.ToggleOff.ToLower()));

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.MenuSettings.ToUpper() + ": " + Translations.Safety.ToUpper());

            if (Gfp.Instance.FenveDex.MaxControllerTemperature.Available)
            {
                var value = Math.Round(Gfp.Instance.FenveDex.MaxControllerTemperature.Value.GetValueOrDefault(),
                   Gfp.Instance.FenveDex.MaxControllerTemperature.Presizion);
                sr = sr.AppendLine(Translations.MaxControllerTemp + ": " + value.ToString(CultureInfo.InvariantCulture));
            }

            if (Gfp.Instance.FenveDex.ThermostatHoursFullPower.Available)
            {
                // Here on/off comes from the Enabled flag and not from Value, and the next line
                // prints Value whether Enabled is true or false, so both the switch and the stored
                // hours appear.
                sr = sr.AppendLine(Translations.ThermostatFullPowerEnabled + ": " + (Gfp.Instance.FenveDex.ThermostatHoursFullPower.Enabled
                                       ? Translations.ToggleOn.ToLower()
                                       : Translations.ToggleOff.ToLower()));

                sr = sr.AppendLine($"{Translations.ThermostatFullPower}: {Gfp.Instance.FenveDex.ThermostatHoursFullPower.Value}");
            }

            if (Gfp.Instance.FenveDex.ThermostatDaysNoHeat.Available)
            {
                // Same two-line pattern as the full-power entry: Enabled gives on/off and Value is
                // printed on its own line either way.
                sr = sr.AppendLine(Translations.ThermostatNoHeatDemandEnabled + ": " + (Gfp.Instance.FenveDex.ThermostatDaysNoHeat.Enabled
                                       ? Translations.ToggleOn.ToLower()
                                       : Translations.ToggleOff.ToLower()));

                sr = sr.AppendLine($"{Translations.ThermostatNoHeatDemand}: {Gfp.Instance.FenveDex.ThermostatDaysNoHeat.Value}");
            }

            // Only RemoteConfiguration.TwoButton counts as on; any other configuration value,
            // including an empty one, prints off.
            if (Gfp.Instance.Fireplace.RemoteConfiguration.Available)
                sr = sr.AppendLine(Translations.TwoButtonStart + ": " + (Gfp.Instance.Fireplace.RemoteConfiguration.Value == RemoteConfiguration.TwoButton
                                       ? Translations.ToggleOn.ToLower()
                                       : Translations.ToggleOff.ToLower()));

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.MenuSettings.ToUpper() + ": " + Translations.EnergySaving.ToUpper());

            if (Gfp.Instance.Room.MaxRoomTemperatureEnable.Available)
                sr = sr.AppendLine(Translations.MaxRoomTemperatureEnabled + ": " + (Gfp.Instance.Room.MaxRoomTemperatureEnable.Value.GetValueOrDefault()
                                       ? Translations.ToggleOn.ToLower()
                                       : Translations.ToggleOff.ToLower()));

            if (Gfp.Instance.Room.MaxRoomTemperature.Available)
            {
                var value = Math.Round(Gfp.Instance.Room.MaxRoomTemperature.Value.GetValueOrDefault(),
                   Gfp.Instance.Room.MaxRoomTemperature.Presizion);
                sr = sr.AppendLine(Translations.MaxRoomTemperature + ": " + value.ToString(CultureInfo.InvariantCulture));
            }

            if (Gfp.Instance.Fireplace.InteractionTimeout.Available)
                sr = sr.AppendLine($"{Translations.InteractionTimeout}: {Gfp.Instance.Fireplace.InteractionTimeout.Value}");

            if (Gfp.Instance.Fireplace.OpenWindowDetection.Available)
                sr = sr.AppendLine(Translations.OpenWindowDetection + ": " + (Gfp.Instance.Fireplace.OpenWindowDetection.Value.GetValueOrDefault()
                                       ? Translations.ToggleOn.ToLower()
                                       : Translations.ToggleOff.ToLower()));

            // Read even when OpenWindowDetection is not Available; GetValueOrDefault turns a
            // missing value into false, so the trigger sub-lines appear only when detection is
            // known to be on.
            if (Gfp.Instance.Fireplace.OpenWindowDetection.Value.GetValueOrDefault())
            {
                if (Gfp.Instance.Fireplace.OpenWindowTriggerTempDrop.Available)
                {
                    var value = Math.Round(Gfp.Instance.Fireplace.OpenWindowTriggerTempDrop.Value.GetValueOrDefault(),
                        Gfp.Instance.Fireplace.OpenWindowTriggerTempDrop.Presizion);
                    // The "- " prefix indents the two trigger values under the open-window line
                    // they belong to.
                    sr = sr.AppendLine("- " + Translations.DropTemperature + ": " + value.ToString(CultureInfo.InvariantCulture));
                }

                if (Gfp.Instance.Fireplace.OpenWindowTriggerDropTime.Available)
                    sr = sr.AppendLine($"- {Translations.DropTime}: {Gfp.Instance.Fireplace.OpenWindowTriggerDropTime.Value}");
            }

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.MenuSettings.ToUpper() + ": " + Translations.BurnerConfig.ToUpper());

            if (Gfp.Instance.Fireplace.MinPressure.Available)
            {
                var value = Math.Round(Gfp.Instance.Fireplace.MinPressure.Value.GetValueOrDefault(),
                   Gfp.Instance.Fireplace.MinPressure.Presizion);
                sr = sr.AppendLine(Translations.MinPressure + ": " + value.ToString(CultureInfo.InvariantCulture));
            }

            if (Gfp.Instance.Fireplace.MinPressureOffset.Available)
            {
                var value = Math.Round(Gfp.Instance.Fireplace.MinPressureOffset.Value.GetValueOrDefault(),
                   Gfp.Instance.Fireplace.MinPressureOffset.Presizion);
                sr = sr.AppendLine(Translations.MinPressureOffset + ": " + value.ToString(CultureInfo.InvariantCulture));
            }

            if (Gfp.Instance.Fireplace.MaxPressure.Available)
            {
                var value = Math.Round(Gfp.Instance.Fireplace.MaxPressure.Value.GetValueOrDefault(),
                   Gfp.Instance.Fireplace.MaxPressure.Presizion);
                sr = sr.AppendLine(Translations.MaxPressure + ": " + value.ToString(CultureInfo.InvariantCulture));
            }

            if (Gfp.Instance.Fireplace.MaxPressureOffset.Available)
            {
                var value = Math.Round(Gfp.Instance.Fireplace.MaxPressureOffset.Value.GetValueOrDefault(),
                   Gfp.Instance.Fireplace.MaxPressureOffset.Presizion);
                sr = sr.AppendLine(Translations.MaxPressureOffset + ": " + value.ToString(CultureInfo.InvariantCulture));
            }

            // Only GasType.LhGas prints the LhGas label; every other value, including null, is
            // reported as Propane.
            if (Gfp.Instance.Fireplace.GasType.Available)
                sr = sr.AppendLine(Translations.GasType + ": " + (Gfp.Instance.Fireplace.GasType.Value == GasType.LhGas
                                       ? Translations.LhGas
                                       : Translations.Propane));

            if (Gfp.Instance.Fireplace.Factor.Available)
            {
                var value = Math.Round(Gfp.Instance.Fireplace.Factor.Value.GetValueOrDefault(),
                   Gfp.Instance.Fireplace.Factor.Presizion);
                sr = sr.AppendLine(Translations.ModulationValveLinearizationFactor + ": " + value.ToString(CultureInfo.InvariantCulture));
            }

            if (Gfp.Instance.Fireplace.Offset.Available)
                sr = sr.AppendLine($"{Translations.ModulationValveLinearizationOffset}: {Gfp.Instance.Fireplace.Offset.Value}");

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.MenuSettings.ToUpper() + ": " + Translations.Ignition.ToUpper());

            if (Gfp.Instance.Fireplace.IgniteWidth.Available)
                sr = sr.AppendLine($"{Translations.StartWidth}: {Gfp.Instance.Fireplace.IgniteWidth.Value}");

            if (Gfp.Instance.Fireplace.IgniteVolume.Available)
                sr = sr.AppendLine($"{Translations.StartHeight}: {Gfp.Instance.Fireplace.IgniteVolume.Value}");

            if (Gfp.Instance.Fireplace.FirechagnedMaxTime.Available)
                sr = sr.AppendLine($"{Translations.RunAt100}: {Gfp.Instance.Fireplace.FirechagnedMaxTime.Value}");

            if (Gfp.Instance.Fireplace.EndWidth.Available)
                sr = sr.AppendLine($"{Translations.EndWidth}: {Gfp.Instance.Fireplace.EndWidth.Value}");

            if (Gfp.Instance.Fireplace.EndVolume.Available)
                sr = sr.AppendLine($"{Translations.EndHeight}: {Gfp.Instance.Fireplace.EndVolume.Value}");

            sr = sr.AppendLine();

            // Unlike the earlier sections, this header and its blank line are written only when
            // the flush time is available, so the section vanishes entirely otherwise; the
            // calibration section below works the same way.
            if (Gfp.Instance.Fireplace.FlushTimeSetting.Available)
            {
                sr = sr.AppendLine(Translations.MenuSettings.ToUpper() + ": " + Translations.Flushing.ToUpper());
                sr = sr.AppendLine($"{Translations.FlushTime}: {Gfp.Instance.Fireplace.FlushTimeSetting.Value}");
                sr = sr.AppendLine();
            }

            if (Gfp.Instance.Room.TemperatureOffset.Available)
            {
                sr = sr.AppendLine(Translations.MenuSettings.ToUpper() + ": " + Translations.Calibration.ToUpper());

                var value = Math.Round(Gfp.Instance.Room.TemperatureOffset.Value.GetValueOrDefault(),
                    Gfp.Instance.Room.TemperatureOffset.Presizion);
                sr = sr.AppendLine(Translations.RoomTemperatureOffset + ": " + value.ToString(CultureInfo.InvariantCulture));
                sr = sr.AppendLine();
            }

            // These dealer fields are read from Gfp.Instance without Available checks and always
            // printed; the copy kept in GfpStorage.Settings is printed separately under the user
            // header at the end.
            sr = sr.AppendLine(Translations.StoredDealerData.ToUpper());

            sr = sr.AppendLine(Translations.AboutMeName + ": " + Gfp.Instance.Dealer.Name.Value);
            sr = sr.AppendLine("Tel.: " + Gfp.Instance.Dealer.Phone.Value);
            sr = sr.AppendLine(Translations.EmailAddress + ": " + Gfp.Instance.Dealer.Mail.Value);
            sr = sr.AppendLine(Translations.Website + ": " + Gfp.Instance.Dealer.Url.Value);

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.MenuMaintenance.ToUpper());

            // The maintenance indicator's on/off comes from MaintenanceDate.Enabled, while the
            // remaining hours and the date each still need their own Available flag to be printed.
            if (Gfp.Instance.Fireplace.MaintenanceDate.Enabled)
            {
                sr = sr.AppendLine(Translations.MaintenanceIndicator + ": " + Translations.ToggleOn.ToLower());

                if (Gfp.Instance.Fireplace.MaintenanceRemainingBurningHours.Available)
                    sr = sr.AppendLine($"{Translations.BurningHoursLeft}: {Gfp.Instance.Fireplace.MaintenanceRemainingBurningHours.Value}");

                if (Gfp.Instance.Fireplace.MaintenanceDate.Available)
                    sr = sr.AppendLine(Translations.MaintenanceDate + ": " +
                                       Gfp.Instance.Fireplace.MaintenanceDate.Value?.ToString("d",
                                           Application.Language));
            }
            else
            {
                sr = sr.AppendLine(Translations.MaintenanceIndicator + ": " + Translations.ToggleOff.ToLower());
            }

            sr = sr.AppendLine();
            // The header is built from three translated parts joined by single spaces; the totals
            // section below uses the same form with StatisticsTotal.
            sr = sr.AppendLine(Translations.Fireplace.ToUpper() + " " + Translations.Statistics.ToUpper() + " " + Translations.StatisticsSinceLastMaintenance.ToUpper());

            if (Gfp.Instance.Statistics.MaintenanceTotalBurningTime.Available)
                sr = sr.AppendLine($"{Translations.BurningHours}: {Gfp.Instance.Statistics.MaintenanceTotalBurningTime.Value}");

            if (Gfp.Instance.Statistics.MaintenanceTotalStandbyTime.Available)
                sr = sr.AppendLine($"{Translations.TotalStandbyTime}: {Gfp.Instance.Statistics.MaintenanceTotalStandbyTime.Value}");

            if (Gfp.Instance.Statistics.MaintenanceTotalControllerOnTime.Available)
                sr = sr.AppendLine($"{Translations.TotalControllerOnTime}: {Gfp.Instance.Statistics.MaintenanceTotalControllerOnTime.Value}");

            if (Gfp.Instance.Statistics.MaintenanceTotalPower.Available)
                sr = sr.AppendLine($"{Translations.TotalPower}: {Gfp.Instance.Statistics.MaintenanceTotalPower.Value}");

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.Fireplace.ToUpper() + " " + Translations.Statistics.ToUpper() + " " + Translations.StatisticsTotal.ToUpper());

            if (Gfp.Instance.Statistics.TotalBurningTime.Available)
                sr = sr.AppendLine($"{Translations.BurningHours}: {Gfp.Instance.Statistics.TotalBurningTime.Value}");

            if (Gfp.Instance.Statistics.TotalStandbyTime.Available)
                sr = sr.AppendLine($"{Translations.TotalStandbyTime}: {Gfp.Instance.Statistics.TotalStandbyTime.Value}");

            if (Gfp.Instance.Statistics.TotalControllerOnTime.Available)
                sr = sr.AppendLine($"{Translations.TotalControllerOnTime}: {Gfp.Instance.Statistics.TotalControllerOnTime.Value}");

            if (Gfp.Instance.Statistics.TotalPower.Available)
                sr = sr.AppendLine($"{Translations.TotalPower}: {Gfp.Instance.Statistics.TotalPower.Value}");

            sr = sr.AppendLine();


            sr = sr.AppendLine(Translations.ActiveMessages.ToUpper());
            // Messages come from Middleware.Interfaces.FenveDex rather than Gfp.Instance. Each
            // code is wrapped in a new GfpError only so ParseDiagnosticCode can resolve it; only
            // the first out value's ErrorGeneric text is used and the other two are discarded.
            foreach (var message in Middleware.Interfaces.FenveDex.ActiveMessages)
            {
                Shared.ParseDiagnosticCode(new GfpError { ErrorCode = message.ErrorCode }, out var diagnosticMessage,
                    out var _, out var _);
                // The code is printed as a zero-padded four-digit number, so error code 37 appears
                // as "0037"; an empty list leaves only the header.
                sr = sr.AppendLine($"{(int)message.ErrorCode:D4}, {diagnosticMessage.ErrorGeneric}");
            }

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.HistoricMessages.ToUpper());
            foreach (var message in Middleware.Interfaces.FenveDex.HistoricMessages)
            {
                // Same lookup and format as the active messages, applied to the historic list.
                Shared.ParseDiagnosticCode(new GfpError { ErrorCode = message.ErrorCode }, out var diagnosticMessage, out var _, out var _);
                sr = sr.AppendLine($"{(int)message.ErrorCode:D4}, {diagnosticMessage.ErrorGeneric}");
            }

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.MenuDiagnosticMessages.ToUpper());
            
            foreach (var message in Middleware.Interfaces.FenveDex.DiagnosticCounters)
            {
                Shared.ParseDiagnosticCode(new GfpError { ErrorCode = message.ErrorCode }, out var diagnosticMessage, out var _, out var _);
                // Counters whose last occurrence is not after the fixed cutoff date in this check
                // are printed without a date, so a counter that never fired does not show a
                // meaningless default date. Counts is padded to three digits: 5 prints as "005".
                if (message.LastOccurred > new DateTime(2000, 1, 1))
                {
                    sr = sr.AppendLine($"{(int)message.ErrorCode:D4}, {message.Counts:D3}, " +
                        $"{message.LastOccurred.ToString("d", Application.Language)}, {diagnosticMessage.ErrorGeneric}");
                }
                else
                {
                    sr = sr.AppendLine($"{(int)message.ErrorCode:D4}, {message.Counts:D3}, {diagnosticMessage.ErrorGeneric}");
                }
            }

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.CommController.ToUpper());

            if (Gfp.Instance.FenveDex.ProductId.Available)
                sr = sr.AppendLine($"{Translations.ProductId}: {Gfp.Instance.FenveDex.ProductId.Value}");

            if (Gfp.Instance.FenveDex.HardwareId.Available)
            {
                // For Bluetooth controllers the hardware and software ids are passed through
                // ParseString before printing, and WiFi values are printed as they are. Any other type is
                // logged as fatal and that line is skipped.
                switch (Gfp.Instance.FpType)
                {
                    case FpType.Bluetooth:
                        // Bluetooth ids go through Shared.ParseString before printing, while WiFi
                        // values are appended directly.
                        sr = sr.AppendLine($"{Translations.HardwareId}: {Shared.ParseString(Gfp.Instance.FenveDex.HardwareId.Value)}");
                        break;
                    case FpType.WiFi:
                        sr = sr.AppendLine($"{Translations.HardwareId}: {Gfp.Instance.FenveDex.HardwareId.Value}");
                        break;
                    default:
                        // Logged at Critical level, unlike the Error level used elsewhere; the
                        // report is still built and only this id line is left out.
                        Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Critical,
                        $"{nameof(Gfp.Instance.FpType)} '{nameof(Gfp.Instance.FpType)}' wordt niet ondersteund.");
                        break;
                }
            }

            if (Gfp.Instance.FenveDex.SoftwareId.Available)
            {
                switch (Gfp.Instance.FpType)
                {
                    case FpType.Bluetooth:
                        sr = sr.AppendLine($"{Translations.SoftwareId}: {Shared.ParseString(Gfp.Instance.FenveDex.SoftwareId.Value)}");
                        break;
                    case FpType.WiFi:
                        sr = sr.AppendLine($"{Translations.SoftwareId}: {Gfp.Instance.FenveDex.SoftwareId.Value}");
                        break;
                    default:
                        Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Critical,
                        $"{nameof(Gfp.Instance.FpType)} '{nameof(Gfp.Instance.FpType)}' wordt niet ondersteund.");
                        break;
                }
            }

            // The interface id, controller serial number and UUID are printed exactly as stored,
            // with no conversion for either controller type.
            if (Gfp.Instance.FenveDex.InterfaceId.Available)
                sr = sr.AppendLine($"{Translations.InterfaceId}: {Gfp.Instance.FenveDex.InterfaceId.Value}");

            if (Gfp.Instance.FenveDex.SerialNr.Available)
                sr = sr.AppendLine($"{Translations.SerialNumber}: {Gfp.Instance.FenveDex.SerialNr.Value}");

            if (Gfp.Instance.FenveDex.Uuid.Available)
                sr = sr.AppendLine($"{Translations.Uuid}: {Gfp.Instance.FenveDex.Uuid.Value}");

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.App.ToUpper());

            sr = sr.AppendLine(Translations.AboutMeName + ": " + AppInfo.Name);
            // Two version lines are written: Application.DisplayVersion, and the platform-specific
            // version string from AppInfo, tagged with the platform name.
            sr = sr.AppendLine(Translations.ApplicationVersion + ": " + Application.DisplayVersion);
            sr = sr.AppendLine($"{Translations.ApplicationVersion} ({DeviceInfo.Platform}): {AppInfo.VersionString}");
            // The "BuildString" label is a fixed literal and is not translated like the other
            // labels.
            sr = sr.AppendLine($"{"BuildString"} ({DeviceInfo.Platform}): {AppInfo.BuildString}");

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.SmartDevice.ToUpper());
            sr = sr.AppendLine(DeviceInfo.Name);
            sr = sr.AppendLine(DeviceInfo.Manufacturer);
            sr = sr.AppendLine(DeviceInfo.Model);

            // Only the five listed idioms add a line; an idiom not matched here adds nothing, so
            // the device section can have one line fewer.
            if (DeviceInfo.Idiom == DeviceIdiom.Desktop)
            {
                sr = sr.AppendLine(Translations.Desktop);
            }
            else if (DeviceInfo.Idiom ==DeviceIdiom.Phone)
            {
                sr = sr.AppendLine(Translations.Phone);
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                sr = sr.AppendLine(Translations.Tablet );
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.TV)
            {
                sr = sr.AppendLine(Translations.Tv);
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Watch)
            {
                sr = sr.AppendLine(Translations.Watch);
            }

            // Platform and OS version share one line, for example the platform name followed by
            // its version string.
            sr = sr.AppendLine($"{DeviceInfo.Platform} {DeviceInfo.VersionString}");

            sr = sr.AppendLine();
            sr = sr.AppendLine(Translations.User.ToUpper());

            // These four lines come from the app's local settings with no labels and no null
            // checks, so an empty setting shows as a blank line.
            sr = sr.AppendLine(GfpStorage.Settings.DealerName);
            sr = sr.AppendLine(GfpStorage.Settings.DealerPhone);
            sr = sr.AppendLine(GfpStorage.Settings.DealerMail);
            sr = sr.AppendLine(GfpStorage.Settings.DealerUrl);

            sr = sr.AppendLine();

            // The finished text is returned to the caller, which either passes it to the e-mail
            // composer or percent-encodes it into the WhatsApp link.
            return sr.ToString();
        }

        /// <summary>
        /// Compiles the message subject ('onderwerp') for email status report.
        /// </summary>
        /// <returns></returns>
        private static string CompileFireplaceStatusReportMessageSubject()
        {
            // Same null guard as the body builder; returning null here makes the e-mail sender
            // return -1.
            if (Gfp.Instance == null)
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error,
                    "De Gfp Instance is null.");
                return null;
            }

            // Set message subject. When SerialNumber is not available, only the subject is returned.
            // In that case it cannot be identified, because there is no distinguishing feature.
            if (Gfp.Instance.FenveDex.OemSerialNr.Available)
            {
                if (Gfp.Instance.FenveDex.OemModel.Available)
                    return Translations.FireplaceStatusReport + ", " + Gfp.Instance.FenveDex.OemModel.Value + ", "
                    + Gfp.Instance.FenveDex.OemSerialNr.Value;

                return Translations.FireplaceStatusReport + ", " + Gfp.Instance.FenveDex.OemSerialNr.Value;
            }

            // The plain translated title is the fallback when no serial number is available.
            return Translations.FireplaceStatusReport;
        }
    }
}
