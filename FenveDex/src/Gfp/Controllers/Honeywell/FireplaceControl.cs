/*
 * Encodes the fireplace's operating state into a 22-byte control record and writes it. Byte 0
 * holds the mode and byte 1 the sub-mode; bytes 2..5 carry either the manual step and volume or
 * the thermostat setpoint, followed by flame shape, pattern id, remote configuration and step
 * counts. Which fields are filled depends on the mode, on whether the fireplace is gas or
 * electric, and on the controller software id. The same conditions decide which pending-update
 * flags are cleared after the write. The getters decode the record from ReadBuffer, including
 * bytes the writer leaves zero, such as the running mode and the shared value.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
  internal class FireplaceControl : CharacteristicDriver
  {
    /// <summary>
    /// Sent in byte 16 on every write, whatever GetFlameVolumeSteps last read.
    /// </summary>
    private const int DefaultFlameVolumeSteps = 4;
    internal FireplaceControl(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
      : base(serviceId, characteristicId, dataUpdated, prio)
    { }

    public bool ResetThermostatSetpoint { get; set; }

    internal override async Task<bool> Write<T>(T model)
    {
      if (model is Fireplace fp)
      {

        // A change to either the volume or the middleware step value counts as a volume change;
        // without one, volume and stepValue go out as 0.
        bool volumeChanged = fp.Volume.UpdateRequested || Middleware.Interfaces.Fire.StepValue.UpdateRequested;
        bool thermostatSetpointChanged = fp.ThermostatSetpoint.UpdateRequested || fp.ThermostatProgramEnabled.UpdateRequested;
        FireplaceMode mode = fp.FireplaceMode.Get() ?? default;
        int volume = (volumeChanged ? fp.Volume.Get(false) : null) ?? default;
        // for DHPE NG (GFP-V) the display is 0..100 (0%..100%), to switch off the GFP-C BLE module has to be send a 255, therefore setting '0' will not make a flame
        byte stepValue = (byte)(volumeChanged ? Middleware.Interfaces.Fire.StepValue.Get(false) : default);
        if (Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
        {
          // On electric units the maximum step is sent as 255.
          if (stepValue == (byte)Middleware.Interfaces.Fire.StepValue.Max)
          {
            // Electric ControllerSoftwareIds 0014 and lower should set stepValue = 255 for value 100
            stepValue = 255;
          }
          else
          {
            // With DuoStepBase, steps 0, 1 and 2 become 0, 2 and 253; any other step is logged and
            // sent unchanged.
            if (Middleware.Interfaces.Fire.stepType == StepType.DuoStepBase)
            {
              switch (stepValue)
              {
                case 0: break;
                case 1: stepValue = 2; break;
                case 2: stepValue = 253; break;
                default:
                  Logging.Log<FireplaceControl>(this, 1u, 0u, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(stepValue)} '{stepValue}' wordt niet ondersteund.");
                  break;
              }
            }
          }
        }
        else
        {
          Logging.Log<FireplaceControl>(this, 1u, 0u, $"{Design.Component.Onbekend}", LogLevel.Info, $"{nameof(FireplaceType)} '{Gfp.Instance.FireplaceType}' behoeft geen implementatie.");
        }

        double? setpoint = fp.ThermostatSetpoint.Get(false);
        bool thermostProgEnabled = (thermostatSetpointChanged ? fp.ThermostatProgramEnabled.Get(false) : null) ?? default;
        // Unset bytes stay zero, including the reserved block and bytes 18..21.
        byte[] data = new byte[1 + 21];
        // Bits 0..5 Mode
        // Bits 6..7 control disabled
        if (mode != default)
        {
          // Reset is sent as all six mode bits set, 63; the default mode leaves byte 0 at zero.
          if (mode == FireplaceMode.Reset)
          {
            data[0] = 0b111111;
          }
          else
          {
            data[0] = (byte)mode;
          }
        }
        // Modes other than Manual and Thermostat leave bytes 1..5 at zero.
        switch (mode)
        {
          case FireplaceMode.Manual:
            // In manual mode, sub-mode 0x00 means a new step and volume follow, and 0xFF means
            // nothing changed.
            data[1] = volumeChanged ? (byte)0x00 : (byte)0x0FF;
            data[4] = stepValue;
            data[5] = (byte)volume;
            break;
          // The setpoint travels in hundredths as a 32-bit big-endian value, e.g. 21.5 becomes
          // 2150, written as 00 00 08 66. A null setpoint sends 0xFF in bytes 2..5, and no pending
          // change sends 0xFF in bytes 1..5.
          case FireplaceMode.Thermostat:
            if (thermostatSetpointChanged)
            {
              data[1] = (byte)(thermostProgEnabled ? 0x01 : 0x00);
              data[2] = (byte)(setpoint.HasValue ? ((uint)(100 * setpoint) >> 24) & 0xFF : 0xFF);
              data[3] = (byte)(setpoint.HasValue ? ((uint)(100 * setpoint) >> 16) & 0xFF : 0xFF);
              data[4] = (byte)(setpoint.HasValue ? ((uint)(100 * setpoint) >> 8) & 0xFF : 0xFF);
              data[5] = (byte)(setpoint.HasValue ? (uint)(100 * setpoint) & 0xFF : 0xFF);
            }
            else
            {
              data[1] = 0xFF;
              data[2] = 0xFF;
              data[3] = 0xFF;
              data[4] = 0xFF;
              data[5] = 0xFF;
            }
            break;
        }
        data[6] = (byte)(fp.FlameShape.Get() ?? default);
        // Gas always carries the pattern id in byte 7; other unsupported types are logged and
        // leave it at zero.
        switch (Gfp.Instance.FireplaceType)
        {
          case Services.FireplaceType.Gas:
            data[7] = (byte)(fp.PatternId.Get() ?? default);
            break;
          case Services.FireplaceType.Electric:
            // ElWidth ControllerSoftwareIds 0019 and lower needed the PatternId at the same request... (newer ControllerSoftwareIds doesn't)
            if (Gfp.Instance.FenveDex.SoftwareId.Value < ItcControllerSoftwareVersion.V0020)
              data[7] = (byte)(fp.PatternId.Get() ?? default);
            break;
          default:
            Logging.Log<FireplaceControl>(this, 1u, 0u, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(FireplaceType)} '{Gfp.Instance.FireplaceType}' wordt niet ondersteund.");
            break;
        }
        // Reserved byte 8..14
        data[15] = (byte)((fp.RemoteConfiguration.Get() ?? default) - 1);
        data[16] = DefaultFlameVolumeSteps;
        data[17] = (byte)fp.FlameWidthSteps.Get();
        WriteBuffer = data;
        // A thermostat setpoint below its minimum is only logged with the encoded bytes; the write
        // still goes ahead.
        if (fp.FireplaceMode.Value == FireplaceMode.Thermostat && fp.ThermostatSetpoint.Value < fp.ThermostatSetpoint.Min)
        {
          Logging.Log<FireplaceControl>(this, 1u, 0u, $"{Design.Component.Onbekend}", LogLevel.Error, $"{nameof(fp.ThermostatSetpoint)} = {fp.ThermostatSetpoint.Value}, {nameof(data)} = {BitConverter.ToString(data)}");
        }
        // Flags are cleared after the write regardless of its result.
        bool wc = await base.Write(false);

        fp.FireplaceMode.UpdateRequestComplete();
        fp.Volume.UpdateRequestComplete();
        fp.ThermostatSetpoint.UpdateRequestComplete();
        fp.ThermostatProgramEnabled.UpdateRequestComplete();
        fp.FlameShape.UpdateRequestComplete();
        // Mirrors the earlier switch, so PatternId's pending flag is cleared only when byte 7
        // actually carried it.
        switch (Gfp.Instance.FireplaceType)
        {
          case Services.FireplaceType.Gas:
            fp.PatternId.UpdateRequestComplete();
            break;
          case Services.FireplaceType.Electric:
            if (Gfp.Instance.FenveDex.SoftwareId.Value < ItcControllerSoftwareVersion.V0020)
              fp.PatternId.UpdateRequestComplete();
            break;
          default:
            Logging.Log<FireplaceControl>(this, 1u, 0u, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(FireplaceType)} '{Gfp.Instance.FireplaceType}' wordt niet ondersteund.");
            break;
        }
        fp.RemoteConfiguration.UpdateRequestComplete();
        Middleware.Interfaces.Fire.StepValue.UpdateRequestComplete();
        return wc;
      }
      throw new NotSupportedException(GetType().Name);
    }

    internal FireplaceMode GetMode()
    {
      // An empty buffer reads as Off instead of failing.
      if (ReadBuffer.Length < 1)
      {
        return FireplaceMode.Off;
      }
      return (FireplaceMode)(Shared.GetByte(ReadBuffer, 0) & 0b00111111);
    }

    internal bool GetControlDisabled()
    {
      // Bits 6..7 of byte 0 hold the control-disabled state; any set bit counts.
      return (Shared.GetByte(ReadBuffer, 0) & 0b11000000) > 0;
    }

    internal byte GetSubMode()
    {
      return Shared.GetByte(ReadBuffer, 1);
    }

    /// <summary>
    /// Returns bytes 2..5 raw, which hold the setpoint in hundredths when thermostat mode wrote
    /// them; a buffer shorter than six bytes yields four zero bytes.
    /// </summary>
    internal byte[] GetData()
    {
      byte[] setpoint = new byte[4];
      if (ReadBuffer.Length < 2 + setpoint.Length)
      {
        return setpoint;
      }
      setpoint[0] = Shared.GetByte(ReadBuffer, 2);
      setpoint[1] = Shared.GetByte(ReadBuffer, 3);
      setpoint[2] = Shared.GetByte(ReadBuffer, 4);
      setpoint[3] = Shared.GetByte(ReadBuffer, 5);
      return setpoint;
    }

    internal int GetFlameShape()
    {
      return Shared.GetInt8(ReadBuffer, 6);
    }

    internal int GetPatternId()
    {
      return Shared.GetInt8(ReadBuffer, 7);
    }

    internal RunningMode GetRunningMode()
    {
      // Byte 14 falls in the block Write leaves zero, so its value only means something as read
      // from the device.
      return (RunningMode)Shared.GetByte(ReadBuffer, 14);
    }

    /// <summary>
    /// Byte 15 holds the enum value minus one, so adding one undoes Write's offset, e.g. 0 read
    /// back becomes 1.
    /// </summary>
    internal RemoteConfiguration GetRemoteConfiguration()
    {
      return (RemoteConfiguration)(Shared.GetInt8(ReadBuffer, 15) + 1);
    }

    internal int GetFlameVolumeSteps()
    {
      return Shared.GetInt8(ReadBuffer, 16);
    }

    internal byte GetFlameWidthSteps()
    {
      return (byte)Shared.GetUint8(ReadBuffer, 17);
    }

    internal Int32 GetAppSharedValue()
    { 
      // Four bytes from offset 18, the tail of the 22-byte record, which Write always sends as
      // zero.
      return Shared.GetInt32(ReadBuffer, 18);
    }
  }
}
