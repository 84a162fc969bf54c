/*
 * Runs command and response exchanges with the controller over one BLE characteristic. A
 * (CommandId, data) tuple is sent with a big-endian command prefix. For a command of 0xFF or
 * above, a 4-second timer waits for two distinct signals, the write completing and a notification
 * arriving, and only then is the response read. The read checks the CRC and that the response id
 * is the request id plus one before it raises OnCompleted. Every failure path goes through Error,
 * which drops OnCompleted and raises OnError. Interrupt notifications are decrypted separately,
 * and a gateway-change interrupt is handed to the IRQ handler.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorvaTro.Gfp.Design;
using NorvaTro.Valbetra.Controllers.Honeywell;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;

#endregion

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal class VirtualCommChannel : CharacteristicDriver
    {
        private const byte GATEWAY_CHANGE_IRQ_LENGTH = 12;
        internal const int RetryCount = 3;
        /// <summary>
        /// Sentinel meaning no completion signal has been recorded for the current exchange.
        /// </summary>
        private const DataType NO_ACTION = (DataType)255;
        /// <summary>
        /// Signal type for an incoming notification; a finished write reports type 0 instead.
        /// </summary>
        private const DataType NOTIFICATION_ACTION = (DataType)2;

        private static VirtualCommChannel instance;
        /// <summary>
        /// Created lazily on first use; Dispose clears it so the next access builds a new channel.
        /// </summary>
        internal static VirtualCommChannel Instance => instance ?? (instance =
            new VirtualCommChannel(GattTable.VirtualCommChannelService, GattTable.VirtualCommChannel, null));

        internal CommandId CommandInProgress { get; private set; }

        /// <summary>
        /// Splits WriteBuffer into its two-byte command prefix and the payload after it.
        /// </summary>
        internal (CommandId command, IEnumerable<byte> data) Writing =>
            ((CommandId)Shared.GetInt16(WriteBuffer, 0), WriteBuffer.Skip(2).Take(WriteBuffer.Count() - 2));

        internal (CommandId command, IEnumerable<byte> data) Frame =>
            ((CommandId)Shared.GetInt16(ReadBuffer, 0), ReadBuffer.Skip(2).Take(ReadBuffer.Length - 2));

        internal event Action OnCompleted;
        internal event Action OnError;
        internal event EventHandler OnMaxTimeoutAttempts;
        private readonly Timer timer;
        private const int NOTIFICATION_TIMEOUT = 4000;
        private DataType lastCompletedActionType;
        private int currentRetry;

        internal VirtualCommChannel(Guid serviceId, Guid characteristicId, Action dataUpdated)
            : base(serviceId, characteristicId, dataUpdated, SchedulerPriority.Prio_50, UpdateType.Notify)
        {
            timer = new Timer(NotificationTimeout);
        }

        public override void Dispose()
        {
            instance = null;
            base.Dispose();
        }

        /// <summary>
        /// Replaces both callbacks and resets the signal state, so each call starts a new exchange.
        /// </summary>
        internal async Task Write<T>(T model, Action onError, Action onCompleted)
        {
            OnError = onError;
            OnCompleted = onCompleted;
            lastCompletedActionType = NO_ACTION;
            // The model must be the (CommandId, IEnumerable<byte>) tuple, or this cast throws.
            var (command, _) = (((CommandId, IEnumerable<byte>))(object)model);
            // The timer is armed before the write, so a lost notification still ends in
            // NotificationTimeout. Commands below 0xFF complete as soon as the write succeeds.
            if ((short)command >= 0xFF)
            {
                timer.Change(NOTIFICATION_TIMEOUT, Timeout.Infinite);
            }
            if (await Write(model))
            {
                // For response-bearing commands, a successful write counts as the first signal,
                // type 0.
                Shared.ScheduledAction(() =>
                {
                    if ((short)command < 0xFF) OnCompleted?.Invoke();
                    else BleActionCompleted(0);
                });
            }
            else Error();
        }

        internal override async Task<bool> Write<T>(T model)
        {
            if (typeof (T) == typeof((CommandId command, IEnumerable<byte> data)))
            {
                var (command, data) = (((CommandId, IEnumerable<byte>))(object)model);
                CommandInProgress = command;
                // The command goes first, high byte first: 0x0123 becomes tmp[0] = 0x01, tmp[1] =
                // 0x23, followed by the payload.
                byte[] tmp = new byte[data.Count() + 2];
                short cmd = unchecked((short)command);
                tmp[0] = (byte)((cmd >> 8) & 0xff);
                tmp[1] = (byte)(cmd & 0xff);
                Array.Copy(data.ToArray(), 0, tmp, 2, data.Count());
                WriteBuffer = tmp;
                var result = await Write(false);
                if (!result)
                {
                    Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(CommandInProgress)} = {CommandInProgress}, het schrijven naar de fysieke controller is mislukt");
                }
                Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_4, $"{nameof(CommandInProgress)} = {CommandInProgress}");
                return result;
            }
            // Only the command tuple type is accepted.
            throw new NotSupportedException(GetType().Name);
        }

        /// <summary>
        /// Runs only after BleActionCompleted has seen both signals.
        /// </summary>
        private async void VirtualCommChannelRead()
        {
            bool complete = await Read(false);
            if (!CrcOk)
            {
                Error();
                return;
            }
            CommandId cmdReceived = (CommandId)Shared.GetUint16(ReadBuffer, 0);
            // A response id must be the request id plus one, e.g. request 0x0140 expects 0x0141. A
            // bus-state response is not logged as a mismatch because it reports a failure.
            if (CommandInProgress != cmdReceived - 1 && cmdReceived != CommandId.GATEWAY_BUSSTATE_RSP)
            {
                Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Error_1, $"Invalid response ID '{cmdReceived}', expected '{(CommandId)((short) CommandInProgress + 1)}'");
            }
            // CommandInProgress is cleared only after OnCompleted runs, so the handler still sees
            // which command finished.
            if (complete && CommandInProgress == cmdReceived - 1)
            {
                Shared.ScheduledAction(() =>
                {
                    OnCompleted?.Invoke();
                    CommandInProgress = CommandId.NoRequest;
                });
                // A successful exchange restarts the timeout count.
                currentRetry = 0;
                return;
            }
            if (cmdReceived == CommandId.GATEWAY_BUSSTATE_RSP)
            {
                // Byte 2 holds the interface flags and bytes 3-4 the error code. The first payload
                // byte of the request being zero marks it as a read.
                var interfaceFlags = (BusstateFlags)Shared.GetByte(ReadBuffer, 2);
                var foutCode = (BusstateFoutCode)Shared.GetUint16(ReadBuffer, 3);
                ((FenveDex)Controllers.Gfp.Instance.FenveDex).UpdateAppMessage(GfpErrorCode.EWDC_App_VirtualCommChannel_TimeOut, ErrorLevelIndicator.Counter, false);
                bool readNotWrite = WriteBuffer.ElementAtOrDefault(2) == 0;
                Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.None, $"{nameof(cmdReceived)} = {cmdReceived}, {nameof(interfaceFlags)} = {interfaceFlags}, {nameof(foutCode)} = {foutCode}, {(readNotWrite ? "read" : "write")} van {nameof(CommandInProgress)} = {CommandInProgress}, {nameof(WriteBuffer)} = {BitConverter.ToString(WriteBuffer.ToArray())}");
            }
            // Every path except a matched, complete response ends here.
            Error();
        }

        /// <summary>
        /// The timer fires off the scheduler, so the work is posted to it and the timer is stopped
        /// first. If no signal has been recorded, the callback only logs.
        /// </summary>
        private void NotificationTimeout(object t)
        {
            Shared.ScheduledAction(() =>
            {
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                if (lastCompletedActionType == NO_ACTION)
                {
                    Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"V01: {lastCompletedActionType}");
                    return;
                }
                // With RetryCount 3, the fourth timeout in a row raises OnMaxTimeoutAttempts and
                // restarts the count at 0.
                if (++currentRetry > RetryCount)
                {
                    OnMaxTimeoutAttempts?.Invoke(this, System.EventArgs.Empty);
                    currentRetry = 0;
                }
                ((FenveDex)Controllers.Gfp.Instance.FenveDex).UpdateAppMessage(GfpErrorCode.EWDC_App_VirtualCommChannel_TimeOut, ErrorLevelIndicator.Counter, false);
                Error();
                bool readNotWrite = WriteBuffer.ElementAtOrDefault(2) == 0;
                Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"Notificatie time-out = {currentRetry} van {RetryCount} op {(readNotWrite ? "read" : "write")} van {nameof(CommandInProgress)} = {CommandInProgress}, {nameof(WriteBuffer)} = {BitConverter.ToString(WriteBuffer.ToArray())}");
            });
        }

        protected override void UpdateNotification(byte[] data)
        {
            // Byte 0 selects the kind: a plain notification is the second handshake signal, and an
            // interrupt carries an encrypted payload.
            if (data.Length >= 1)
            {
                CharacteristicNotificationType type = (CharacteristicNotificationType)Shared.GetByte(data, 0);
                switch (type)
                {
                    case CharacteristicNotificationType.Notification:
                        Shared.ScheduledAction(() =>
                        {
                            BleActionCompleted(NOTIFICATION_ACTION);
                        });
                        return;
                    case CharacteristicNotificationType.Interrupt:
                        var (decrypt, valid) = Encryption.Decrypt(data);
                        if (valid)
                        {
                            if (decrypt.Count() >= 2)
                            {
                                var cmdId = (CommandId) Shared.GetUint16(decrypt, 0);
                                if (cmdId == CommandId.GATEWAY_CHANGE_IRQ)
                                {
                                    // A gateway change needs at least 12 decrypted bytes. Product,
                                    // level and change fields are read only for the log, and the
                                    // IRQ handler then fetches the details.
                                    if (decrypt.Count() >= GATEWAY_CHANGE_IRQ_LENGTH)
                                    {
                                        var productId = (SysDiagnoseProductId) Shared.GetUint16(decrypt, 2);
                                        // The level byte is moved to bit 13 and up, the bits that
                                        // the 0x1FFF masks strip from error codes.
                                        var errLevel = (Error_Level) (Shared.GetByte(decrypt, 4) << 13);
                                        var deviceChange = (DeviceChange) Shared.GetByte(decrypt, 6);
                                        Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_4, $"{nameof(productId)} = {productId}, {nameof(errLevel)} = {errLevel}, {nameof(deviceChange)} = {deviceChange}");
                                        ((Gfp)Controllers.Gfp.Instance).IrqHandler.PostRequest();
                                    }
                                    else Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(data)} = {BitConverter.ToString(data)}, {nameof(Encryption.Decrypt)} = {BitConverter.ToString(Encryption.Decrypt(data).Item1.ToArray())}, de lengte van {nameof(CommandId.GATEWAY_CHANGE_IRQ)} = {decrypt.Count()} wordt niet ondersteund");
                                    return;
                                }
                                Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Error_1, $"{nameof(data)} = {BitConverter.ToString(data)}, {nameof(Encryption.Decrypt)} = {BitConverter.ToString(Encryption.Decrypt(data).Item1.ToArray())}, {nameof(CommandId)} = 0x{(ushort)cmdId:X4} wordt niet ondersteund.");
                                return;
                            }
                            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(data)} = {BitConverter.ToString(data)}, {nameof(Encryption.Decrypt)} = {BitConverter.ToString(Encryption.Decrypt(data).Item1.ToArray())}, de lengte van de notificatie = {decrypt.Count()} wordt niet ondersteund");
                            return;
                        }
                        Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"data = {BitConverter.ToString(data)}, Decrypt = {BitConverter.ToString(Encryption.Decrypt(data).Item1.ToArray())}, de notificatie is ongeldig");
                        return;
                    default:
                        Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(data)} = {BitConverter.ToString(data)}, {nameof(Encryption.Decrypt)} = {BitConverter.ToString(Encryption.Decrypt(data).Item1.ToArray())}, {nameof(data)}[0] = 0x{Shared.GetByte(data, 0):X2} wordt niet ondersteund");
                        break;
                }
                return;
            }
            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(data)} = {BitConverter.ToString(data)}, {nameof(Encryption.Decrypt)} = {BitConverter.ToString(Encryption.Decrypt(data).Item1.ToArray())}, {nameof(data.Length)} = {data.Length} wordt niet ondersteund");
        }

        /// <summary>
        /// The first signal is recorded, and a repeat of the same type is ignored. A different type
        /// means the write completion and the notification have both arrived, in either order, so
        /// the timer stops and the response read is scheduled.
        /// </summary>
        private void BleActionCompleted(DataType type)
        {
            if (lastCompletedActionType == NO_ACTION)
            {
                lastCompletedActionType = type;
                return;
            }
            if (lastCompletedActionType == type) return;
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            lastCompletedActionType = NO_ACTION;
            Shared.ScheduledAction(new Action(VirtualCommChannelRead));
        }

        /// <summary>
        /// OnCompleted is cleared at once so that a late success cannot fire after a failure.
        /// OnError and the reset of CommandInProgress run on the scheduler.
        /// </summary>
        private void Error()
        {
            OnCompleted = null;
            lastCompletedActionType = NO_ACTION;
            Shared.ScheduledAction(() =>
            {
                OnError?.Invoke();
                CommandInProgress = CommandId.NoRequest;
            });
        }
    }
}
