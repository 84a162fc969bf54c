/*
 * Treats one text value as the whole characteristic. Write encodes the controller's pending family
 * code and sends it as the entire write buffer. GetOemFamilyCode decodes the full read buffer.
 * Unlike DeviceInfo1, the pending request is not marked complete here.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class OemFamilyCode : CharacteristicDriver
	{
		internal OemFamilyCode(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal override async Task<bool> Write<T>(T model)
		{
			if (model is FenveDex controller)
			{
				var data = Shared.StringToBytes(controller.OemFamilyCode.Get(true));

				WriteBuffer = data;

				return await Write();
			}

			throw new NotSupportedException(GetType().Name);
		}

		internal string GetOemFamilyCode()
		{
			return Shared.BytesToString(ReadBuffer);
		}
	}
}
