/*
 * Works like the family-code driver, but for the product id. Write sends the encoded pending
 * product id as the entire write buffer, and GetOemProductId decodes the whole read buffer. The
 * pending request is left unmarked, and a non-FenveDex model throws.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class OemProductId : CharacteristicDriver
	{
		internal OemProductId(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal override async Task<bool> Write<T>(T model)
		{
			if (model is FenveDex controller)
			{
				var data = Shared.StringToBytes(controller.OemProductId.Get(true));

				WriteBuffer = data;

				return await Write();
			}

			throw new NotSupportedException(GetType().Name);
		}

		internal string GetOemProductId()
		{
			return Shared.BytesToString(ReadBuffer);
		}
	}
}
