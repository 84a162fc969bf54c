/*
 * Builds the 33-byte configuration record of a fireplace, writes it and clears the matching
 * pending-update flags. The record holds burner type, nominal power, two nine-byte valve power
 * tables, gas type, pressure limits, factor, offset and pressure offsets. The getters decode the
 * same offsets from ReadBuffer. Byte 1 carries flags telling the controller which groups of fields
 * changed, so unchanged groups still travel with their current values but are not marked as
 * updated.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
  internal class FireplaceConfig : CharacteristicDriver
  {
    /// <summary>
    /// Size of one pressure-offset unit: the offsets travel as signed counts of 0.05, giving a
    /// range of -6.4 to 6.35.
    /// </summary>
    internal const double PressureOffsetFactor = 0.05;
    internal FireplaceConfig(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
      : base(serviceId, characteristicId, dataUpdated, prio)
    { }

    internal override async Task<bool> Write<T>(T model)
    {
      if (model is Fireplace fp)
      {
        WriteBuffer = new byte[1 + 32];
        // Flag bits: 0 burner type, 1 nominal power, 3 gas type, 4 min/max pressure, 5
        // factor/offset, 6 pressure offsets; bit 2 is never set here.
        int updateFlags = fp.BurnerType.UpdateRequested ? (1 << 0) : 0;
        updateFlags |= fp.NominalPower.UpdateRequested ? (1 << 1) : 0;
        updateFlags |= fp.GasType.UpdateRequested ? (1 << 3) : 0;
        updateFlags |= (fp.MinPressure.UpdateRequested || fp.MaxPressure.UpdateRequested) ? (1 << 4) : 0;
        updateFlags |= (fp.Factor.UpdateRequested || fp.Offset.UpdateRequested) ? (1 << 5) : 0;
        updateFlags |= (fp.MinPressureOffset.UpdateRequested || fp.MaxPressureOffset.UpdateRequested) ? (1 << 6) : 0;
        WriteBuffer[0] = 0;
        WriteBuffer[1] = (byte)updateFlags;

        WriteBuffer[2] = (byte)(fp.BurnerType.Get() ?? default);
        // Power is sent in tenths, e.g. 7.5 becomes 75; GetNominalPower multiplies by 0.1 to
        // reverse it.
        WriteBuffer[3] = (byte)(fp.NominalPower.Get() * 10);
        // Array.Copy throws when a table holds fewer than nine entries.
        Array.Copy(fp.ValveMaxPowerTable.ToArray(), 0, WriteBuffer, 4, 9);
        Array.Copy(fp.ValveMinPowerTable.ToArray(), 0, WriteBuffer, 13, 9);
        WriteBuffer[22] = (byte)(fp.GasType.Get() ?? default);
        // Pressures and the factor are scaled by 1000 into a 16-bit value stored high byte first,
        // e.g. 2.5 becomes 2500, written as 0x09, 0xC4; values above 32.767 do not fit Int16.
        Int16 maxPressure = (Int16)((fp.MaxPressure.Get() ?? default) * 1000);
        WriteBuffer[23] = (byte)((maxPressure >> 8) & 0xFF);
        WriteBuffer[24] = (byte)(maxPressure & 0xFF);
        Int16 minPressure = (Int16)((fp.MinPressure.Get() ?? default) * 1000);
        WriteBuffer[25] = (byte)((minPressure >> 8) & 0xFF);
        WriteBuffer[26] = (byte)(minPressure & 0xFF);
        Int16 factor = (Int16)((fp.Factor.Get() ?? default) * 1000);
        WriteBuffer[27] = (byte)((factor >> 8) & 0xFF);
        WriteBuffer[28] = (byte)(factor & 0xFF);
        // The offset is sent unscaled, so any fractional part is truncated.
        Int16 offset = (Int16)(fp.Offset.Get() ?? default);
        WriteBuffer[29] = (byte)((offset >> 8) & 0xFF);
        WriteBuffer[30] = (byte)(offset & 0xFF);
        // Math.Round rounds halves to even. For example, -0.15 / 0.05 = -3 is stored through sbyte
        // as 0xFD, and GetMaxPressureOffset turns 0xFD back into -3 × 0.05 = -0.15.
        double maxPressureOffset = Math.Round((fp.MaxPressureOffset.Get() ?? default) / PressureOffsetFactor);
        WriteBuffer[31] = (byte)(sbyte)maxPressureOffset;
        double minPressureOffset = Math.Round((fp.MinPressureOffset.Get() ?? default) / PressureOffsetFactor);
        WriteBuffer[32] = (byte)(sbyte)minPressureOffset;

        // As in the other drivers, the flags are cleared whether or not the write succeeded.
        var wc = await base.Write(false);

        fp.BurnerType.UpdateRequestComplete();
        fp.NominalPower.UpdateRequestComplete();
        fp.GasType.UpdateRequestComplete();
        fp.MaxPressure.UpdateRequestComplete();
        fp.MinPressure.UpdateRequestComplete();
        fp.Factor.UpdateRequestComplete();
        fp.Offset.UpdateRequestComplete();
        fp.MaxPressureOffset.UpdateRequestComplete();
        fp.MinPressureOffset.UpdateRequestComplete();

        return wc;
      }
      throw new NotSupportedException(GetType().Name);
    }

    internal BurnerType GetFpBurnerType()
    {
      // Only bits 0..6 of byte 2 give the burner type.
      return (BurnerType)(Shared.GetByte(ReadBuffer, 2) & 0x7F);
    }

    internal bool GetActiveFlueConnected()
    {
      // Bit 7 of byte 2 is shared with the burner type, so GetFpBurnerType masks that bit out.
      return (Shared.GetByte(ReadBuffer, 2) & (1 << 7)) > 0;
    }

    internal double GetNominalPower()
    {
      return (double)(Shared.GetInt8(ReadBuffer, 3)) * 0.1;
    }

    internal System.Collections.Generic.IEnumerable<byte> GetWidthPowerTable => ReadBuffer.Skip(2).Take(16);
    /// <summary>
    /// Max-power at 4 and min-power at 13, in the order Write uses.
    /// </summary>
    internal System.Collections.Generic.IEnumerable<byte> GetValveMinPowerTable => ReadBuffer.Skip(13).Take(9);
    internal System.Collections.Generic.IEnumerable<byte> GetValveMaxPowerTable => ReadBuffer.Skip(4).Take(9);
    /// <summary>
    /// Gas type is the raw byte 22 cast to the enum, with no range check.
    /// </summary>
    internal GasType GetgasType()
    {
      return (GasType)(Shared.GetByte(ReadBuffer, 22));
    }

    /// <summary>
    /// Reads back the value Write scaled by 1000, e.g. 2500 gives 2.5.
    /// </summary>
    internal double GetMaxPressure()
    {
      return (double)(Shared.GetUint16(ReadBuffer, 23)) * 0.001;
    }

    internal double GetMinPressure()
    {
      return (double)(Shared.GetUint16(ReadBuffer, 25)) * 0.001;
    }

    internal double GetFactor()
    {
      return (double)Shared.GetInt16(ReadBuffer, 27) * 0.001;
    }

    internal uint GetOffset()
    {
      // Returned without scaling, matching how Write stores it.
      return Shared.GetUint16(ReadBuffer, 29);
    }

    internal double GetMaxPressureOffset()
    {
      return (double)(sbyte)Shared.GetInt8(ReadBuffer, 31) * PressureOffsetFactor;
    }

    internal double GetMinPressureOffset()
    {
      return (double)(sbyte)Shared.GetInt8(ReadBuffer, 32) * PressureOffsetFactor;
    }
  }
}
