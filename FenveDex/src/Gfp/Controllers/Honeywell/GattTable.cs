/*
 * Holds the GATT service and characteristic UUIDs that the drivers are built with. Two are the
 * standard 16-bit Generic Access service and Appearance characteristic, expanded into the
 * Bluetooth base UUID. The rest come from GetUuid and differ only in the four hex digits after a
 * fixed 4661 prefix. Entries are grouped so that an id ending in 00 names a service and the ids
 * counting up from it name that service's characteristics. GenericWt follows this pattern when it
 * pairs GenericWt with Id.
 */
using System;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal static class GattTable
	{
		/// <summary>
		/// Concatenation gives a string such as 46610104-6265-5769-7454-726F6E696373 for "0104".
		/// The D format demands exactly 32 hex digits in 8-4-4-4-12 groups, so an id that is not
		/// four hex characters throws FormatException. That exception surfaces from the static
		/// initializer as a TypeInitializationException on first use of the class.
		/// </summary>
		private static Guid GetUuid(string id) => Guid.ParseExact("4661" + id + "-6265-5769-7454-726F6E696373", "D");

		// Generic
		internal static readonly Guid GenericAccess = Guid.ParseExact("00001800-0000-1000-8000-00805F9B34FB", "D");
		/// <summary>
		/// Standard 0x2A01 characteristic inside the Bluetooth base UUID, listed under
		/// GenericAccess.
		/// </summary>
		internal static readonly Guid Appearance = Guid.ParseExact("00002A01-0000-1000-8000-00805F9B34FB", "D");

		// NorvaTro Gfp Controller 
		internal static readonly Guid GenericWt = GetUuid("F000");
		internal static readonly Guid Id = GetUuid("F001");
		internal static readonly Guid EncryptionService = GetUuid("0000");
		internal static readonly Guid Encryption = GetUuid("0001");
		internal static readonly Guid DeviceInformation = GetUuid("0100");
		internal static readonly Guid DeviceName = GetUuid("0101");
		internal static readonly Guid OemName = GetUuid("0102");
		internal static readonly Guid ProductionInstallDates = GetUuid("0103");
		internal static readonly Guid DeviceInfo1 = GetUuid("0104");
		internal static readonly Guid DeviceInfo2 = GetUuid("0105");
		internal static readonly Guid DeviceInfoReserved1 = GetUuid("0106");
		internal static readonly Guid DeviceInfoReserved2 = GetUuid("0107");
		internal static readonly Guid DeviceInfoReserved3 = GetUuid("0108");
		internal static readonly Guid DeviceInfoReserved4 = GetUuid("0109");

		internal static readonly Guid GfpConteroller = GetUuid("0200");
		internal static readonly Guid Identification = GetUuid("0201");
		internal static readonly Guid ConfigStatus = GetUuid("0202");
		internal static readonly Guid Rtc = GetUuid("0203");
		internal static readonly Guid GfpConfig = GetUuid("0204");
		internal static readonly Guid ExceptionHandling = GetUuid("0205");
		internal static readonly Guid ActiveAndHistoryErrors = GetUuid("0206");

		internal static readonly Guid EndUser = GetUuid("0300");
		internal static readonly Guid UserContact = GetUuid("0301");
		internal static readonly Guid Dealer = GetUuid("0400");
		internal static readonly Guid DealerContact = GetUuid("0401");

		internal static readonly Guid FireplaceCfgService = GetUuid("0500");
		internal static readonly Guid FirePlaceConfig = GetUuid("0501");
		internal static readonly Guid MaintenanceDateRunninghours = GetUuid("0502");
		internal static readonly Guid StartFlushConfig = GetUuid("0503");
		internal static readonly Guid EnergySavingSettings = GetUuid("0504");

		internal static readonly Guid FireplaceService = GetUuid("0600");
		internal static readonly Guid FireplaceControl = GetUuid("0601");
		internal static readonly Guid FlameStatus = GetUuid("0602");
		internal static readonly Guid ClockThermostatProg = GetUuid("0603");

		internal static readonly Guid RoomService = GetUuid("0700");
		internal static readonly Guid ClimateStruct = GetUuid("0701");
		internal static readonly Guid ClimateCalibration = GetUuid("0702");
		internal static readonly Guid RoomMinMaxStruct = GetUuid("0703");

		internal static readonly Guid EffectService = GetUuid("0800");
		internal static readonly Guid EffectControl = GetUuid("0801");
		internal static readonly Guid EffectMoodSettings = GetUuid("0802");

		internal static readonly Guid RC = GetUuid("7000");
		internal static readonly Guid ControlStruct = GetUuid("7001");

		internal static readonly Guid VirtualCommChannelService = GetUuid("8000");
		internal static readonly Guid VirtualCommChannel = GetUuid("8001");
	}
}
