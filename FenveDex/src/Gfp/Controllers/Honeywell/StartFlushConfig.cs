using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
  /// <summary>
  /// Driver for the 9-byte ignition/shut-down flame record: [0] ignite volume, [1] ignite width,
  /// [2] ignite shape, [3] end volume, [4] end width, [5] end shape, [6] max change time, [7..8]
  /// flush time.
  /// </summary>
  internal class StartFlushConfig : CharacteristicDriver
  {
    internal StartFlushConfig(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
                              : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.Notify)
    {
    }

    internal override async Task<bool> Write<T>(T model)
    {
      if (model is Fireplace fireplace)
      {
        Byte[] buf = new Byte[9];

        // A null volume, shape or time is sent as 0.
        buf[0] = (Byte)(fireplace.IgniteVolume.Get() ?? 0);
        Byte width = (Byte)fireplace.IgniteWidth.Get();
        // A width at its model maximum is sent as 0xFF, so the device picks the widest flame still
        // allowed; this check runs before the DuoStepBase remapping.
        if (width == fireplace.IgniteWidth.Max)
        {
          width = 0xFF;
        }
        else if (Middleware.Interfaces.Fire.stepType == StepType.DuoStepBase)
        {
          // On DuoStepBase the UI steps 0, 1, 2 map to device bytes 0, 2 and 0xFD; any other value
          // is logged and sent unchanged.
          switch (width)
          {
            case 0:
              break;
            case 1:
              width = 2;
              break;
            case 2:
              width = 0xFD;
              break;
            default:
              Logging.Log(this, $"{Design.Component.Onbekend}", LogLevel.Warn_1, $"{"igniteWidth"} '{width}' wordt niet ondersteund.");
              break;
          }
        }

        buf[1] = width;
        buf[2] = (Byte)(fireplace.IgniteShape.Get() ?? 0);
        buf[3] = (Byte)(fireplace.EndVolume.Get() ?? 0);

        // Same width encoding as the ignite width, applied to the shut-down width.
        Byte endWidth = (Byte)fireplace.EndWidth.Get();
        if (endWidth == fireplace.EndWidth.Max)
        {
          endWidth = 0xFF;
        }
        else if (Middleware.Interfaces.Fire.stepType == StepType.DuoStepBase)
        {
          switch (endWidth)
          {
            case 0:
              break;
            case 1:
              endWidth = 2;
              break;
            case 2:
              endWidth = 0xFD;
              break;
            default:
              Logging.Log(this, $"{Design.Component.Onbekend}", LogLevel.Warn_1, $"{nameof(endWidth)} '{endWidth}' wordt niet ondersteund.");
              break;
          }
        }

        buf[4] = endWidth;

        buf[5] = (Byte)(fireplace.EndShape.Get() ?? 0);
        buf[6] = (Byte)(fireplace.FirechagnedMaxTime.Get() ?? 0);
        // The flush time fills the last two bytes, starting at offset 7.
        Shared.SetUInt16(ref buf, fireplace.FlushTimeSetting.Get() ?? 0, 7);

        WriteBuffer = buf;
        // A failed write does not throw here; the result is returned to the caller.
        bool retVal = await Write(false);

        // Every sent field is marked complete whether or not the write succeeded, so pending
        // requests never stay open after a failure.
        fireplace.IgniteVolume.UpdateRequestComplete();
        fireplace.IgniteWidth.UpdateRequestComplete();
        fireplace.IgniteShape.UpdateRequestComplete();
        fireplace.FirechagnedMaxTime.UpdateRequestComplete();
        fireplace.EndVolume.UpdateRequestComplete();
        fireplace.EndWidth.UpdateRequestComplete();
        fireplace.EndShape.UpdateRequestComplete();
        fireplace.FlushTimeSetting.UpdateRequestComplete();
        return retVal;
      }
      else
      {
        // Only a Fireplace model can be encoded into this record.
        throw new NotSupportedException(GetType().Name);
      }
    }

    /// <summary>
    /// The read-back getters use the same byte offsets as Write.
    /// </summary>
    internal Int32 IgniteVolume => Shared.GetInt8(ReadBuffer, 0);
    /// <summary>
    /// Waarde 0xFF betekent: kies de maximale breedte die nog is toegestaan (dit hangt ook af we de flamecapaciteit van de brander en marge. Bijvoorbeeld flamecap, hoogtemarge =38. Als hoogtemarge wordt verhoogt naar 50, dan is dit resterend verlies van 12 (50-38). Deze 12 wordt verdeeld over de beide kanten, iedere kant verliest dus 6.)
    /// Aan beide kanten wordt dan 6 weggenomen van de 38.
    /// Andere waardes (m.u.v. 0) schalen evenredig aan deze waarde 0 t/m 0xFF
    /// </summary>
    internal Byte IgniteWidth => (Byte)Shared.GetUint8(ReadBuffer, 1);
    internal Int32 IgniteShape => Shared.GetInt8(ReadBuffer, 2);
    internal Int32 EndVolume => Shared.GetInt8(ReadBuffer, 3);
    /// <summary>
    /// Waarde 0xFF betekent: kies de maximale breedte die nog is toegestaan (dit hangt ook af we de flamecapaciteit van de brander en marge. Bijvoorbeeld flamecap, hoogtemarge =38. Als hoogtemarge wordt verhoogt naar 50, dan is dit resterend verlies van 12 (50-38). Deze 12 wordt verdeeld over de beide kanten, iedere kant verliest dus 6.)
    /// Aan beide kanten wordt dan 6 weggenomen van de 38.
    /// Andere waardes (m.u.v. 0) schalen evenredig aan deze waarde 0 t/m 0xFF
    /// </summary>
    internal Byte EndWidth => (Byte)Shared.GetUint8(ReadBuffer, 4);
    internal Int32 EndShape => Shared.GetInt8(ReadBuffer, 5);
    internal Int32 FirechagnedMaxTime => Shared.GetInt8(ReadBuffer, 6);
    internal UInt32 FlushTimeSetting => Shared.GetUint16(ReadBuffer, 7);
  }
}
