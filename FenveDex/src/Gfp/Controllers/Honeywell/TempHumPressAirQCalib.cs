/*
 * Writes and reads the four room sensor offsets as an 8-byte characteristic. They are big-endian
 * signed 16-bit values at offsets 0, 2, 4 and 6: temperature and humidity in hundredths, pressure
 * in tenths and air quality unscaled. Write accepts only a Controllers.Room and throws
 * NotSupportedException otherwise. After the write, whatever its result, it completes each
 * offset's pending request.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /* Offset voor temperatuur, luchtvochtigheid, luchtdruk en luchtkwaliteit */
    internal class TempHumPressAirQCalib : CharacteristicDriver
    {
        internal TempHumPressAirQCalib(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
            : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.NotifyOnRead)
        {
        }

        internal override async Task<bool> Write<T>(T model)
        {
            if (model is Controllers.Room room)
            {
                var buffer = new byte[8];

                // Casting a null value through double? to short throws InvalidOperationException.
                // Otherwise the value is truncated toward zero: -1.25 gives -125 = 0xFF83, so
                // buffer[0] is 0xFF and buffer[1] is 0x83.
                var temperatureOffset = (short)((double?)room.TemperatureOffset.Get(true) * 100.0);
                buffer[0] = (byte)((temperatureOffset >> 8) & 0xFF);
                buffer[1] = (byte)(temperatureOffset & 0xFF);
                var humidityOffset = (short)(room.HumidityOffset.Get(true) * 100.0);
                buffer[2] = (byte)((humidityOffset >> 8) & 0xFF);
                buffer[3] = (byte)(humidityOffset & 0xFF);
                // Pressure uses tenths, so an offset of 2.5 is sent as 25 (0x00, 0x19).
                var pressureOffset = (short)((double?)room.PressureOffset.Get(true) * 10.0);
                buffer[4] = (byte)((pressureOffset >> 8) & 0xFF);
                buffer[5] = (byte)(pressureOffset & 0xFF);
                var airQualityOffset = (short)room.AirQualityOffset.Get(true);
                buffer[6] = (byte)((airQualityOffset >> 8) & 0xFF);
                buffer[7] = (byte)(airQualityOffset & 0xFF);

                WriteBuffer = buffer;
                var result = await Write(false);
                room.TemperatureOffset.UpdateRequestComplete();
                room.HumidityOffset.UpdateRequestComplete();
                room.PressureOffset.UpdateRequestComplete();
                room.AirQualityOffset.UpdateRequestComplete();
                return result;
            }
            throw new NotSupportedException(GetType().Name);
        }

        internal double GetTemperatureOffset()
        {
            return ReadBuffer.GetInt16(0) * 0.01;
        }

        internal double GetHumidityOffset()
        {
            return ReadBuffer.GetInt16(2) * 0.01;
        }

        internal double GetPressureOffset()
        {
            return ReadBuffer.GetInt16(4) * 0.1;
        }

        internal double GetAirQualityOffset()
        {
            // Air quality is neither scaled when written nor when read, so the raw signed value is
            // returned.
            return ReadBuffer.GetInt16(6);
        }
    }
}
