using System;
using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// A fireplace as the scan finds it and the storage keeps it; two records are equal when they
    /// name the same fireplace (see <see cref="StoredFp.Equals(IStoredFp)"/>).
    /// </summary>
    public interface IStoredFp : IEquatable<IStoredFp>
    {
        string FireplaceName { get; set; }

        FpState FpState { get; set; }

        FpType FpType { get; }

        uint SerialNr { get; }

        byte[] IpAddress { get; set; }

        bool IsFavorite { get; set; }

        bool IsNearby { get; set; }

        bool IsKnown { get; set; }

        bool IsPairing { get; set; }

        bool IsPaired { get; set; }

        Guid Uuid { get; }

        byte[] ControlSecret { get; set; }

        uint EncryptionType { get; set; }

        FireplaceType FireplaceType { get; }

        uint InterfaceId { get; set; }

        int MyMoodIdBase { get; }
    }
}
