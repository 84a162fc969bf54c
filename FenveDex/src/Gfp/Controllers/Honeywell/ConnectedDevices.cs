/*
 * Read-only driver for one characteristic that reports which effect devices are connected. It
 * decodes the value at offset 0 of ReadBuffer into EffectDevices flags and refuses every write.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using static NorvaTro.Gfp.Controllers.Shared;
using UpdateType = NorvaTro.NetworkDrivers.BleAdapter.Contracts.UpdateType;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal class ConnectedDevices : CharacteristicDriver
    {
        internal ConnectedDevices(Guid serviceId, 
                                  Guid characteristicId,
                                  Action dataUpdated,
                                  SchedulerPriority prio = SchedulerPriority.Prio_50) 
                    : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.Periodically) { }

        /// <summary>
        /// The raw value maps bit for bit onto EffectDevices: for example, 33 reads as
        /// GlowLedMaster | BelevingSpotBasic (1 + 32).
        /// </summary>
        internal EffectDevices GetConnectedDevices() => (EffectDevices)Shared.GetInt8(ReadBuffer, 0);

        /// <summary>
        /// Returns an already-completed false for any model, so nothing is sent.
        /// </summary>
        internal override Task<bool> Write<T>(T model) => Task.FromResult(false);
    }
}
