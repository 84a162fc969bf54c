/*
 * Maps the dealer contact characteristic as a fixed 192-byte record: name at 0–31, phone at 32–63,
 * mail at 64–127 and url at 128–191. The string properties decode these slots from the last
 * ReadBuffer, and Write<T> encodes a Dealer model into the same slots before sending.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal class DealerContact : CharacteristicDriver
    {
        internal DealerContact(Guid serviceId, Guid characteristicId, Action dataUpdated, SchedulerPriority prio = SchedulerPriority.Prio_50) : base(serviceId, characteristicId, dataUpdated, prio)
        {
        }

        internal override async Task<bool> Write<T>(T model)
        {
            if (model is NorvaTro.Gfp.Controllers.Dealer dealer)
            {
                // A fresh zero-filled buffer, so unused bytes of each slot are sent as 0. A string
                // longer than its slot runs into the next slot, and a url past 64 bytes runs off
                // the end, which makes Array.Copy throw.
                var d = new byte[192];

                // Name
                var name = Shared.StringToBytes(dealer.Name.Get(true));
                System.Array.Copy(name, 0, d, 0, name.Length);

                // Phone
                var phone = Shared.StringToBytes(dealer.Phone.Get(true));
                System.Array.Copy(phone, 0, d, 32, phone.Length);

                // Mail
                var mail = Shared.StringToBytes(dealer.Mail.Get(true));
                System.Array.Copy(mail, 0, d, 64, mail.Length);

                // Url
                var url = Shared.StringToBytes(dealer.Url.Get(true));
                System.Array.Copy(url, 0, d, 128, url.Length);

                WriteBuffer = d;
                // All four pending requests are completed whatever the write returns.
                var result = await Write();
                dealer.Name.UpdateRequestComplete();
                dealer.Phone.UpdateRequestComplete();
                dealer.Mail.UpdateRequestComplete();
                dealer.Url.UpdateRequestComplete();

                return result;
            }
            throw new NotSupportedException(this.GetType().Name);
        }

        /// <summary>
        /// Each property decodes a fixed offset and width from ReadBuffer, the same layout
        /// Write&lt;T&gt; uses.
        /// </summary>
        internal string Name => ReadBuffer.BytesSplitToString(0, 32);

        internal string Phone => ReadBuffer.BytesSplitToString(32, 32);

        internal string Mail => ReadBuffer.BytesSplitToString(64, 64);

        internal string Url => ReadBuffer.BytesSplitToString(128, 64);
    }
}
