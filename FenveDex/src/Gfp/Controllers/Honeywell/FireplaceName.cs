/*
 * Writes the fireplace name as a fixed-length byte field sized by the name property's maximum,
 * then clears its pending flag; GetName decodes the whole ReadBuffer back into a string.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
  internal class FireplaceName : CharacteristicDriver
  {
    internal FireplaceName(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50)
      : base(serviceId, characteristicId, dataUpdated, prio)
    { }

    internal override async Task<bool> Write<T>(T model)
    {
      if (model is Fireplace fp)
      {
        int maxLength = (int)fp.FireplaceName.Max;
        // Longer names are cut to the maximum and shorter ones padded with zero bytes, e.g. with a
        // maximum of 20, a 25-byte name keeps its first 20 bytes.
        byte[] writeBuffer = new byte[(int)fp.FireplaceName.Max];
        byte[] byteArray = Shared.StringToBytes(fp.FireplaceName.Get());
        int length = byteArray.Length > maxLength ? maxLength : byteArray.Length;
        Array.Copy(byteArray, 0, writeBuffer, 0, length);
        WriteBuffer = writeBuffer;

        var wc = await base.Write(false);

        fp.FireplaceName.UpdateRequestComplete();

        return wc;
      }
      throw new NotSupportedException(GetType().Name);
    }

    internal string GetName()
    {
      return Shared.BytesToString(ReadBuffer);
    }
  }
}
