/*
 * Exposes the read-only flame state and status flags from bytes 0 and 1 of ReadBuffer and refuses
 * writes.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
  internal class FlameStatus : CharacteristicDriver
  {
    internal FlameStatus(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
      : base(serviceId, characteristicId, dataUpdated, prio)
    { }

    /// <summary>
    /// Returns false without sending anything, so callers see a failed write.
    /// </summary>
    internal override Task<bool> Write<T>(T model)
    {
      return Task.FromResult(false);
    }

    internal FlameState GetFlameStatus()
    {
      return (FlameState)Shared.GetInt8(ReadBuffer, 0);
    }

    internal int GetStatusFlags()
    {
      return Shared.GetInt8(ReadBuffer, 1);
    }
  }
}
