/*
 * Read-only text characteristic. GetOemName decodes the entire read buffer as one string, and
 * Write ignores its model and returns false without sending.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class OemName : CharacteristicDriver
	{
		internal OemName(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal string GetOemName()
		{
			return Shared.BytesToString(ReadBuffer);
		}

		internal override Task<bool> Write<T>(T model)
		{
			return Task.FromResult(false);
		}
	}
}
