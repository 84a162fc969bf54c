using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /// <summary>
    /// Real time clock of the controller: 8 bytes, year big-endian 16 bit, month, day, weekday
    /// (Sunday = 1), hour, minute, second. Writing a DateTime sets the clock.
    /// </summary>
    internal class Rtc : CharacteristicDriver
    {
        internal Rtc(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
            : base(serviceId, characteristicId, dataUpdated, prio)
        {
        }

        internal DateTime GetDateTime() => ReadBuffer.GetDateTime();

        internal override async Task<bool> Write<T>(T model)
        {
            if (model is DateTime date)
            {
                WriteBuffer = date.DateTimeToByte();
                return await Write(false);
            }
            throw new NotSupportedException(GetType().Name);
        }
    }
}
