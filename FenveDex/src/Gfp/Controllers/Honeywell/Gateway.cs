using System;
using System.Collections.Generic;
using System.Linq;
using NorvaTro.Gfp.Services;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /// <summary>
    /// State of the devices behind the controller's gateway, asked with GATEWAY_DEVICES_STATE on
    /// start and on every change interrupt. The reply holds the date the error history was last
    /// reset (8 bytes, the DateTimeToByte layout) followed by 4-byte entries: product id with the
    /// sub id in its low byte (u16), state (0 = not connected) and error level.
    /// </summary>
    public class Gateway : Data
    {
        private const int ResetDateLength = 8;
        private const int EntryLength = 4;

        private bool isEFireUnit2Connected;
        private DateTime resetErrorHistoryDate;

        public bool IsEFireUnit2Connected
        {
            get => isEFireUnit2Connected;
            private set => SetAndNotifyProperty(ref isEFireUnit2Connected, value);
        }

        /// <summary>
        /// Errors that last occurred before this date are history that was reset.
        /// </summary>
        public DateTime ResetErrorHistoryDate
        {
            get => resetErrorHistoryDate;
            private set => SetAndNotifyProperty(ref resetErrorHistoryDate, value);
        }

        protected override void StartController()
        {
            base.StartController();
            RequestGatewayDevicesState();
        }

        internal void RequestGatewayDevicesState()
        {
            if (State != State.Running)
            {
                return;
            }
            var frame = (CommandId.GATEWAY_DEVICES_STATE, (IEnumerable<byte>)Array.Empty<byte>());
            NetworkScheduler.RequestCallback(async (s, id) =>
            {
                if (State == State.Running && Gfp.CheckConnection())
                {
                    await VirtualCommChannel.Instance.Write(frame, () => NetworkScheduler.Complete(id), () => DevicesStateReceived(id));
                }
                else
                {
                    NetworkScheduler.Complete(id);
                }
            }, VirtualCommChannel.Instance.WritePrio, 50000, nameof(CommandId.GATEWAY_DEVICES_STATE));
        }

        private void DevicesStateReceived(long id)
        {
            NetworkScheduler.Complete(id);
            var (command, data) = VirtualCommChannel.Instance.Frame;
            var reply = data.ToArray();
            if (command != CommandId.GATEWAY_DEVICES_STATE_RSP || reply.Length < ResetDateLength)
            {
                return;
            }
            ResetErrorHistoryDate = reply.GetDateTime();
            bool unit1 = false, unit2 = false;
            for (int i = ResetDateLength; i + EntryLength <= reply.Length; i += EntryLength)
            {
                if (reply.GetUint16(i) == (uint)(SysDiagnoseProductId.EFire + (int)SysDiagnoseSubId.Slave1) && reply.GetByte(i + 2) != 0)
                {
                    unit2 = true;
                }
                // The E-Fire's first unit (sub id Master) is the one the monitoring pages show.
                unit1 |= reply.GetUint16(i) == (uint)(SysDiagnoseProductId.EFire + (int)SysDiagnoseSubId.Master) && reply.GetByte(i + 2) != 0;
            }
            IsEFireUnit2Connected = unit2;
            Middleware.Interfaces.FenveDex.IsEFireConnected = unit1;
        }
    }
}
