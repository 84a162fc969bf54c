/*
 * Encodes and decodes a 4-byte record. Bytes 0 and 1 hold a temperature in hundredths of a degree.
 * Bytes 2 and 3 hold two 7-bit counts whose top bit is an enabled flag. Write builds the record
 * from the controller's pending values and marks all three requests complete after sending. The
 * getters either mask the flag off or test it.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class GfpConfig : CharacteristicDriver
	{
		internal GfpConfig(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal override async Task<bool> Write<T>(T model)
		{
			if (model is FenveDex controller)
			{
				var data = new byte[4];

				// Scaling by 100 turns, for example, 21 into 2100 = 0x0834, which is written high
				// byte first as 0x08 then 0x34.
				var controllerTemp = (short)(controller.MaxControllerTemperature.Get(true) * 100);

				data[0] = (byte)((controllerTemp >> 8) & 0xFF);
				data[1] = (byte)(controllerTemp & 0xFF);

				var hoursHigh = controller.ThermostatHoursFullPower.Enabled;
				var thermostatHoursFullPower = controller.ThermostatHoursFullPower.Get(true);

				// Bit 7 (0x80) carries the enabled flag: 5 hours enabled is sent as 0x85, disabled
				// as 0x05. Byte 3 below follows the same rule.
				data[2] = (byte)(hoursHigh ? (thermostatHoursFullPower | 0x80) : thermostatHoursFullPower);

				var daysNoHeat = controller.ThermostatDaysNoHeat.Enabled;
				var thermostatDaysNoHeat = controller.ThermostatDaysNoHeat.Get(true);

				data[3] = (byte)(daysNoHeat ? (thermostatDaysNoHeat | 0x80) : thermostatDaysNoHeat);

				WriteBuffer = data;

				var result = await Write();

				controller.MaxControllerTemperature.UpdateRequestComplete();
				controller.ThermostatHoursFullPower.UpdateRequestComplete();
				controller.ThermostatDaysNoHeat.UpdateRequestComplete();

				return result;
			}

			throw new NotSupportedException(GetType().Name);
		}

		internal double GetMaxControllerTemperature()
		{
			// It is represenated as SINT16 with mutliplier 0.01°C
			return Shared.GetInt16(ReadBuffer, 0) * 0.01;
		}

		internal int GetThermostatHoursFullPower()
		{
			// Masking with 0x7F drops the enabled flag, so a stored 0x85 reads back as 5.
			return Shared.GetInt8(ReadBuffer, 2) & 0x7F;
		}

		internal bool GetThermostatHoursFullPowerEnabled()
		{
			var value = Shared.GetByte(ReadBuffer, 2);

			return Shared.IsBitSet(value, 7);
		}

		internal int GetThermostatDaysNoHeat()
		{
			return Shared.GetInt8(ReadBuffer, 3) & 0x7F;
		}

		internal bool GetThermostatDaysNoHeatEnabled()
		{
			var value = Shared.GetByte(ReadBuffer, 3);

			return Shared.IsBitSet(value, 7);
		}
	}
}
