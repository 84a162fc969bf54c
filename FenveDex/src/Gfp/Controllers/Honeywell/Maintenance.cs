/*
 * Encodes the maintenance date and burning-hour counter into six bytes, writes them and clears
 * both pending flags; the getters decode them and treat all-zero fields as disabled.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
  internal class Maintenance : CharacteristicDriver
  {
    internal Maintenance(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
      : base(serviceId, characteristicId, dataUpdated, prio)
    { }

    internal override async Task<bool> Write<T>(T model)
    {
      if (model is Fireplace fp)
      {
        // Bytes 0..3 Date
        // 0..1 year, big endian
        // 2 month
        // 3 day
        // 4..5 Burning hours
        WriteBuffer = new byte[6];
        DateTime date = fp.MaintenanceDate.Get() ?? default;
        uint burningHours = fp.MaintenanceBurningHours.Get() ?? default;
        // A disabled field leaves its bytes zero, which DateEnabled and HoursEnabled later read as
        // off.
        if (fp.MaintenanceDate.Enabled)
        {
          Int16 year = (Int16)(date.Year);
          WriteBuffer[0] = (byte)((year >> 8) & 0xFF);
          WriteBuffer[1] = (byte)(year & 0xFF);
          WriteBuffer[2] = (byte)date.Month;
          WriteBuffer[3] = (byte)date.Day;
        }
        if (fp.MaintenanceBurningHours.Enabled)
        {
          // Only the low 16 bits of the hours are kept, e.g. 1500 is sent as 0x05, 0xDC.
          WriteBuffer[4] = (byte)((burningHours >> 8) & 0xFF);
          WriteBuffer[5] = (byte)(burningHours & 0xFF);
        }
        bool wc = await base.Write(false);

        fp.MaintenanceDate.UpdateRequestComplete();
        fp.MaintenanceBurningHours.UpdateRequestComplete();

        return wc;
      }
      throw new NotSupportedException(GetType().Name);
    }

    internal DateTime GetDate()
    {
      int year = Shared.GetInt16(ReadBuffer, 0);
      int month = Shared.GetInt8(ReadBuffer, 2);
      int day = Shared.GetInt8(ReadBuffer, 3);
      // Zero bytes give year, month and day 0, which DateTime rejects; the catch turns that, or
      // any other invalid date, into default, so DateEnabled reads false.
      try
      {
        return new DateTime(year, month, day);
      }
      catch (ArgumentOutOfRangeException)
      {
        return default;
      }
    }

    internal bool DateEnabled => GetDate() != default;

    internal uint GetBurningHours()
    {
      return Shared.GetUint16(ReadBuffer, 4);
    }

    /// <summary>
    /// Zero hours counts as disabled, so a real count of 0 cannot be told apart from off.
    /// </summary>
    internal bool HoursEnabled => GetBurningHours() != default;
  }
}
