/*
 * Handles a 128-byte block of four 32-byte text slots. The properties decode all four slots from
 * the last read. Write fills only the first and last slots from the controller and sends the
 * middle two as zero bytes.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class DeviceInfo2 : CharacteristicDriver
	{
		internal DeviceInfo2(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal override async Task<bool> Write<T>(T model)
		{
			if (model is FenveDex controller)
			{
				// Zero-filled by default, which is what the two unwritten slots at offsets 32 and
				// 64 carry.
				var data = new byte[128];

				var oemProductIdNr = Shared.StringToBytes(controller.OemProductIdNr.Get(true));

				Array.Copy(oemProductIdNr, 0, data, 0, oemProductIdNr.Length);

				var oemReserved = Shared.StringToBytes(controller.OemReserved.Get(true));

				Array.Copy(oemReserved, 0, data, 96, oemReserved.Length);

				WriteBuffer = data;

				// Both pending values are marked complete after the write, even when it returned
				// false.
				var result = await Write();

				controller.OemProductIdNr.UpdateRequestComplete();
				controller.OemReserved.UpdateRequestComplete();

				return result;
			}

			throw new NotSupportedException(GetType().Name);
		}

		internal string OemProductIdNr => Shared.BytesSplitToString(ReadBuffer, 0, 32);
		internal string OemGasType => Shared.BytesSplitToString(ReadBuffer, 32, 32);
		internal string OemInjector => Shared.BytesSplitToString(ReadBuffer, 64, 32);
		internal string OemReserved => Shared.BytesSplitToString(ReadBuffer, 96, 32);
	}
}
