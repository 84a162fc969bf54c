/*
 * Base for drivers that move the bytes of one BLE characteristic between the shared Gfp.BleDevice
 * and the app. Read asks the device for the value and hands it to ReadResult. ReadResult decrypts
 * it and, if the CRC passes, stores the plain bytes in ReadBuffer and raises OnDataUpdated, which
 * calls the action given to the constructor. For writing, a subclass's Write<T> fills WriteBuffer
 * and then calls the base Write, which encrypts and sends it. Register subscribes
 * UpdateNotification, which forwards at most one accepted notification per Read, because Read
 * clears the allreadyNotified gate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using NorvaTro.Valbetra.Controllers.Honeywell;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal abstract class CharacteristicDriver : IDisposable
    {
        /// <summary>
        /// Raised with this driver as both sender and argument, only from UpdateNotification and
        /// only for the first accepted message after a Read.
        /// </summary>
        internal EventHandler<CharacteristicDriver>? OnUpdatedNotification;

        /// <summary>
        /// Set by every ReadResult from the CRC flag that Encryption.Decrypt returns; when it is
        /// false, ReadBuffer keeps the contents of the previous good read.
        /// </summary>
        protected bool CrcOk;
        /// <summary>
        /// Not set by the constructor; a subclass's Write&lt;T&gt; assigns it just before calling
        /// the base Write, which encrypts it.
        /// </summary>
        protected byte[] WriteBuffer;
        protected Guid serviceId;
        protected Guid characteristicId;
        /// <summary>
        /// Starts false and is cleared at the start of each Read. The first accepted notification
        /// sets it, and later accepted notifications are then logged and dropped until the next
        /// Read; Register does not reset it.
        /// </summary>
        private bool allreadyNotified;

        internal CharacteristicDriver(Guid serviceId, Guid characteristicId, Action? dataUpdated = null, SchedulerPriority prio = SchedulerPriority.Prio_50, NorvaTro.NetworkDrivers.BleAdapter.Contracts.UpdateType type = NorvaTro.NetworkDrivers.BleAdapter.Contracts.UpdateType.Initial)
        {
            this.serviceId = serviceId;
            this.characteristicId = characteristicId;
            // The lambda captures dataUpdated, so a null action makes the event do nothing; after
            // Dispose clears the event, reads no longer reach the action.
            OnDataUpdated += (object? s, System.EventArgs e) => dataUpdated?.Invoke();
            UpdateType = type;
            ReadPrio = prio;
            // Writes are scheduled at the enum value one above the read priority.
            WritePrio = prio + 1;
        }

        /// <summary>
        /// Get the device attribute UUID
        /// </summary>
        /// <returns>UUID string</returns>
        internal string UUID => $"{characteristicId}";

        /// <summary>
        /// Check if the device is correctly discovered and exists
        /// </summary>
        /// <returns>True is the device exists, otherwise false</returns>
        internal bool IsDiscovered()
        {
            // Reports false when no BLE device is set, without asking anything.
            return Gfp.BleDevice?.IsDiscovered(serviceId, characteristicId) ?? false;
        }

        public virtual void Dispose()
        {
            // Removes every OnDataUpdated handler, including the constructor's;
            // OnUpdatedNotification is left as it is.
            this.OnDataUpdated = null;
        }

        internal SchedulerPriority ReadPrio { get; }
        internal SchedulerPriority WritePrio { get; }

        /// <summary>
        /// Read the device data
        /// </summary>
        /// <returns>True is successful, false in case of error</returns>
        internal async Task<bool> Read(bool useDefaultKey = false)
        {
            if (Gfp.BleDevice == null)
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, "BleDevice is null.");
                return false;
            }

            // Reset before the request so the next 0x02 notification is forwarded again.
            allreadyNotified = false;
            // The callback passes useDefaultKey on to ReadResult so decryption uses the same key
            // choice; retval comes only from ReadCharacteristic, since ReadResult returns nothing
            // and a failed CRC cannot change it.
            var retval = await Gfp.BleDevice.ReadCharacteristic(serviceId, characteristicId, (byte[] x) => ReadResult(x, useDefaultKey));
            if (retval == false)
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, $"ReadCharacteristic = {retval}, serviceId = {serviceId}, characteristicId = {characteristicId}");
            }
            return retval;
        }

        /// <summary>
        /// Holds decrypted bytes from the last read whose CRC passed, and stays empty until then;
        /// subclasses decode their fields from it.
        /// </summary>
        protected byte[] ReadBuffer = Array.Empty<byte>();

        internal event EventHandler? OnDataUpdated;

        /// <summary>
        /// Register for notifications of the device data
        /// </summary>
        /// <returns>True is successful, false in case of error</returns>
        internal async Task<bool> Register()
        {
            if (Gfp.BleDevice == null)
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, "BleDevice is null.");
                return false;
            }

            // Register the notification to the notification callback function
            var retval = await Gfp.BleDevice.RegisterCharacteristic(serviceId, characteristicId, UpdateNotification, UpdateType);
            if (retval == false)
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, $"RegisterCharacteristic = {retval}, serviceId = {serviceId}, characteristicId = {characteristicId}");
            }
            return retval;
        }

        /// <summary>
        /// Write the data async
        /// </summary>
        /// <returns>True is successful, false in case of error</returns>
        internal async Task<bool> Write(bool useDefaultKey = false)
        {
            if (Gfp.BleDevice == null)
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, "BleDevice is null.");
                return false;
            }

            // WriteResult only logs the outcome; the returned value is what WriteCharacteristic
            // reports.
            var retval = await Gfp.BleDevice.WriteCharacteristic(serviceId, characteristicId, Encryption.Encrypt(WriteBuffer, useDefaultKey).ToArray(), WriteResult);
            if (retval == false)
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, $"WriteCharacteristic = {retval}, serviceId = {serviceId}, characteristicId = {characteristicId}");
            }
            return retval;
        }
        
        /// <summary>
        /// Each subclass builds WriteBuffer from a model of its own type, then calls Write(); the
        /// subclasses here throw NotSupportedException for any other type.
        /// </summary>
        internal abstract Task<bool> Write<T>(T model);

        public NorvaTro.NetworkDrivers.BleAdapter.Contracts.UpdateType UpdateType { get; }

        /// <summary>
        /// Handle a notification of the attribute value
        /// </summary>
        /// <param name="data">byte array containing the current value</param>
        protected virtual void UpdateNotification(byte[] data)
        {
            // Only a 4-byte message whose first byte is 0x02 counts. Anything else is logged with
            // its raw bytes and a decryption attempt using the non-default key.
            if (data.Length == 4)
            {
                if (data.GetByte(0) == 0x02)
                {
                    if (allreadyNotified)
                    {
                        var loglevel = LogLevel.Warn;
                        // For these driver types a repeated notification is logged at Info instead
                        // of Warn.
                        if (this is FireplaceControl ||
                            this is Control ||
                            this is RoomMinMax ||
                            this is EnergySavingSettings ||
                            (this is FireplaceName && Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric && Controllers.Gfp.Instance.FenveDex.SoftwareId.Value < ItcControllerSoftwareVersion.V0024))
                        {
                            // Ignore, not used in occasional controllers (usually electric.)
                            loglevel = LogLevel.Info;
                        }

                        // Takes bytes 1 and 0 of the characteristic Guid, in that order, and reads
                        // them as a UInt16 so the log can show the Characteristic enum name;
                        // Guid.ToByteArray always yields 16 bytes.
                        byte[] c = new byte[]{ 
                            characteristicId.ToByteArray().ElementAtOrDefault(1),
                            characteristicId.ToByteArray().ElementAtOrDefault(0)};
                        var chr = (Characteristic)c.GetUint16(0);
                        Logging.Log(this, Design.Component.Onbekend, loglevel, $"allreadyNotified, {chr} ({BitConverter.ToString(c)})");
                        return;
                    }
                    allreadyNotified = true;


                    // With no subscriber the flag stays set anyway, so further notifications are
                    // dropped until the next Read.
                    if (this.OnUpdatedNotification != null)
                    {
                        this.OnUpdatedNotification.Invoke(this, this);
                    }
                    else
                    {
                        Logging.Log(this, Design.Component.Onbekend, LogLevel.Error, "OnUpdatedNotification is null.");
                    }
                }
                else
                {
                    Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, $"data = {BitConverter.ToString(data)}, Decrypt = {BitConverter.ToString(Encryption.Decrypt(data, false).Item1.ToArray())}, data[0] = 0x{data.GetByte(0):X2} wordt niet ondersteund");
                }
            }
            else
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, $"data = {BitConverter.ToString(data)}, Decrypt = {BitConverter.ToString(Encryption.Decrypt(data, false).Item1.ToArray())}, Length = {data.Length} wordt niet ondersteund");
            }
        }
        
        protected virtual void ReadResult(IEnumerable<byte> data, bool useDefaultKey = false)
        {
            // Item1 holds the decrypted bytes and Item2 the CRC result.
            var cryptData = Encryption.Decrypt(data, useDefaultKey);
            CrcOk = cryptData.Item2;
            if (CrcOk == false)
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Warn, $"CrcOk={CrcOk}, data={BitConverter.ToString(data.ToArray())}");
                return;
            }

            // Replaced only after the CRC check, so handlers of OnDataUpdated always see data that
            // passed it.
            ReadBuffer = cryptData.Item1.ToArray();
            Logging.Log(this, Design.Component.Onbekend, LogLevel.Info, "ReadResult data" + BitConverter.ToString(ReadBuffer));

            OnDataUpdated?.Invoke(this, System.EventArgs.Empty);
        }

        private void WriteResult(bool result)
        {
            Logging.Log(this, Design.Component.Onbekend, LogLevel.Info, $"WriteResult {result}");
        }
    }
}
