/*
 * Decodes current room readings from a characteristic's read buffer. Byte 0 holds flags, followed
 * by signed 16-bit values at offsets 1, 3, 5 and 7 for temperature, humidity, pressure and air
 * quality, scaled by 0.01, 0.01, 0.1 and 1. Write returns false without sending anything.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Design;
using NorvaTro.Valbetra.Controllers.Honeywell;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /* Actuele temperatuur, luchtvochtigheid, luchtdruk en luchtkwaliteit */
    internal class TempHumPressAirQ : CharacteristicDriver
    {
        internal TempHumPressAirQ(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
            : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.NotifyOnRead)
        {
        }

        internal TempHumPressAirQFlags GetFlags()
        {
            return (TempHumPressAirQFlags)ReadBuffer.GetUint8(0);
        }

        internal double GetTempurature()
        {
            // For example, a raw value of 2150 gives 21.5.
            return ReadBuffer.GetInt16(1) * 0.01;
        }

        internal double GetHumidity()
        {
            return ReadBuffer.GetInt16(3) * 0.01;
        }

        internal double GetPressure()
        {
            return ReadBuffer.GetInt16(5) * 0.1;
        }

        internal double GetAirQuality()
        {
            return ReadBuffer.GetInt16(7);
        }

        internal override Task<bool> Write<T>(T model) => Task.FromResult(false);
    }
}
