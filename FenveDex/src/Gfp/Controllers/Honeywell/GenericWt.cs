/*
 * ReadInterfaceId stores one callback, replacing any earlier one, and queues a read of the Id
 * characteristic. When Id reports new data, that callback is scheduled with the interface id
 * decoded from it.
 */
using System;
using NorvaTro.Gfp.Services;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class GenericWt : Data
	{
		private Action<uint> callback;
		private readonly Id id;

		internal GenericWt()
		{
			id = new Id(GattTable.GenericWt, GattTable.Id, OnDataUpdated);

			AddDisposables(id);
		}

		internal bool CharacteristicIsDiscovered()
		{
			return id.IsDiscovered();
		}

		internal void ReadInterfaceId(Action<uint> callback)
		{
			this.callback = callback;

			Shared.RequestNetworkTransmission(this, id, TransmissionType.Read);
		}

		private void OnDataUpdated()
		{
			Controllers.Shared.ScheduledAction(() =>
			{
				callback?.Invoke(id.InterfaceId);
			});
		}
	}
}
