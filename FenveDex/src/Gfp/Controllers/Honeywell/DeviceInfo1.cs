/*
 * Reads and writes four text fields packed into one 128-byte block, each in its own 32-byte slot
 * at offsets 0, 32, 64 and 96. Write takes the controller's pending values, sends the block, and
 * then marks the requests complete. The properties decode the same four slots from the last read.
 * Any model other than a FenveDex throws NotSupportedException.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class DeviceInfo1 : CharacteristicDriver
	{
		internal DeviceInfo1(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal override async Task<bool> Write<T>(T model)
		{
			if (model is FenveDex controller)
			{
				// A new array starts zeroed, so the bytes after each shorter string stay 0 within
				// its slot.
				var data = new byte[128];

				var model_ = Shared.StringToBytes(controller.OemModel.Get(true));

				Array.Copy(model_, 0, data, 0, model_.Length);

				var serialNr = Shared.StringToBytes(controller.OemSerialNr.Get(true));

				Array.Copy(serialNr, 0, data, 32, serialNr.Length);

				var productId = Shared.StringToBytes(controller.OemProductId.Get(true));

				Array.Copy(productId, 0, data, 64, productId.Length);

				var familyCode = Shared.StringToBytes(controller.OemFamilyCode.Get(true));

				Array.Copy(familyCode, 0, data, 96, familyCode.Length);

				WriteBuffer = data;

				var result = await Write();

				// These four calls run after Write returns, whether it returned true or false.
				controller.OemModel.UpdateRequestComplete();
				controller.OemSerialNr.UpdateRequestComplete();
				controller.OemProductId.UpdateRequestComplete();
				controller.OemFamilyCode.UpdateRequestComplete();

				return result;
			}

			throw new NotSupportedException(GetType().Name);
		}

		internal string Model => Shared.BytesSplitToString(ReadBuffer, 0, 32);
		internal string SerialNr => Shared.BytesSplitToString(ReadBuffer, 32, 32);
		internal string ProductId => Shared.BytesSplitToString(ReadBuffer, 64, 32);
		internal string FamilyCode => Shared.BytesSplitToString(ReadBuffer, 96, 32);
	}
}
