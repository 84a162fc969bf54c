/*
 * Reads a 16-byte record holding two 8-byte dates: production first, then installation from offset
 * 8. Write sends bytes 0 to 6 as 0xFF and byte 7 as zero, and copies the installation date in from
 * offset 8. It then marks both date requests complete, whatever result the write returned.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class InstallationDate : CharacteristicDriver
	{
		internal InstallationDate(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal override async Task<bool> Write<T>(T model)
		{
			if (model is FenveDex controller)
			{
				var data = new byte[16];

				// A missing date is converted as the default value of its type instead of being
				// passed on as null.
				var productionDate = Shared.DateTimeToByte(controller.ProductionDate.Get(true) ?? default);
				var installationDate = Shared.DateTimeToByte(controller.InstallationDate.Get(true) ?? default);

				data[0] = data[1] = data[2] = data[3] = data[4] = data[5] = data[6] = 0xFF;

				Array.Copy(installationDate, 0, data, 8, installationDate.Length);

				WriteBuffer = data;

				var result = await Write();

				controller.InstallationDate.UpdateRequestComplete();
				controller.ProductionDate.UpdateRequestComplete();

				return result;
			}

			throw new NotSupportedException(GetType().Name);
		}

		internal DateTime ProductionDate => Shared.GetDateTime(ReadBuffer.Take(8));
		internal DateTime InstallDate => Shared.GetDateTime(ReadBuffer.Skip(8).Take(8));
	}
}
