/*
 * Decodes the first byte of the Id characteristic as two nibbles: fireplace type in the high four
 * bits and interface id in the low four. Res exposes bytes 1 to 15. The class overrides ReadResult
 * to store the raw bytes and then invoke its own stored callback, and it defaults to priority 10
 * rather than 50.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class Id : CharacteristicDriver
	{
		private readonly Action dataUpdated;

		/// <summary>
		/// For a first byte of 0x23, the type is 2 and the interface id is 3.
		/// </summary>
		internal FireplaceType FireplaceType => (FireplaceType)((Shared.GetByte(ReadBuffer, 0) >> 4));
		internal byte InterfaceId => (byte)(Shared.GetByte(ReadBuffer, 0) & 0x0F);

		internal Id(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_10) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
			this.dataUpdated = dataUpdated;
		}
		internal override Task<bool> Write<T>(T model)
		{
			return Task.FromResult(false);
		}

		/// <summary>
		/// Returns the reserved value.
		/// </summary>
		/// <param name="index">A value between 1-15</param>
		internal uint Res(int index)
		{
			if (index < 1 || 15 < index)
				throw new ArgumentOutOfRangeException(string.Format("The requested index {0} for {1}.{2}.{3} is out of range. It needs to be between 1 and 15.", index, nameof(CharacteristicDriver), nameof(Id), nameof(Res)));
			return Shared.GetUint8(ReadBuffer, index);
		}

		protected override void ReadResult(IEnumerable<byte> data, bool useDefaultKey = false)
		{
			ReadBuffer = data.ToArray();

			dataUpdated?.Invoke();
		}
	}
}
