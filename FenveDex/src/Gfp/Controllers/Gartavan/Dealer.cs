/*
 * Keeps four dealer contact text properties (name, phone, web address, e-mail) in step with the
 * device. Starting the controller subscribes to the GetDealer driver's DataReceived event and
 * schedules a read through NetworkScheduler, and the handler copies each received field into its
 * property. A property change comes back through UpdateRequest, which schedules a write of that
 * one field under its configuration item id. Reads and writes are queued only while State is
 * Running.
 */
using System;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal class Dealer : Controllers.Dealer
    {
        internal Dealer()
        {
            // One driver instance per controller: its Response buffer is what DealerDataReceived
            // reads, so the same object serves both the request and the event.
            getDealerDrv = new GetDealer();

            // The 64 passed for Mail and Url and the 32 for Name and Phone match the byte widths
            // GetDealer slices for those fields.
            Mail = new GfpProperty<string>(nameof(Mail), WriteRequest, UpdateRequest, 0, 64, AccessLevel.Dealer);
            Name = new GfpProperty<string>(nameof(Name), WriteRequest, UpdateRequest, 0, 32, AccessLevel.Dealer);
            Phone = new GfpProperty<string>(nameof(Phone), WriteRequest, UpdateRequest, 0, 32, AccessLevel.Dealer);
            Url = new GfpProperty<string>(nameof(Url), WriteRequest, UpdateRequest, 0, 64, AccessLevel.Dealer);

            AddDisposableProperties();
        }

        #region Propterties and Fields

        private readonly GetDealer getDealerDrv;

        #endregion

        #region Controller implementation

        protected override void RefreshController()
        {
            base.RefreshController();

            // Refresh queues a new read only while running, so a stopped controller is not polled.
            if (State == State.Running)
                NetworkScheduler.RequestCallback(ReadDealer, SchedulerPriority.Prio_Gartavan, 50000);
        }

        protected override void StartController()
        {
            base.StartController();

            // The handler is subscribed before the first read is queued, so the answer to that
            // read is not missed; StopController removes the same handler.
            getDealerDrv.DataReceived += DealerDataReceived;

            NetworkScheduler.RequestCallback(ReadDealer, SchedulerPriority.Prio_Gartavan, 50000);
        }

        protected override void StopController()
        {
            base.StopController();

            getDealerDrv.DataReceived -= DealerDataReceived;
        }

        #endregion

        #region private functions

        protected override void UpdateRequest(string name)
        {
            base.UpdateRequest(name);

            // Changes made while not running are logged and dropped, and no write is queued for
            // them.
            if (State != State.Running)
            {
                Logging.Error($"{nameof(State)} = {State}");
                return;
            }

            switch (name)
            {
                case nameof(Name):
                    NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e, Name, IOTCM_ITCCONFIGITEMID.ITCCFG_DEALERNAME), SchedulerPriority.Prio_Gartavan, 50000);
                    break;

                case nameof(Mail):
                    NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e, Mail, IOTCM_ITCCONFIGITEMID.ITCCFG_DEALEREMAIL), SchedulerPriority.Prio_Gartavan, 50000);
                    break;

                case nameof(Phone):
                    NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e, Phone, IOTCM_ITCCONFIGITEMID.ITCCFG_DEALERPHONE), SchedulerPriority.Prio_Gartavan, 50000);
                    break;

                case nameof(Url):
                    NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e, Url, IOTCM_ITCCONFIGITEMID.ITCCFG_DEALERURL), SchedulerPriority.Prio_Gartavan, 50000);
                    break;

                default:
                    Logging.Error($"name = {name}");
                    break;
            }
        }

        private async void ReadDealer(object sender, long id)
        {
            if (State == State.Running)
                await getDealerDrv.ReadRequest();

            // Complete is called even when the read was skipped because the controller had
            // stopped, so the scheduler slot is released either way.
            NetworkScheduler.Complete(id);
        }

        private void DealerDataReceived(object sender, System.EventArgs args)
        {
            Name.SetReceivedValue(getDealerDrv.GetName, true);
            Phone.SetReceivedValue(getDealerDrv.GetPhone, true);
            Url.SetReceivedValue(getDealerDrv.GetUrl, true);
            Mail.SetReceivedValue(getDealerDrv.GetEmail, true);
        }

        #endregion
    }
}
