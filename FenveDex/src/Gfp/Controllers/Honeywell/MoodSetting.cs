/*
 * Drives one mood characteristic. Writing any Controllers.Effect sends a single zero byte, and any
 * other model throws NotSupportedException. GetMoods parses whatever ReadBuffer currently holds
 * into ten Effects records.
 */
using System;
using System.Threading.Tasks;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal class MoodSetting : CharacteristicDriver
    {
        internal MoodSetting(Guid serviceId, Guid characteristicId, Action dataUpdated,
            Services.SchedulerPriority prio = Services.SchedulerPriority.Prio_50
            ) : base(serviceId, characteristicId, dataUpdated, prio, NetworkDrivers.BleAdapter.Contracts.UpdateType.Disable)
        {
        }

        internal override async Task<bool> Write<T>(T model)
        {
            if (model is Controllers.Effect)
            {
                WriteBuffer = new byte[1];
                return await Write(false);
            }
            throw new NotSupportedException(GetType().Name);
        }

        internal System.Collections.Generic.IEnumerable<Controllers.Honeywell.Effects> GetMoods()
        {
            var res = new Effects[10];
            var offset = 0;
            // Records are packed back to back: one Id byte, then one byte per GlowledControl slot.
            // For example, with three slots each record takes four bytes, so record 2 starts at
            // offset 8.
            for (Byte b = 0; b < 10; b++)
            {
                res[b] = new Effects { Id = Shared.GetInt8(ReadBuffer, offset++) };
                for (var i = 0; i < res[b].GlowledControl.Length; i++)
                {
                    res[b].GlowledControl[i] = Shared.GetInt8(ReadBuffer, offset++);
                }
            }
            return res;
        }
    }
}
