/*
 * Packs the fireplace's presence, interaction, open-window and heating switch-off settings into a
 * six-byte buffer, writes it through the base driver and then clears the pending-update flag of
 * every property involved. The getters decode the same layout from ReadBuffer. Byte 0 holds the
 * presence timeout and byte 1 the interaction timeout. Byte 2 holds the open-window flags plus the
 * switch-off time, bytes 3..4 the temperature drop in hundredths, and byte 5 the drop time.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
  internal class EnergySavingSettings : CharacteristicDriver
  {
    /// <summary>
    /// Bit 0 of byte 2 is set when open-window detection is on; bit 1 marks that either open-window
    /// trigger value has a pending change.
    /// </summary>
    private const byte OwEnabled = (byte)(1 << 0);
    private const byte OwSettingMask = (byte)(1 << 1);

    internal EnergySavingSettings(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
      : base(serviceId, characteristicId, dataUpdated, prio)
    { }

    internal override async Task<bool> Write<T>(T model)
    {
      if (model is Fireplace fp)
      {
        // A null detection value counts as off, so bit 0 stays clear.
        int owFlags = fp.OpenWindowDetection.Get() == true ? OwEnabled : 0;
        owFlags |= (fp.OpenWindowTriggerTempDrop.UpdateRequested || fp.OpenWindowTriggerDropTime.UpdateRequested) ? OwSettingMask : 0;
        bool presenceEnabled = fp.PresenceDetection.Get() ?? default;
        int presenceTimeout = fp.PresenceTimeout.Get() ?? default;
        bool interactionEnabled = fp.InteractionTimeout.Enabled;
        int interactionTimeout = fp.InteractionTimeout.Get() ?? default;

        // A disabled feature is sent as timeout 0, which is why GetPresenceDetection reads the
        // same byte as GetPresenceTimeout and treats any non-zero value as enabled.
        WriteBuffer = new byte[]
        {
          (byte)(presenceEnabled ? presenceTimeout : 0),
          (byte)(interactionEnabled ? interactionTimeout : 0),
          (byte)owFlags,
          (byte)0,
          (byte)0,
          (byte)0
        };

        if (Gfp.Instance.FireplaceType == Services.FireplaceType.Electric && Gfp.Instance.FenveDex.SoftwareId.Value >= ItcControllerSoftwareVersion.V0027)
        {
          // Set heating auto switch off
          bool isAutoSwitchOff = fp.HeatingAutoSwitchOff.Get();
          uint switchOffTime = fp.HeatingSwitchOffTime.Get();
          byte switchOffSetting = (byte)(isAutoSwitchOff ? switchOffTime : 0);
          // The switch-off time fills bits 2..7 above the two open-window flags; only times 0..63
          // survive the shift into a byte, e.g. 10 becomes 0b00101000.
          WriteBuffer[2] |= (byte)(switchOffSetting << 2);
        }

        // Scaled by 100 and stored high byte first, e.g. a drop of 1.5 gives 150, written as 0x00,
        // 0x96.
        Int16 openWindowTriggerTempDrop = (Int16)((fp.OpenWindowTriggerTempDrop.Get() ?? default) * 100);
        WriteBuffer[3] = (byte)((openWindowTriggerTempDrop >> 8) & 0xFF);
        WriteBuffer[4] = (byte)(openWindowTriggerTempDrop & 0xFF);
        int openWindowTriggerDropTime = fp.OpenWindowTriggerDropTime.Get() ?? default;
        WriteBuffer[5] = (byte)openWindowTriggerDropTime;

        // The pending-update flags below are cleared whatever the write returns.
        bool wc = await base.Write(false);

        fp.PresenceTimeout.UpdateRequestComplete();
        fp.PresenceDetection.UpdateRequestComplete();
        fp.InteractionTimeout.UpdateRequestComplete();
        fp.HeatingAutoSwitchOff.UpdateRequestComplete();
        fp.HeatingSwitchOffTime.UpdateRequestComplete();
        fp.OpenWindowTriggerTempDrop.UpdateRequestComplete();
        fp.OpenWindowTriggerDropTime.UpdateRequestComplete();
        fp.OpenWindowDetection.UpdateRequestComplete();

        return wc;
      }
      throw new NotSupportedException(GetType().Name);
    }

    internal bool GetPresenceDetection()
    {
      return Shared.GetInt8(ReadBuffer, 0) != 0;
    }

    internal int GetPresenceTimeout()
    {
      return Shared.GetInt8(ReadBuffer, 0);
    }

    internal int GetInteractionTimeout()
    {
      return Shared.GetInt8(ReadBuffer, 1);
    }

    internal double GetOpenWindowTriggerTempDrop()
    {
      return (double)(Shared.GetInt16(ReadBuffer, 3)) * 0.01;
    }

    internal int GetOpenWindowTriggerDropTime()
    {
      // The top bit of byte 5 is masked off, so only 0..127 comes back.
      return Shared.GetInt8(ReadBuffer, 5) & 0b01111111;
    }

    internal bool OpenWindowDetectionEnabled()
    {
      return Shared.IsBitSet(Shared.GetByte(ReadBuffer, 2), 0);
    }

    /// <summary>
    /// Both properties read bits 2..7 of byte 2; a time of 0 means auto switch-off is off.
    /// </summary>
    internal bool IsHeatingAutoSwitchOff => (Shared.GetByte(ReadBuffer, 2) >> 2) > 0;
    internal uint HeatingSwitchOffTime => (uint)(Shared.GetByte(ReadBuffer, 2) >> 2);
  }
}
