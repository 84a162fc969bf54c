using System;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

namespace NorvaTro.NetworkDrivers.BleAdapter.Exceptions
{
    /// <summary>
    /// A Bluetooth LE failure as the adapter and devices report it through OnException: what
    /// failed, and on which characteristic.
    /// </summary>
    public class BleErrorCode : Exception
    {
        public BleErrorCode(Contracts.BleErrorCode errorCode, string message, CharacteristicCode characteristicCode = CharacteristicCode.None)
            : base(message)
        {
            ErrorCode = errorCode;
            CharacteristicCode = characteristicCode;
        }

        public Contracts.BleErrorCode ErrorCode { get; }
        public CharacteristicCode CharacteristicCode { get; }
    }
}
