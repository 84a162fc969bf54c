/*
 * Keeps the owner's contact details (given name, family name, phone and mail) in step with the
 * device. On start it subscribes to its own GetEndUser driver and queues one read on the network
 * scheduler, and each response fills all four properties through EndUserDataReceived. When a
 * property changes, UpdateRequest queues a scheduler callback that writes only that field through
 * Shared.WriteProperty with its config item ID. Stopping unsubscribes, so responses that arrive
 * later leave the properties as they are.
 */
using System;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    /// <summary>
    /// Owner contact details. The max limits match the field widths of the GET_ENDUSER record: 32,
    /// 32, 32 and 64.
    /// </summary>
    class EndUser : Controllers.EndUser
    {
        internal EndUser() : base()
        {
            // Unlike the status drivers, this driver is per instance, so its events concern only
            // this controller.
            getEndUserDrv = new GetEndUser();

            FirstName = new GfpProperty<string>
                (
                name: nameof(FirstName),
                writeRequest: WriteRequest,
                updateRequest: UpdateRequest,
                min: 0,
                max: 32
                );

            FamilyName = new GfpProperty<string>
                (
                name: nameof(FamilyName),
                writeRequest: WriteRequest,
                updateRequest: UpdateRequest,
                min: 0,
                max: 32
                );

            Phone = new GfpProperty<string>
                (
                name: nameof(Phone),
                writeRequest: WriteRequest,
                updateRequest: UpdateRequest,
                min: 0,
                max: 32
                );

            Mail = new GfpProperty<string>
                (
                name: nameof(Mail),
                writeRequest: WriteRequest,
                updateRequest: UpdateRequest,
                min: 0,
                max: 64
                );

            // Must come after all four properties are created so that every one of them is
            // registered for disposal.
            AddDisposableProperties();
        }

        private readonly GetEndUser getEndUserDrv;

        protected override void StartController()
        {
            base.StartController();
            // Subscribing before the read is queued ensures the handler is in place when the first
            // response arrives.
            getEndUserDrv.DataReceived += EndUserDataReceived;
            // Reads the record once on start; after that the values only change when written.
            Services.NetworkScheduler.RequestCallback(ReadEndUser, Services.SchedulerPriority.Prio_Gartavan, 50000);
        }

        protected override void StopController()
        {
            base.StopController();
            // A read that is already queued still runs its callback, but ReadEndUser sees that the
            // state is not Running and skips the request.
            getEndUserDrv.DataReceived -= EndUserDataReceived;
        }

        protected override void UpdateRequest(string name)
        {
            base.UpdateRequest(name);

            // When the controller is not running, a changed value is only logged and no write is
            // queued for it.
            if (State != State.Running)
            {
                Logging.Log<EndUser>(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Error_1, $"{nameof(State)} = {State}");
                return;
            }

            switch (name)
            {
                case nameof(FirstName):
                    // In these lambdas, e is the long scheduler id handed to the callback, not
                    // event data; it is passed on to WriteProperty together with the property and
                    // its config item.
                    Services.NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e,
                        FirstName, IOTCM_ITCCONFIGITEMID.ITCCFG_USERGIVENNAME),
                        Services.SchedulerPriority.Prio_Gartavan, 50000);
                    break;

                case nameof(FamilyName):
                    Services.NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e,
                        FamilyName, IOTCM_ITCCONFIGITEMID.ITCCFG_USERFAMILYNAME),
                        Services.SchedulerPriority.Prio_Gartavan, 50000);
                    break;

                case nameof(Phone):
                    Services.NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e,
                        Phone, IOTCM_ITCCONFIGITEMID.ITCCFG_USERPHONE),
                        Services.SchedulerPriority.Prio_Gartavan, 50000);
                    break;

                case nameof(Mail):
                    Services.NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e,
                        Mail, IOTCM_ITCCONFIGITEMID.ITCCFG_USEREMAIL),
                        Services.SchedulerPriority.Prio_Gartavan, 50000);
                    break;

                // A name outside the four properties is logged as an error and nothing is written.
                default:
                    Logging.Log<EndUser>(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Error_1, $"{nameof(name)} = {name}");
                    break;
            }
        }

        /// <summary>
        /// Always completes the scheduler id, even when the controller has stopped, so the queue is
        /// not blocked. A failing read returns false, so Complete still runs.
        /// </summary>
        private async void ReadEndUser(object sender, long id)
        {
            // The read is skipped if the controller stopped between scheduling and running.
            if (State == State.Running)
            {
                await getEndUserDrv.ReadRequest();
            }
            NetworkScheduler.Complete(id);
        }

        private void EndUserDataReceived(object sender, System.EventArgs args)
        {
            // All four fields are refreshed together from the same response.
            FirstName.SetReceivedValue(getEndUserDrv.GetGivenName, true);
            // Each value is set with true as the second argument, the same way the other
            // controllers handle values received from the device.
            FamilyName.SetReceivedValue(getEndUserDrv.GetFamilyName, true);
            Phone.SetReceivedValue(getEndUserDrv.GetPhone, true);
            Mail.SetReceivedValue(getEndUserDrv.GetEmail, true);
        }
    }
}
