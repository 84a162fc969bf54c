/*
 * Honeywell form of the dealer controller, keeping four string properties (name, phone, mail, url)
 * in step with a DealerContact driver. A configuration request while Running schedules a read of
 * the driver. An update request for one of the four properties while Running schedules a write.
 * When a read completes, the driver's callback runs DealerContactUpdated through
 * Shared.ScheduledAction, and that method copies the decoded strings into the properties.
 */
using NorvaTro.Gfp.EventArguments;
using NorvaTro.NetworkDrivers.BleAdapter;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal class Dealer : NorvaTro.Gfp.Controllers.Dealer
    {
        private readonly DealerContact dealerContactDrv;

        internal Dealer() : base()
        {
            // The max values 64, 32, 32 and 64 match the slot widths DealerContact uses for mail,
            // name, phone and url.
            Mail = new GfpProperty<string>(nameof(Mail), writeRequest: WriteRequest, writeAccess: AccessLevel.Dealer, max: 64);
            Name = new GfpProperty<string>(nameof(Name), writeRequest: WriteRequest, writeAccess: AccessLevel.Dealer, max: 32);
            Phone = new GfpProperty<string>(nameof(Phone), writeRequest: WriteRequest, writeAccess: AccessLevel.Dealer, max: 32);
            Url = new GfpProperty<string>(nameof(Url), writeRequest: WriteRequest, writeAccess: AccessLevel.Dealer, max: 64);
            // Called after the four properties exist so they are among those disposed.
            AddDisposableProperties();
            dealerContactDrv = new DealerContact(GattTable.Dealer, GattTable.DealerContact, () => Shared.ScheduledAction(DealerContactUpdated));

            // The driver is disposed with this controller, which clears its data-updated handler.
            AddDisposables(dealerContactDrv);
        }

        protected override void UpdateConfigurationRequested(object? sender, UpdateConfigurationRequest e)
        {
            base.UpdateConfigurationRequested(sender, e);

            // Reads are only scheduled while Running; otherwise only the base handling takes
            // place.
            if (this.State == Controllers.State.Running)
            {
                // Request automatic update for next reading cycle
                Shared.RequestNetworkTransmission(this, dealerContactDrv, TransmissionType.Read);
            }
        }


        /// <summary>
        /// Handler for dealer property updates.
        /// </summary>
        /// <param name="name">The name of the property that requested the update.</param>
        protected override void UpdateRequest(string name)
        {
            base.UpdateRequest(name);

            // The base handler has already run, even when the controller is not Running.
            if (this.State != Controllers.State.Running)
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Error, $"{nameof(State)} = {State}");
                return;
            }

            if (name == nameof(Name) ||
                name == nameof(Phone) ||
                name == nameof(Mail) ||
                name == nameof(Url))
            {
                // Request automatic update for next writing cycle
                Shared.RequestNetworkTransmission(this, dealerContactDrv, TransmissionType.Write);
            }
            else
            {
                // Any other property name is logged as an error and nothing is sent.
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Error, "name = " + name);
            }
        }

        /// <summary>
        /// Values come from the driver's last read whose CRC passed, and go in as received values,
        /// not as new write requests.
        /// </summary>
        private void DealerContactUpdated()
        {
            // Update dealer name
            Name.SetReceivedValue(dealerContactDrv.Name);

            // Update dealer phone
            Phone.SetReceivedValue(dealerContactDrv.Phone);

            // Update dealer mail
            Mail.SetReceivedValue(dealerContactDrv.Mail);

            // Update dealer Url
            Url.SetReceivedValue(dealerContactDrv.Url);
        }

    }
}
