/*
 * Turns the payloads of several diagnostic response frames into scaled values and publishes them,
 * either to the controller's own received-value properties or to the shared
 * Middleware.Interfaces.FenveDex object. Each handler reads the most recent frame, checks its
 * length where it does so, and decodes fixed byte offsets. Integer fields become doubles through a
 * scale or divisor, and single bytes are kept raw or cast to enums. Wherever a handler sets an
 * "actual" flag, it sets it to true on a good decode and clears it on a length or sub-id mismatch,
 * so readers know whether the published values came from the latest frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorvaTro.Gfp.Design;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal partial class FenveDex
    {
        /// <summary>
        /// Decodes the power diagnostic frame as consecutive 16-bit fields starting at offset 2,
        /// then derives an expected pressure from the decoded valve width and the fireplace
        /// settings. The frame length is not checked here, so every offset up to 29 must be present
        /// in the payload.
        /// </summary>
        void DiagnosticPowerUpdated()
        {
            (CommandId commandId, IEnumerable<byte> data) = virtualCommChannelDrv.Frame;
            // Temperature uses a 0.01 scale, so a raw value of 2150 becomes 21.5, while most other
            // fields below use 0.001.
            ControllerTemperature.SetReceivedValue((double)data.GetUint16(2) * 0.01, true);
            DiagnosticV24.SetReceivedValue((double)data.GetUint16(4) * 0.001, true);
            DiagnosticV6.SetReceivedValue((double)data.GetUint16(6) * 0.001, true);
            DiagnosticV5.SetReceivedValue((double)data.GetUint16(8) * 0.001, true);
            DiagnosticVcore.SetReceivedValue((double)data.GetUint16(10) * 0.001, true);
            // The Icomm and gas valve width fields are passed through unscaled.
            DiagnosticIcomm.SetReceivedValue((double)data.GetUint16(12), true);
            DiagnosticVlin.SetReceivedValue((double)data.GetUint16(14) * 0.001, true);
            DiagnosticVpower.SetReceivedValue((double)data.GetUint16(16) * 0.001, true);
            DiagnosticVstep.SetReceivedValue((double)data.GetUint16(18) * 0.001, true);
            DiagnosticIonisation.SetReceivedValue((double)data.GetUint16(20) * 0.001, true);
            DiagnosticIonisationAvg.SetReceivedValue((double)data.GetUint16(22) * 0.001, true);
            // A raw value of 0xFFFF is treated as "no minimum yet" and published as 0.0 instead of
            // 65.535.
            uint ionisationMin = data.GetUint16(24);
            DiagnosticIonisationMin.SetReceivedValue(ionisationMin == ushort.MaxValue ? 0.0 : (ionisationMin * 0.001), true);
            DiagnosticIonisationMax.SetReceivedValue((double)data.GetUint16(26) * 0.001, true);
            DiagnosticIGasValveWidth.SetReceivedValue((double)data.GetUint16(28), true);

            //setting parameter expected pressure
            double expectedPressure = 0;
            // Expected pressure is computed only while the flame is On or Starting; in every other
            // state it is published as 0.
            if (Controllers.Gfp.Instance.Fireplace.FlameState.Value == FlameState.On ||
                Controllers.Gfp.Instance.Fireplace.FlameState.Value == FlameState.Starting)
            {
                // The value is (width - offset)^2 * factor / 1000. For example, width 500, offset
                // 100 and factor 2 give 400^2 * 2 / 1000 = 320. Null settings count as 0 through
                // GetValueOrDefault.
                expectedPressure = (Math.Pow((DiagnosticIGasValveWidth.Value.GetValueOrDefault() - Controllers.Gfp.Instance.Fireplace.Offset.Value.GetValueOrDefault()), 2) * Controllers.Gfp.Instance.Fireplace.Factor.Value.GetValueOrDefault() / 1000);
                // The configured minimum pressure plus its offset acts as a floor. With a minimum
                // of 350, the 320 from the example is raised to 350.
                var pMin = Controllers.Gfp.Instance.Fireplace.MinPressure.Value.GetValueOrDefault() + Controllers.Gfp.Instance.Fireplace.MinPressureOffset.Value.GetValueOrDefault();
                if (pMin > expectedPressure)
                    expectedPressure = pMin;
            };
            DiagnosticExpectedPressure.SetReceivedValue(expectedPressure, true);
        }
        /// <summary>
        /// Decodes an extended device live-data frame whose first byte selects whether the values
        /// belong to the master or the slave unit. Frames shorter than
        /// COMMAND_EXTDEVICE_INFO_LENGTH are rejected, and longer ones are accepted.
        /// </summary>
        void EhDiagnoseLiveDataUpdated()
        {
            (CommandId commandId, IEnumerable<byte> data) = virtualCommChannelDrv.Frame;
            if (data.Count() >= COMMAND_EXTDEVICE_INFO_LENGTH)
            {
                // The raw byte is cast without a range check, so any value other than Master or
                // Slave falls through to the default branch.
                EhFpconfigTransducerSubId subId = (EhFpconfigTransducerSubId)data.GetByte(0);

                switch (subId)
                {
                    case EhFpconfigTransducerSubId.Master:
                        // Voltage-like fields are divided by 1000 and the two Vprot currents by
                        // 10. For example, a raw 5012 becomes 5.012 and a raw 123 becomes 12.3.
                        Middleware.Interfaces.FenveDex.DiagnoseEFireVccMaster = ((double)(data.GetUint16(1)) / 1000.0);
                        Middleware.Interfaces.FenveDex.DiagnoseEFirePowerVprotMaster = ((double)(data.GetUint16(3)) / 1000.0);
                        Middleware.Interfaces.FenveDex.DiagnoseEFireCurrentVprot1Master = ((double)(data.GetUint16(5)) / 10.0);
                        Middleware.Interfaces.FenveDex.DiagnoseEFireCurrentVprot2Master = ((double)(data.GetUint16(7)) / 10.0);
                        Middleware.Interfaces.FenveDex.DiagnoseEFirePowerV5Master = ((double)(data.GetUint16(9)) / 1000.0);
                        Middleware.Interfaces.FenveDex.DiagnoseEFireIntTempMaster = data.GetByte(11);
                        Middleware.Interfaces.FenveDex.DiagnoseEFireWaterLevelMaster = (Interfaces.EFireWaterLevel)data.GetByte(12);
                        Middleware.Interfaces.FenveDex.DiagnoseEFireRpmPuls1Master = data.GetUint16(13);
                        // Fields are gated on the controller software id. Offset 17 is read from
                        // V0020 on, offsets 22 to 38 from V0024 on, and offset 15 from V0025 on.
                        // Offsets 19 to 21 are not read at all.
                        if (SoftwareId.Value >= ItcControllerSoftwareVersion.V0020)
                            Middleware.Interfaces.FenveDex.DiagnoseEFirePowerVledMaster = ((double)(data.GetUint16(17)) / 1000.0);
                        if (SoftwareId.Value >= ItcControllerSoftwareVersion.V0024)
                        {
                            Middleware.Interfaces.FenveDex.DiagnoseEFireTransducer1CurrentMaster = data.GetUint16(22);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireTransducer2CurrentMaster = data.GetUint16(24);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFan1CurrentMaster = data.GetUint16(26);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireSolenoid1CurrentMaster = data.GetUint16(28);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireSolenoid2CurrentMaster = data.GetUint16(30);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedDriverTypeMaster = (Interfaces.EFireFireLedDriverType)data.GetByte(32);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedOffsetMaster = data.GetByte(33);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedRMaster = data.GetByte(34);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedGMaster = data.GetByte(35);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedBMaster = data.GetByte(36);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedYMaster = data.GetByte(37);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedRgbyMaster = data.GetByte(38);
                        }
                        // Vlin at offset 15 is read only for the master, and its version check
                        // comes after the V0024 block even though its offset lies earlier in the
                        // payload.
                        if (SoftwareId.Value >= ItcControllerSoftwareVersion.V0025)
                            Middleware.Interfaces.FenveDex.DiagnoseEFireVlinMaster = ((double)(data.GetUint16(15))) / 1000.0;

                        Middleware.Interfaces.FenveDex.IsDiagnoseEFireActual = true;
                        break;
                    case EhFpconfigTransducerSubId.Slave:
                        // The slave branch mirrors the master layout except that it stores no RPM
                        // pulse or Vlin value.
                        Middleware.Interfaces.FenveDex.DiagnoseEFireVccSlave = (double)(data.GetUint16(1)) / 1000.0;
                        Middleware.Interfaces.FenveDex.DiagnoseEFirePowerVprotSlave = (double)(data.GetUint16(3)) / 1000.0;
                        Middleware.Interfaces.FenveDex.DiagnoseEFireCurrentVprot1Slave = (double)(data.GetUint16(5)) / 10.0;
                        Middleware.Interfaces.FenveDex.DiagnoseEFireCurrentVprot2Slave = (double)(data.GetUint16(7)) / 10.0;
                        // The slave V5 value is kept local; it is only written to the log below
                        // and is not published.
                        double diagnoseEFirePowerV5Slave = (double)(data.GetUint16(9)) / 1000.0;

                        Middleware.Interfaces.FenveDex.DiagnoseEFireIntTempSlave = data.GetByte(11);
                        Middleware.Interfaces.FenveDex.DiagnoseEFireWaterLevelSlave = (Interfaces.EFireWaterLevel)data.GetByte(12);

                        if (SoftwareId.Value >= ItcControllerSoftwareVersion.V0020)
                            Middleware.Interfaces.FenveDex.DiagnoseEFirePowerVledSlave = (double)(data.GetUint16(17)) / 1000.0;
                        if (SoftwareId.Value >= ItcControllerSoftwareVersion.V0024)
                        {
                            Middleware.Interfaces.FenveDex.DiagnoseEFireTransducer1CurrentSlave = data.GetUint16(22);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireTransducer2CurrentSlave = data.GetUint16(24);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFan1CurrentSlave = data.GetUint16(26);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireSolenoid1CurrentSlave = data.GetUint16(28);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireSolenoid2CurrentSlave = data.GetUint16(30);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedDriverTypeSlave = (Interfaces.EFireFireLedDriverType)data.GetByte(32);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedOffsetSlave = data.GetByte(33);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedRSlave = data.GetByte(34);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedGSlave = data.GetByte(35);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedBSlave = data.GetByte(36);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedYSlave = data.GetByte(37);
                            Middleware.Interfaces.FenveDex.DiagnoseEFireFireLedRgbySlave = data.GetByte(38);
                        }

                        Middleware.Interfaces.FenveDex.IsDiagnoseEFireActual = true;
                        Log(Component.Onbekend, $"{nameof(diagnoseEFirePowerV5Slave)}" + " '" + diagnoseEFirePowerV5Slave + "'");

                        break;
                    default:
                        // An unknown sub-id marks the e-fire diagnostics as not current, so stale
                        // values already published are flagged rather than overwritten.
                        Middleware.Interfaces.FenveDex.IsDiagnoseEFireActual = false;
                        Log(Component.Onbekend, LogLevel.Warn, $"{nameof(EhFpconfigTransducerSubId)}" + " '" + subId + "' " + "wordt niet ondersteund.");
                        break;
                }
                // This line runs after every branch, including the unsupported one, so each
                // accepted frame logs its sub-id.
                Log(Component.Onbekend, $"{nameof(subId)}" + " " + "" + subId);

            }
            else
            {
                Middleware.Interfaces.FenveDex.IsDiagnoseEFireActual = false;
                Log(Component.Onbekend, LogLevel.Warn, "Fout in response lengte" + " " + "'" + data.Count() + "'" + "." + " " + "Verwachtte" + " " + "'" + COMMAND_EXTDEVICE_INFO_LENGTH + "'" + ".");
                return;
            }

        }

        /// <summary>
        /// Handles the extended e-fire diagnostic frame, which must be exactly 16 bytes. It reads
        /// the payload through VirtualCommChannel.Instance rather than the virtualCommChannelDrv
        /// field the other handlers use.
        /// </summary>
        void EhDiagnoseExtDataUpdated()
        {
            // ToArray copies the payload once, so the length check and the byte reads below work
            // on the same array.
            byte[] ehDiagnoseExtData = VirtualCommChannel.Instance.Frame.data.ToArray();
            if (ehDiagnoseExtData.Length == 16)
            {
                // The fan output byte at offset 7 and the pulse count at offset 9 are both logged,
                // but only the fan value is published.
                byte extFanOut = ehDiagnoseExtData.GetByte(7);
                ushort rpmPuls1 = (ushort)ehDiagnoseExtData.GetUint16(9);
                Log(Component.Onbekend, LogLevel.Info, $"{nameof(extFanOut)}" + " = " + extFanOut + ", " + $"{nameof(rpmPuls1)}" + " = " + rpmPuls1);
                // The top bit is masked off before the value is divided by 10. For example, 0x85 &
                // 0x7F = 5, which gives 0.5.
                Middleware.Interfaces.FenveDex.DiagnoseEFireExtFan = ((double)(extFanOut & 0x7F) / 10.0);
                return;
            }

            // Only a wrong length touches the actual flag, and it clears it; a valid frame leaves
            // the flag as it was.
            Middleware.Interfaces.FenveDex.IsDiagnoseEFireActual = false;
            Log(Component.Onbekend, LogLevel.Warn, $"Fout in response lengte" + " " + $"{nameof(ehDiagnoseExtData)} = " + $"{ehDiagnoseExtData.Length}" + "." + " " + "Verwachtte = " + $"{16}" + ".");
            return;
        }

        /// <summary>
        /// Decodes the glow-LED diagnostic response into this controller's own glow-LED properties.
        /// It requires the payload length to equal COMMAND_GLOWLED_DIAGNOSE_RSP_LENGTH exactly.
        /// </summary>
        void GlowledDiagnoseDataUpdated()
        {
            (CommandId commandId, IEnumerable<byte> data) = virtualCommChannelDrv.Frame;
            if (data.Count() == COMMAND_GLOWLED_DIAGNOSE_RSP_LENGTH)
            {
                // The sub-id is logged but does not select the layout; every accepted frame is
                // decoded the same way.
                byte subId = data.GetByte(0);
                Log(Component.Onbekend, LogLevel.Info, $"{nameof(subId)}" + " " + "" + subId);

                DiagnoseGlowLedTemperature = data.GetByte(1);
                GlowLedDiagnoseRspFlags flags = (GlowLedDiagnoseRspFlags)data.GetByte(2);
                // LDO availability is one bit of the flags byte at offset 2, tested with HasFlag.
                IsDiagnoseGlowLedLdoAvailable = flags.HasFlag(GlowLedDiagnoseRspFlags.LdoAvailable);
                uint linVolt = data.GetUint16(3);
                // Raw values are divided by 1000, so 12000 becomes 12.0. The LDO current at offset
                // 9 is stored unscaled as an int.
                DiagnoseGlowLedLinVoltage = linVolt / 1000.0;
                uint muControllerVolt = data.GetUint16(5);
                DiagnoseGlowLedMicroControllerVoltage = muControllerVolt / 1000.0;
                uint ledVolt = data.GetUint16(7);
                DiagnoseGlowLedLedVoltage = ledVolt / 1000.0;
                DiagnoseGlowLedLdoCurrent = (int)data.GetUint16(9);
                IsDiagnoseGlowLedDataActual = true;
            }
            else
            {
                // A wrong length marks the glow-LED data as not current and keeps the previous
                // values.
                IsDiagnoseGlowLedDataActual = false;
                Log(Component.Onbekend, LogLevel.Warn, "Fout in response lengte" + " " + "frame" + " " + "Data" + " " + data.Count());
                return;
            }
        }

        /// <summary>
        /// Decodes the experience-module measurement frame, which must be exactly 24 bytes, into
        /// Middleware.Interfaces.FenveDex.
        /// </summary>
        void BelevingDiagmeasDataUpdated()
        {
            (CommandId commandId, IEnumerable<byte> data) = virtualCommChannelDrv.Frame;
            if (data.Count() == 24)
            {
                // The four 16-bit values at offsets 0 to 7 are divided by 1000. Offsets 8 to 9 and
                // 17 to 23 are not read.
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleV5 = ((double)(data.GetUint16(0)) / 1000.0);
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleVprot = ((double)(data.GetUint16(2)) / 1000.0);
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleVlin = ((double)(data.GetUint16(4)) / 1000.0);
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleV33 = ((double)(data.GetUint16(6)) / 1000.0);
                // Temperatures are cast to sbyte so that they can be negative. For example, a raw
                // 0xF6 becomes -10 and 0x19 becomes 25.
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleInternalTemp = (sbyte)data.GetByte(10);
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleDriverTemp = (sbyte)data.GetByte(11);
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleTempSpotD = (sbyte)data.GetByte(12);
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleTempSpotB = (sbyte)data.GetByte(13);
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleTempSpotG = (sbyte)data.GetByte(14);
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleTempSpotK = (sbyte)data.GetByte(15);
                Middleware.Interfaces.FenveDex.DiagnoseBelevingsModuleTempSpotB3 = (sbyte)data.GetByte(16);
                Middleware.Interfaces.FenveDex.IsDiagnoseBelevingsModuleActual = true;
            }
            else
            {
                // A length other than 24 clears the module's actual flag and logs the received
                // length, leaving the earlier values in place.
                Middleware.Interfaces.FenveDex.IsDiagnoseBelevingsModuleActual = false;
                Log(Component.Onbekend, LogLevel.Warn, "Fout in response lengte" + " " + "frame" + " " + "Data" + " " + data.Count());
                return;
            }
        }
    }
}
