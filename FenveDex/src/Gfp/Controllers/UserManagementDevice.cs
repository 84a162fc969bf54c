/*
 * Describes a paired device by a six-byte Id plus name, type, session count and last activity
 * time. Equality and hashing both use only the Id bytes, so the two stay consistent for dictionary
 * and set lookups.
 */
using System;

namespace NorvaTro.Gfp.Controllers
{
    public class UserManagementDevice
    {
        const byte ID_LENGTH = 6;

        public byte[] Id { get; set; } = new byte[ID_LENGTH];

        public DateTime LastActive { get; set; } = DateTime.MinValue;

        public string DeviceName { get; set; } = string.Empty;

        public PairedDeviceType Type { get; set; }

        public uint Sessions { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is UserManagementDevice item))
            {
                return false;
            }

            return System.Linq.Enumerable.SequenceEqual(Id, item.Id);
        }

        /// <summary>
        /// Folds each byte as hash*31+b, starting from 17; for Id {1, 2}: 17*31+1 = 528, then
        /// 528*31+2 = 16370. The unchecked block lets large products wrap instead of throwing, and
        /// a null Id yields 17.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                if (Id != null)
                {
                    foreach (byte b in Id)
                    {
                        hash = hash * 31 + b;
                    }
                }
                return hash;
            }
        }
    }
}
