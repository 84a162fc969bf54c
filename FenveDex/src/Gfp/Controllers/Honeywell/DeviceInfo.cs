/*
 * Decodes a fixed-layout device-information record from the characteristic's read buffer. Each
 * getter pulls one field at a fixed byte offset, following the layout table in the class comment.
 * Write refuses by returning false without sending anything.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class DeviceInfo : CharacteristicDriver
	{
		/*
		 * Configuration Update: byte: 0 - 1
		 * ProductId:			 byte: 1 - 3
		 * HardwareId:			 byte: 3 - 5
		 * SoftwareId:			 byte: 5 - 7
		 * Interface ID:		 byte: 7 - 8
		 * Subid:				 byte: 8 - 9
		 * Serial nr:			 byte: 9 - 13
		 * Unique Indentifyer:	 byte: 13 - 29
		 */

		internal DeviceInfo(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal int GetConfigurationUpdateCounter()
		{
			return Shared.GetInt8(ReadBuffer, 0);
		}

		internal int GetproductId()
		{
			return Shared.GetInt16(ReadBuffer, 1);
		}

		internal ushort GetHardwareId()
		{
			return (ushort)Shared.GetUint16(ReadBuffer, 3);
		}

		internal ushort GetSoftwareId()
		{
			return (ushort)Shared.GetUint16(ReadBuffer, 5);
		}

		internal int GetInterfaceId()
		{
			return Shared.GetInt8(ReadBuffer, 7);
		}

		internal int GetSubId()
		{
			return Shared.GetInt8(ReadBuffer, 8);
		}

		internal int GetSerialNr()
		{
			return Shared.GetInt32(ReadBuffer, 9);
		}

		internal string GetUiid()
		{
			// Skip and Take do not throw on a short buffer: if fewer than 29 bytes were read, the
			// identifier comes out shorter or empty. BitConverter renders the bytes as
			// hyphen-separated hex pairs, such as 0A-FF-…
			var buffer = ReadBuffer
				.Skip(13)
				.Take(16);

			return BitConverter.ToString(buffer.ToArray());
		}

		internal override Task<bool> Write<T>(T model)
		{
			return Task.FromResult(false);
		}
	}
}
