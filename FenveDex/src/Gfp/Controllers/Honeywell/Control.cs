/*
 * Reads and writes the mood (effect) record of the Control characteristic, which has two layouts.
 * The 40-byte layout is used when the fireplace is Electric, or NotDetected with software at or
 * above V0182; it packs a 32-bit mood id into bytes 5–8 and holds a name at bytes 20–39. Otherwise
 * the 12-byte gas layout is used. The Get methods decode the last ReadBuffer. Write<T> copies
 * bytes 1–4 (and 5–7 for gas) from that buffer, so those bytes carry the device's values only
 * after a read.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using NorvaTro.Valbetra.Controllers.Honeywell;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal class Control : CharacteristicDriver
    {
        private const int MAX_DATA_ELECTRIC_LENGTH = 40;
        private const int MAX_DATA_GAS_LENGTH = 12;
        /// <summary>
        /// Serves as both the longest name allowed and the offset where the name starts in the
        /// 40-byte layout.
        /// </summary>
        private const int MAX_MOOD_NAME_LENGTH = 20;
        /// <summary>
        /// Always written to byte 10; GetMoodIntensityStep reads the same byte back.
        /// </summary>
        private const int DefaultMoodIntensitySteps = 4;

        internal Control(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio)
        {
        }

        internal override async Task<bool> Write<T>(T model)
        {
            // Only an Effect model is handled; any other type ends in NotSupportedException.
            if (model is NorvaTro.Gfp.Controllers.Effect effect)
            {
                byte[] effectData;
                // Each method repeats this test to choose the 40-byte layout over the 12-byte one.
                if (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric ||
                  (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.NotDetected && Controllers.Gfp.Instance.FenveDex.SoftwareId.Value >= ItcControllerSoftwareVersion.V0182))
                {
                    effectData = new byte[MAX_DATA_ELECTRIC_LENGTH];
                }
                else
                {
                    effectData = new byte[MAX_DATA_GAS_LENGTH];
                }

                // Write flags are needed for preset custom moods
                effectData[0] = byte.MaxValue;
                // Fan speed.
                effectData[1] = ReadBuffer.GetByte(1);
                // Bytes 1–4 are sent back as last read, so a write leaves them unchanged on the
                // device.
                effectData[2] = ReadBuffer.GetByte(2);
                effectData[3] = ReadBuffer.GetByte(3);
                effectData[4] = ReadBuffer.GetByte(4);

                if (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric ||
                   (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.NotDetected && Controllers.Gfp.Instance.FenveDex.SoftwareId.Value >= ItcControllerSoftwareVersion.V0182))
                {
                    // The packing sends id bits 31 and 30 to bits 7 and 6 of byte 5, bits 28–23 to
                    // its low six bits, bits 22–15 to byte 6, bits 14–7 to byte 7, and bits 6–0 to
                    // the top of byte 8. Example: id 0x40000005 gives bytes 0x40, 0x00, 0x00, then
                    // 0x0A plus the enable bit.
                    var tempId = (int)effect.MoodId.Get(true);

                    effectData[5] = (byte)((tempId & 0x80000000) > 0 ? 0x80 : 0);
                    effectData[5] |= (byte)((tempId & 0x40000000) > 0 ? 0x40 : 0);
                    effectData[5] |= (byte)((tempId >> 23) & 0x3F);
                    effectData[6] = (byte)((tempId >> 15) & 0xFF);
                    effectData[7] = (byte)((tempId >> 07) & 0xFF);
                    effectData[8] = (byte)((tempId << 01) & 0xFE);
                    // Bit 0 of byte 8 carries the enable flag, next to the low id bits.
                    effectData[8] |= (byte)((effect.Enable.Get(true) ?? false) ? (byte)0x01 : (byte)0x00);
                }
                else
                {
                    // First 3 bytes are unused
                    effectData[5] = ReadBuffer.GetByte(5);
                    effectData[6] = ReadBuffer.GetByte(6);
                    effectData[7] = ReadBuffer.GetByte(7);
                    // In the gas layout byte 8 is just 1 or 0 for enabled.
                    effectData[8] = (byte)((effect.Enable.Get(true) ?? false) ? 1 : 0);
                }

                // A null intensity is sent as 0; a value above 255 keeps only its low byte.
                effectData[9] = (byte)(effect.MoodIntensity.Get(true) ?? 0);
                effectData[10] = DefaultMoodIntensitySteps;
                effectData[11] = (byte)((effect.AutoStart.Get(true) ?? false) ? 1 : 0);
                if (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric ||
                  (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.NotDetected && Controllers.Gfp.Instance.FenveDex.SoftwareId.Value >= ItcControllerSoftwareVersion.V0182))
                {
                    // The name is copied to bytes 20–39 only if it fits in 20 bytes; a longer name
                    // is logged and those bytes stay zero.
                    var myMoodName = Shared.StringToBytes(Middleware.Interfaces.Effect.MyMoodName.Get(true));
                    if (myMoodName.Length <= MAX_MOOD_NAME_LENGTH)
                    {
                        System.Array.Copy(myMoodName, 0, effectData, MAX_MOOD_NAME_LENGTH, myMoodName.Length);
                    }
                    else
                    {
                        Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, $"{nameof(myMoodName)} {nameof(myMoodName.Length)} '{myMoodName.Length}' dient kleiner of gelijk aan '{MAX_MOOD_NAME_LENGTH}' te zijn.");
                    }
                }

                WriteBuffer = effectData;

                Logging.Log(this, Design.Component.Onbekend, LogLevel.Info, $"Uid/Id = {effect.IsMoodUid}, Mood Name = {Middleware.Interfaces.Effect.MyMoodName.Value}, Mood Id = {effect.MoodId}, Auto Start = {effect.AutoStart.Value}, Mood Intensity = {effect.MoodIntensity.Value}, Mood IO = {effect.Enable.Value}");

                // The pending update requests are completed whatever the write returns, and the
                // write result is passed back to the caller.
                var result = await Write();
                effect.AutoStart.UpdateRequestComplete();
                effect.Enable.UpdateRequestComplete();
                effect.MoodId.UpdateRequestComplete();
                effect.MoodIntensity.UpdateRequestComplete();
                Middleware.Interfaces.Effect.MyMoodName.UpdateRequestComplete();

                return result;
            }
            throw new NotSupportedException(this.GetType().Name);
        }

        internal EffectWriteFlags GetWriteFlags()
        {
            if (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric ||
                  (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.NotDetected && Controllers.Gfp.Instance.FenveDex.SoftwareId.Value >= ItcControllerSoftwareVersion.V0182))
            {
                // Only the 40-byte layout has a flags byte (byte 0); the gas layout always reports
                // None.
                return (EffectWriteFlags)ReadBuffer.GetByte(0);
            }
            else
            {
                return EffectWriteFlags.None;
            }
        }

        internal DetectedEffects GetDetectedEffects()
        {
            if (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric ||
                  (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.NotDetected && Controllers.Gfp.Instance.FenveDex.SoftwareId.Value >= ItcControllerSoftwareVersion.V0182))
            {
                // The electric layout keeps the detected effects as 16 bits from offset 2; the gas
                // layout reads 32 bits from offset 0.
                return (DetectedEffects)ReadBuffer.GetUint16(2);
            }
            else
            {
                return (DetectedEffects)ReadBuffer.GetUint32(0);
            }
        }

        internal Int32 GetMoodId()
        {
            Int32 retVal;
            if (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric ||
                  (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.NotDetected && Controllers.Gfp.Instance.FenveDex.SoftwareId.Value >= ItcControllerSoftwareVersion.V0182))
            {
                // Undoes the packing in Write<T>. Example: bytes 0x40, 0x00, 0x00, 0x0B make
                // 0x4000000B; shifting right gives 0x20000005 and drops the enable bit; the mask
                // leaves 0x5; the local-id flag then gives 0x40000005. The mask also clears sign
                // bits that the shift copies in when byte 5 has bit 7 set.
                retVal = (ReadBuffer.GetByte(5) << 24) | (ReadBuffer.GetByte(6) << 16) | ReadBuffer.GetByte(7) << 8 | ReadBuffer.GetByte(8);
                retVal = retVal >> 1;
                retVal &= 0x1FFFFFFF;
                bool uid = (ReadBuffer.GetByte(5) & 0x80) > 0;
                bool isLocalId = (ReadBuffer.GetByte(5) & 0x40) > 0;
                retVal |= uid ? unchecked((int)0x80000000) : 0;
                retVal |= isLocalId ? 0x40000000 : 0;
            }
            else
            {
                // In the gas layout the whole of byte 8 is returned unshifted.
                retVal = ReadBuffer.GetByte(8);
            }
            return retVal;
        }

        internal bool GetMoodEnabled()
        {
            // Bit 0 of byte 8 in both layouts.
            return ReadBuffer.GetByte(8).IsBitSet(0);
        }

        internal int GetMoodIntensity()
        {
            // Only the low seven bits count, so the top bit of byte 9 is ignored.
            return ReadBuffer.GetByte(9) & 0x7f;
        }

        internal int GetMoodIntensityStep()
        {
            return ReadBuffer.GetByte(10) & 0x7f;
        }

        internal bool GetAutoStartEnabled()
        {
            // Bit 0 of byte 11, which Write<T> sets to 1 or 0 for auto start.
            return ReadBuffer.GetUint8(11).IsBitSet(0);
        }
        internal string GetMoodName()
        {
            if (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric ||
                  (Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.NotDetected && Controllers.Gfp.Instance.FenveDex.SoftwareId.Value >= ItcControllerSoftwareVersion.V0182))
            {
                // A read shorter than 40 bytes has no name field, so an empty string is returned
                // after logging.
                if (ReadBuffer.Length >= MAX_DATA_ELECTRIC_LENGTH)
                {
                    return ReadBuffer.Skip(MAX_MOOD_NAME_LENGTH).Take(MAX_MOOD_NAME_LENGTH).BytesToString();
                }
                else
                {
                    Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, $"{nameof(ReadBuffer)} {nameof(ReadBuffer.Length)} '{ReadBuffer.Length}' dient groter of gelijk aan '{MAX_DATA_ELECTRIC_LENGTH}' te zijn.");
                    return string.Empty;
                }
            }
            else
            {
                // not implemented for GasIt
                return string.Empty;
            }
        }
    }
}
