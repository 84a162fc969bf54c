/*
 * Defines a characteristic driver that adds no read accessors. Its Write ignores the model and
 * finishes at once with false, the default bool, without touching the write buffer.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class ExceptionHandling : CharacteristicDriver
	{
		internal ExceptionHandling(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal override Task<bool> Write<T>(T model)
		{
			return Task.FromResult(default(bool));
		}
	}
}
