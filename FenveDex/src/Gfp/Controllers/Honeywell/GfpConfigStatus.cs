/*
 * Read-only view of a status characteristic. Byte 0 is returned as a counter, and byte 1 as a flag
 * that is true only when it equals exactly 1. Write refuses by returning false.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class GfpConfigStatus : CharacteristicDriver
	{
		internal GfpConfigStatus(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal int GetCounter()
		{
			return Shared.GetInt8(ReadBuffer, 0);
		}

		internal bool GetSuperUser()
		{
			return Shared.GetInt8(ReadBuffer, 1) == 1;
		}

		internal override Task<bool> Write<T>(T model)
		{
			return Task.FromResult(false);
		}
	}
}
