/*
 * Splits one read buffer into three parts: a 16-bit change counter at offset 0, a fixed run of 60
 * two-byte history codes, and whatever two-byte active-alarm codes follow. Write ignores its model
 * and sends 120 zero bytes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	/*
	 * The characteristic:			 02-06
	 * The characteristic type UUID: 0206
	*/
	internal class ErrorList : CharacteristicDriver
	{
		private const int DiagnosticOffset = 2;
		private const int HistorySize = 60;
		private const int ActiveAlarmSize = 60;

		internal ErrorList(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio, UpdateType.AlwaysOn)
		{
		}

		internal override async Task<bool> Write<T>(T model)
		{
			WriteBuffer = new byte[HistorySize * 2];

			return await Write();
		}

		internal uint DiagnosticChangeCounter => Shared.GetUint16(ReadBuffer, 0);

		internal IEnumerable<ushort> GetErrorHistory()
		{
			var errorHistory = new ushort[HistorySize];

			for (var i = 0; i < HistorySize; i++)
				errorHistory[i] = (ushort)Shared.GetInt16(ReadBuffer, DiagnosticOffset + i * 2);

			return errorHistory;
		}

		internal IEnumerable<ushort> GetErrorList()
		{
			// Counts the two-byte words after the counter and subtracts the history words. A
			// 142-byte buffer gives (142 - 2) / 2 - 60 = 10 alarms, read from offset 122. A buffer
			// of 122 bytes or fewer yields an empty array, and an odd trailing byte is dropped by
			// the integer division.
			var loadedActiveAlarmsCount = (ReadBuffer.Length - DiagnosticOffset) / 2 - HistorySize;

			if (loadedActiveAlarmsCount > 0)
			{
				var result = new ushort[loadedActiveAlarmsCount];

				for (var i = 0; i < loadedActiveAlarmsCount; i++)
					result[i] = (ushort)Shared.GetInt16(ReadBuffer, DiagnosticOffset + HistorySize * 2 + i * 2);

				return result;
			}

			return new ushort[0];
		}
	}
}
