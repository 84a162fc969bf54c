/*
 * Keeps four end-user contact strings in step with one fixed-size characteristic record.
 * StartController queues one read, and the driver's data callback schedules UserContactUpdated,
 * which copies each decoded field into its property. A change to any of the four properties
 * reaches UpdateRequest, which queues a write on the same driver while the controller is Running.
 * UserContact.Write then packs all four current values into one 160-byte buffer, writes it, and
 * completes the update request of every property, not just the one that changed.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /// <summary>
    /// End-user contact over the UserContact characteristic; the four fields share one record, so
    /// a change to any of them rewrites all four.
    /// </summary>
    internal class EndUser : Controllers.EndUser
    {
        private readonly UserContact userContactDrv;

        internal EndUser() : base()
        {
            // The maximum lengths 32 and 64 match the field widths in UserContact.Fields, but the
            // write still clips by byte count, not by characters.
            FirstName = new GfpProperty<string>(nameof(FirstName), WriteRequest, UpdateRequest, 0, 32);
            FamilyName = new GfpProperty<string>(nameof(FamilyName), WriteRequest, UpdateRequest, 0, 32);
            Phone = new GfpProperty<string>(nameof(Phone), WriteRequest, UpdateRequest, 0, 32);
            Mail = new GfpProperty<string>(nameof(Mail), WriteRequest, UpdateRequest, 0, 64);
            AddDisposableProperties();
            userContactDrv = new UserContact(GattTable.EndUser, GattTable.UserContact, () => Shared.ScheduledAction(UserContactUpdated));
            AddDisposables(userContactDrv);
        }

        protected override void StartController()
        {
            base.StartController();
            // Only a read is queued at start; unlike the effect controller, no Register
            // transmission is requested here.
            Shared.RequestNetworkTransmission(this, userContactDrv, TransmissionType.Read);
        }

        protected override void UpdateRequest(string name)
        {
            base.UpdateRequest(name);
            // Outside Running, the change is only logged and no write is queued.
            if (State != State.Running)
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Error, $"{nameof(State)} = {State}");
                return;
            }
            if (name == nameof(FirstName) || name == nameof(FamilyName) || name == nameof(Phone) || name == nameof(Mail))
            {
                // The same write serves all four names because they share one record.
                Shared.RequestNetworkTransmission(this, userContactDrv, TransmissionType.Write);
            }
            else
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Error, "name = " + name);
            }
        }

        /// <summary>
        /// Runs through the scheduled action set up in the constructor, after the driver has new
        /// data.
        /// </summary>
        private void UserContactUpdated()
        {
            FirstName.SetReceivedValue(userContactDrv.FirstName);
            FamilyName.SetReceivedValue(userContactDrv.FamilyName);
            Phone.SetReceivedValue(userContactDrv.Phone);
            Mail.SetReceivedValue(userContactDrv.Mail);
        }

        /// <summary>
        /// Fixed layout: first name at 0 (32 bytes), family name at 32 (32), phone at 64 (32),
        /// mail at 96 (64), 160 bytes in total.
        /// </summary>
        private class UserContact : CharacteristicDriver
        {
            /// <summary>
            /// Entry i matches position i of the values array in Write and the getter order, so
            /// Phone is Fields[2], bytes 64 to 95.
            /// </summary>
            private static readonly (int index, int length)[] Fields = { (0, 32), (32, 32), (64, 32), (96, 64) };

            internal UserContact(Guid serviceId, Guid characteristicId, Action dataUpdated) : base(serviceId, characteristicId, dataUpdated)
            {
            }

            /// <summary>
            /// Each getter decodes its own slot of ReadBuffer with the same offsets the write uses.
            /// </summary>
            internal string FirstName => ReadBuffer.BytesSplitToString(Fields[0].index, Fields[0].length);
            internal string FamilyName => ReadBuffer.BytesSplitToString(Fields[1].index, Fields[1].length);
            internal string Phone => ReadBuffer.BytesSplitToString(Fields[2].index, Fields[2].length);
            internal string Mail => ReadBuffer.BytesSplitToString(Fields[3].index, Fields[3].length);

            internal override async Task<bool> Write<T>(T model)
            {
                if (model is Controllers.EndUser user)
                {
                    // A fresh zeroed buffer, so bytes past a short or empty value stay 0; 160 is
                    // the mail offset 96 plus its 64 bytes.
                    var d = new byte[160];
                    var values = new[] { user.FirstName, user.FamilyName, user.Phone, user.Mail };
                    for (int i = 0; i < values.Length; i++)
                    {
                        // A null value becomes an empty string, which leaves its field all zeros.
                        var bytes = Shared.StringToBytes(values[i].Get(true) ?? string.Empty);
                        // Longer values are cut to the field width; for example, a 70-byte mail
                        // copies only its first 64 bytes to offset 96.
                        Array.Copy(bytes, 0, d, Fields[i].index, Math.Min(bytes.Length, Fields[i].length));
                    }
                    WriteBuffer = d;
                    var result = await Write();
                    // UpdateRequestComplete is called on all four properties whether or not the
                    // write succeeded; the result is returned afterwards.
                    foreach (var value in values)
                    {
                        value.UpdateRequestComplete();
                    }
                    return result;
                }
                // Any model that is not a Controllers.EndUser is rejected with
                // NotSupportedException.
                throw new NotSupportedException(GetType().Name);
            }
        }
    }
}
