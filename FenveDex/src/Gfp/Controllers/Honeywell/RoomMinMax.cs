/*
 * Sends a room's maximum-temperature limit and its enable flag as a 3-byte characteristic write,
 * and decodes the same layout from the read buffer. Write accepts only a Controllers.Room and
 * throws NotSupportedException for any other model. After the write, it marks both room
 * properties' requests complete, whether the write succeeded or not.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /* Min/Max-temperatuur */
    internal class RoomMinMax : CharacteristicDriver
    {
        internal RoomMinMax(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
            : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.NotifyOnRead)
        {
        }

        internal override async Task<bool> Write<T>(T model)
        {
            if (model is Controllers.Room room)
            {
                // The value is stored in hundredths, big-endian after the flag byte. A null value
                // becomes 0 and fractions are truncated, so 21.5 gives 2150 = 0x0866, and with the
                // flag enabled the buffer is {0x01, 0x08, 0x66}.
                var maxTemp = (short)(100.0 * room.MaxRoomTemperature.Get(true).GetValueOrDefault());
                var maxTempEnabled = room.MaxRoomTemperatureEnable.Get(true).GetValueOrDefault();

                WriteBuffer = new byte[]
                {
                    (byte)(maxTempEnabled ? 0x01 : 0x00),
                    (byte)((maxTemp >> 8) & 0xFF),
                    (byte)(maxTemp & 0xFF)
                };

                var result = await Write(false);
                room.MaxRoomTemperature.UpdateRequestComplete();
                room.MaxRoomTemperatureEnable.UpdateRequestComplete();
                return result;
            }
            throw new NotSupportedException(GetType().Name);
        }

        internal double MaxRoomTemperature()
        {
            return 0.01 * ReadBuffer.GetInt16(1);
        }

        internal bool MaxRoomTemperatureEnabled => ReadBuffer.GetByte(0).IsBitSet(0);
    }
}
