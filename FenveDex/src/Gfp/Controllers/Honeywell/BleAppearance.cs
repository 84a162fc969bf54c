/*
 * Wraps a read-only characteristic whose value is decoded as a signed 16-bit number from the start
 * of the read buffer. Write sends nothing and returns false.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	/*
	 * The characteristic type UUID: 2A01
	*/

	internal class BleAppearance : CharacteristicDriver
	{
		internal BleAppearance(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal int GetAppearance()
		{
			return Shared.GetInt16(ReadBuffer, 0);
		}

		internal override Task<bool> Write<T>(T model)
		{
			return Task.FromResult(false);
		}
	}
}
