/*
 * Handles requests for the virtual command channel. It fills enable bits into EH_DIAGNOSTIC frames
 * from the middleware's master or slave settings. Every frame that may be sent goes to
 * virtualCommChannelDrv.Write, together with a timeout callback and an updated callback, both
 * keyed by the scheduler request id. On a timeout, the id is completed with NetworkScheduler, and
 * the middleware flag that marks the data of the command in progress as current is cleared. Reset
 * flags and byte-offset tables describe the live diagnose frames, and small wrappers hand update
 * handlers to Controllers.Shared.ScheduledAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorvaTro.Valbetra.Controllers.Honeywell;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal partial class FenveDex : Controllers.FenveDex
    {
        /// <summary>
        /// Declared async void, so a caller cannot await it or see an exception from Write. The
        /// scheduler request id is passed into both callbacks. Either a write is started, or the
        /// else branch completes the id at once, because no write and therefore no callback will
        /// follow.
        /// </summary>
        async void VirtualCommChannelRequest(long id, (CommandId, IEnumerable<byte>) frame)
        {
            // Both conditions must hold. A lost connection while Running also lands in the else
            // branch, whose log text mentions only State.
            if ((State == State.Running) && Gfp.CheckConnection())
            {
                if (frame.Item1 == CommandId.EH_DIAGNOSTIC)
                {
                    // The payload is copied into an array so single bytes can be OR-ed in place.
                    // Byte 0 is the sub id that selects the master or slave branch.
                    var buffer = frame.Item2.ToArray();

                    switch ((EhFpconfigTransducerSubId)buffer.GetByte(0))
                    {
                        case EhFpconfigTransducerSubId.Master:
                            // Within each sub id, only the first byte found equal to 0x80 gets its
                            // enable bits, checked in the order 2, 3, 4, 5, 6, 7, 8, 10,
                            // COMMAND_GLOWLED_DIAGNOSE_RSP_LENGTH, 12, 13. The 0x80 bit stays set
                            // because values are OR-ed in. Example: buffer[2] is 0x80, transducer
                            // 1 is enabled and transducer 2 is not, so buffer[2] becomes 0x81, and
                            // later bytes are not examined even if they also hold 0x80.
                            if (buffer.GetByte(2) == 0x80) // Transducer 1 en 2
                            {
                                buffer[2] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledMaster.Get(false) ? (byte)0x01 : (byte)0x00;
                                buffer[2] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledMaster.Get(false) ? (byte)0x02 : (byte)0x00;
                            }
                            else if (buffer.GetByte(3) == 0x80) // Parametrische fuelbed
                            {
                                buffer[3] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledMaster.Get(false) ? (byte)0x01 : (byte)0x00;
                            }
                            else if (buffer.GetByte(4) == 0x80) // Solenoid 1 en 2
                            {
                                buffer[4] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid1EnabledMaster.Get(false) ? (byte)0x01 : (byte)0x00;
                                buffer[4] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledMaster.Get(false) ? (byte)0x02 : (byte)0x00;
                            }
                            else if (buffer.GetByte(5) == 0x80) // Fan 1
                            {
                                buffer[5] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledMaster.Get(false) ? (byte)0x01 : (byte)0x00;
                            }
                            else if (buffer.GetByte(6) == 0x80) // Flame LED
                            {
                                buffer[6] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledMaster.Get(false) ? (byte)0x01 : (byte)0x00;
                            }
                            else if (buffer.GetByte(7) == 0x80) // Versterker
                            {
                                // Here bit 0 is set in both cases: enabled gives 0x80 | 0x03 =
                                // 0x83, and disabled gives 0x80 | 0x01 = 0x81.
                                buffer[7] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledMaster.Get(false) ? (byte)0x03 : (byte)0x01;
                            }
                            else if (buffer.GetByte(8) == 0x80) // Relais 1 tm 4
                            {
                                // Byte 8 carries relays 2 to 4 in bits 1 to 3 and leaves bit 0
                                // clear; relay 1 is reported separately in byte 10.
                                buffer[8] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledMaster.Get(false) ? (byte)0x02 : (byte)0x00;
                                buffer[8] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledMaster.Get(false) ? (byte)0x04 : (byte)0x00;
                                buffer[8] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledMaster.Get(false) ? (byte)0x08 : (byte)0x00;
                            }
                            else if (buffer.GetByte(10) == 0x80) // Relais 1
                            {
                                buffer[10] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledMaster.Get(false) ? (byte)0x01 : (byte)0x00;
                            }
                            else if (buffer.GetByte(COMMAND_GLOWLED_DIAGNOSE_RSP_LENGTH) == 0x80) // Externe fan
                            {
                                // The external fan is a number, not a flag. Masking with
                                // 0b01111111 keeps it in bits 0 to 6: a value of 200 (0xC8)
                                // becomes 0x48, and OR-ed with the marker the byte reads 0xC8.
                                buffer[COMMAND_GLOWLED_DIAGNOSE_RSP_LENGTH] |= (byte)(Middleware.Interfaces.FenveDex.DiagnosticEFireExtFanMaster.Get(false) & 0b01111111);
                            }
                            else if (buffer.GetByte(12) == 0x80) // Flame LED visual
                            {
                                // Byte 12 packs the red, green and blue flags of strips 1 and 2
                                // into bits 0 to 5. For example, strip 1 red plus strip 2 blue
                                // gives 0x80 | 0x01 | 0x20 = 0xA1. Byte 13 uses the same layout
                                // for strips 3 and 4.
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RMaster.Get(false) ? (byte)0x01 : (byte)0x00;
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GMaster.Get(false) ? (byte)0x02 : (byte)0x00;
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BMaster.Get(false) ? (byte)0x04 : (byte)0x00;
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RMaster.Get(false) ? (byte)0x08 : (byte)0x00;
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GMaster.Get(false) ? (byte)0x10 : (byte)0x00;
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BMaster.Get(false) ? (byte)0x20 : (byte)0x00;
                            }
                            else if (buffer.GetByte(13) == 0x80) // Flame LED visual
                            {
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RMaster.Get(false) ? (byte)0x01 : (byte)0x00;
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GMaster.Get(false) ? (byte)0x02 : (byte)0x00;
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BMaster.Get(false) ? (byte)0x04 : (byte)0x00;
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RMaster.Get(false) ? (byte)0x08 : (byte)0x00;
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GMaster.Get(false) ? (byte)0x10 : (byte)0x00;
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BMaster.Get(false) ? (byte)0x20 : (byte)0x00;
                            }
                            break;

                        // Uses the same byte positions and bit values as the master branch, but
                        // reads the Slave variants of the middleware settings.
                        case EhFpconfigTransducerSubId.Slave:
                            if (buffer.GetByte(2) == 0x80) // Transducer 1 en 2
                            {
                                buffer[2] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledSlave.Get(false) ? (byte)0x01 : (byte)0x00;
                                buffer[2] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledSlave.Get(false) ? (byte)0x02 : (byte)0x00;
                            }
                            else if (buffer.GetByte(3) == 0x80) // Parametrische fuelbed
                            {
                                buffer[3] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledSlave.Get(false) ? (byte)0x01 : (byte)0x00;
                            }
                            else if (buffer.GetByte(4) == 0x80) // Solenoid 1 en 2
                            {
                                buffer[4] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledSlave.Get(false) ? (byte)0x02 : (byte)0x00;
                            }
                            else if (buffer.GetByte(5) == 0x80) // Fan 1
                            {
                                buffer[5] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledSlave.Get(false) ? (byte)0x01 : (byte)0x00;
                            }
                            else if (buffer.GetByte(6) == 0x80) // Flame LED
                            {
                                buffer[6] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledSlave.Get(false) ? (byte)0x01 : (byte)0x00;
                            }
                            else if (buffer.GetByte(7) == 0x80) // Versterker
                            {
                                buffer[7] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledSlave.Get(false) ? (byte)0x03 : (byte)0x01;
                            }
                            else if (buffer.GetByte(8) == 0x80) // Relais 1 tm 4
                            {
                                buffer[8] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledSlave.Get(false) ? (byte)0x02 : (byte)0x00;
                                buffer[8] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledSlave.Get(false) ? (byte)0x04 : (byte)0x00;
                                buffer[8] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledSlave.Get(false) ? (byte)0x08 : (byte)0x00;
                            }
                            else if (buffer.GetByte(10) == 0x80) // Relais 1
                            {
                                buffer[10] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledSlave.Get(false) ? (byte)0x01 : (byte)0x00;
                            }
                            else if (buffer.GetByte(COMMAND_GLOWLED_DIAGNOSE_RSP_LENGTH) == 0x80) // Externe fan
                            {
                                buffer[COMMAND_GLOWLED_DIAGNOSE_RSP_LENGTH] |= (byte)(Middleware.Interfaces.FenveDex.DiagnosticEFireExtFanSlave.Get(false) & 0b01111111);
                            }
                            else if (buffer.GetByte(12) == 0x80) // Flame LED visual
                            {
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RSlave.Get(false) ? (byte)0x01 : (byte)0x00;
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GSlave.Get(false) ? (byte)0x02 : (byte)0x00;
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BSlave.Get(false) ? (byte)0x04 : (byte)0x00;
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RSlave.Get(false) ? (byte)0x08 : (byte)0x00;
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GSlave.Get(false) ? (byte)0x10 : (byte)0x00;
                                buffer[12] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BSlave.Get(false) ? (byte)0x20 : (byte)0x00;
                            }
                            else if (buffer.GetByte(13) == 0x80) // Flame LED visual
                            {
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RSlave.Get(false) ? (byte)0x01 : (byte)0x00;
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GSlave.Get(false) ? (byte)0x02 : (byte)0x00;
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BSlave.Get(false) ? (byte)0x04 : (byte)0x00;
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RSlave.Get(false) ? (byte)0x08 : (byte)0x00;
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GSlave.Get(false) ? (byte)0x10 : (byte)0x00;
                                buffer[13] |= Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BSlave.Get(false) ? (byte)0x20 : (byte)0x00;
                            }
                            break;

                        // An unknown sub id is only logged as a warning; the frame is still
                        // written below with its bytes unchanged.
                        default:
                            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(EhFpconfigTransducerSubId)} '{buffer.GetByte(0)}' wordt niet ondersteund.");
                            break;
                    }

                    // frame is a value tuple parameter, so assigning Item2 replaces the payload in
                    // this local copy, and that copy is what Write receives.
                    frame.Item2 = buffer;
                }

                // Frames with any other command id skip the block above and are written as given.
                // The first lambda runs VirtualCommChannelTimeout and the second runs
                // CommchannelUpdated, both with the same id.
                await virtualCommChannelDrv.Write(
                    frame,
                    () => VirtualCommChannelTimeout(id),
                    () => CommchannelUpdated(id));
            }
            else
            {
                // No write was started, so neither callback will ever run. The id is marked
                // complete here before the error is logged.
                Services.NetworkScheduler.Complete(id);
                Logging.Log(string.Empty, 1u, 0u, $"{Component.Onbekend}", LogLevel.Error_1, $"De '{nameof(State)}' dient '{nameof(State.Running)}' te zijn, maar is '{State}'.");
            }
        }

        /// <summary>
        /// Timeout callback passed to virtualCommChannelDrv.Write. It finds the timed-out command
        /// through VirtualCommChannel.Instance.CommandInProgress, not through id, and clears the
        /// flag that marks the matching data as current.
        /// </summary>
        void VirtualCommChannelTimeout(long id)
        {
            // Runs first and always, so the request id is finished even when State is no longer
            // Running and only the error below is logged.
            Services.NetworkScheduler.Complete(id);

            if (State == State.Running)
            {
                switch (VirtualCommChannel.Instance.CommandInProgress)
                {
                    // These commands have no flag to clear; listing them keeps them out of the
                    // default warning.
                    case CommandId.SYS_DATARESET:
                    case CommandId.CMD_CTRL_ACCESSCONTROL:
                    case CommandId.CMD_CTRL_DIAG_COUNTER:
                    case CommandId.CMD_CTRL_RESET_DATA:
                    case CommandId.CTRL_COMM_PAIRED:
                        break;

                    // Glow LED and power diagnose share the single IsDiagnoseGlowLedDataActual
                    // flag.
                    case CommandId.CMD_CTRL_GLOWLED_DIAGNOSE:
                    case CommandId.CMD_CTRL_POWER_DIAGNOSE:
                        IsDiagnoseGlowLedDataActual = false;
                        break;

                    case CommandId.CMD_CTRL_EH_DIAGNOSE_LIVE:
                    case CommandId.EH_DIAGNOSE_EXT:
                        Middleware.Interfaces.FenveDex.IsDiagnoseEFireActual = false;
                        break;

                    case CommandId.CMD_CTRL_BELEVING_DIAGMEAS:
                        Middleware.Interfaces.FenveDex.IsDiagnoseBelevingsModuleActual = false;
                        break;

                    // The sub id byte that was written decides whether the master or the slave
                    // flag is cleared. The count check makes sure byte 0 was written before it is
                    // read.
                    case CommandId.EH_DIAGNOSTIC:
                        if (VirtualCommChannel.Instance.Writing.Item2.Count() >= 1)
                        {
                            switch ((EhFpconfigTransducerSubId)VirtualCommChannel.Instance.Writing.Item2.GetByte(0))
                            {
                                case EhFpconfigTransducerSubId.Master: Middleware.Interfaces.FenveDex.IsDiagnosticEFireActualMaster = false; break;
                                case EhFpconfigTransducerSubId.Slave: Middleware.Interfaces.FenveDex.IsDiagnosticEFireActualSlave = false; break;
                                default: Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Error_1, $"{nameof(EhFpconfigTransducerSubId)} '{VirtualCommChannel.Instance.Writing.Item2.GetByte(0)}' wordt niet ondersteund."); break;
                            }
                            // Logged for any sub id, known or not, as two hex digits; for example,
                            // a byte of 10 shows as 0x0A.
                            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"Sub ID = 0x{VirtualCommChannel.Instance.Writing.Item2.GetByte(0):X2}");
                        }
                        else
                        {
                            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Error_1, "Sub ID is niet geschreven!");
                        }
                        break;

                    case CommandId.SYS_DIAGNOSE:
                        Middleware.Interfaces.FenveDex.IsUpdatingDiagnosticCounters = false;
                        break;

                    case CommandId.CMD_CTRL_EXTDEVICE_INFO:
                        Middleware.Interfaces.FenveDex.IsExternalDeviceInfoDataActual = false;
                        // The product id is read as a 16-bit value from bytes 0 and 1 and the sub
                        // id from byte 2, so three bytes are needed before either is logged. The
                        // flag above is cleared either way.
                        if (VirtualCommChannel.Instance.Writing.Item2.Count() >= 3)
                        {
                            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"Product ID = 0x{VirtualCommChannel.Instance.Writing.Item2.GetUint16(0):X4}, Sub ID = 0x{VirtualCommChannel.Instance.Writing.Item2.GetByte(2):X2}");
                        }
                        else
                        {
                            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Error_1, "Product ID en Sub ID zijn niet geschreven!");
                        }
                        break;

                    // Any other command in progress clears no flag and is only logged as a
                    // warning.
                    default:
                        Logging.Log(string.Empty, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"De '{nameof(virtualCommChannelDrv.CommandInProgress)}' dient door '{nameof(Honeywell)}' '{nameof(FenveDex)}' aangevraagd te zijn, maar is '{virtualCommChannelDrv.CommandInProgress}'.");
                        break;
                }
            }
            else
            {
                // Outside Running, no flag is reset; the id was already completed above.
                Logging.Log(string.Empty, 1u, 0u, $"{Component.Onbekend}", LogLevel.Error_1, $"De '{nameof(State)}' dient '{nameof(State.Running)}' te zijn, maar is '{State}'.");
            }
        }

        /// <summary>
        /// Values can be combined as bits; for example, FactoryReset | StatisticsReset gives 0x05.
        /// </summary>
        [Flags]
        private enum SysDataresetFlags
        {
            FactoryReset = 0x01,
            DiagnosticReset = 0x02,
            StatisticsReset = 0x04,
            ConnDevicesReset = 0x08
        }

        /// <summary>
        /// Offsets into the 32-byte live diagnose request: the sub id sits at byte 0 and the
        /// start-test byte at byte 20.
        /// </summary>
        private struct EhDiagnoseLive
        {
            public const int Length = 32;
            public const int IndexSubId = 0;
            public const int IndexStartTest = 20;
        }

        /// <summary>
        /// Offsets into the live diagnose response. Most readings span two bytes, which is why the
        /// indexes mostly step by 2: Vcc uses bytes 1 and 2, and PowerVprot uses bytes 3 and 4.
        /// IndexIntTemp (11) and IndexWaterlevel (12) are single bytes, and IndexExtFanOut at 19 is
        /// followed directly by IndexTestBusy at 20.
        /// </summary>
        private struct EhDiagnoseLiveRsp
        {
            public const int Length = 32;
            public const int IndexSubId = 0;
            public const int IndexVcc = 1;
            public const int IndexPowerVprot = 3;
            public const int IndexCurrentVprot1 = 5;
            public const int IndexCurrentVprot2 = 7;
            public const int IndexV5 = 9;
            public const int IndexIntTemp = 11;
            public const int IndexWaterlevel = 12;
            public const int IndexRpmPuls1 = 13;
            public const int IndexVlin = 15;
            public const int IndexPowerVled = 17;
            public const int IndexExtFanOut = 19;
            public const int IndexTestBusy = 20;
            public const int IndexTransducer1Current = 22;
            public const int IndexTransducer2Current = 24;
            public const int IndexFan1Current = 26;
            public const int IndexSolenoid1Current = 28;
            public const int IndexSolenoid2Current = 30;
            public const int IndexFireLedDriverType = 32;
            public const int IndexFireLedOffset = 33;
            public const int IndexFireLedR = 34;
            public const int IndexFireLedG = 35;
            public const int IndexFireLedB = 36;
            public const int IndexFireLedY = 37;
            public const int IndexFireLedRgby = 38;
        }

        /// <summary>
        /// Each Schedule method passes its matching handler as a delegate to
        /// Controllers.Shared.ScheduledAction instead of calling it directly, so ScheduledAction
        /// decides when the handler runs.
        /// </summary>
        void ScheduleDeviceInformationUpdated()
        {
            Controllers.Shared.ScheduledAction(DeviceInformationUpdated);
        }

        void ScheduleConfigurationUpdateCounterUpdated()
        {
            Controllers.Shared.ScheduledAction(ConfigurationUpdateCounterUpdated);
        }

        void ScheduleRtcUpdated()
        {
            Controllers.Shared.ScheduledAction(RtcUpdated);
        }

        void ScheduleGfpConfigUpdated()
        {
            Controllers.Shared.ScheduledAction(GfpConfigUpdated);
        }

        void ScheduleErrorListUpdated()
        {
            Controllers.Shared.ScheduledAction(ErrorListUpdated);
        }

        void ScheduleOemNameUpdated()
        {
            Controllers.Shared.ScheduledAction(OemNameUpdated);
        }

        void ScheduleDeviceInfo1Updated()
        {
            Controllers.Shared.ScheduledAction(DeviceInfo1Updated);
        }

        void ScheduleDeviceInfo2Updated()
        {
            Controllers.Shared.ScheduledAction(DeviceInfo2Updated);
        }

        void ScheduleInstallationDateUpdated()
        {
            Controllers.Shared.ScheduledAction(InstallationDateUpdated);
        }
    }
}
