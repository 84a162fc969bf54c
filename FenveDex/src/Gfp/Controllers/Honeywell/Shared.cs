/*
 * Schedules reads, writes and subscriptions of a characteristic driver through NetworkScheduler on
 * behalf of a Data controller. RequestNetworkTransmission queues a callback, and the scheduler
 * later calls it with an id. The callback does the driver operation only while the controller is
 * Running and the connection check passes. Each callback then calls NetworkScheduler.Complete(id),
 * even when the operation was skipped.
 */
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Controllers
{
    static partial class Shared
    {
        internal static void RequestNetworkTransmission(this Data controller, CharacteristicDriver driver, TransmissionType type)
        {
            // Any TransmissionType other than these three matches no case and queues nothing.
            switch (type)
            {
                case TransmissionType.Read:
                    NetworkScheduler.RequestCallback((s, id) => CharacteristicDriverRead(id, driver, controller), driver.ReadPrio, 50000, $"{type} UUID={driver.UUID}");
                    break;

                case TransmissionType.Write:
                    NetworkScheduler.RequestCallback((s, id) => CharacteristicDriverWrite(id, driver, controller), driver.WritePrio, 50000, $"{type} UUID={driver.UUID}");
                    break;

                case TransmissionType.Register:
                    // Register uses ReadPrio for the subscribe step. Reads started by later
                    // notifications use the default Prio_40, because no prio is passed here.
                    NetworkScheduler.RequestCallback((s, x) => CharacteristicDriverSubscribe(x, driver, controller), driver.ReadPrio, 50000, $"{type} UUID={driver.UUID}");
                    break;
            }
        }

        internal static async void CharacteristicDriverSubscribe(long id, CharacteristicDriver driver, Data controller, SchedulerPriority prio = SchedulerPriority.Prio_40)
        {
            if (controller.State == State.Running && Honeywell.Gfp.CheckConnection())
            {
                // Each call adds another handler, so subscribing the same driver twice starts two
                // reads per notification.
                driver.OnUpdatedNotification += (s, e) => CharacteristicUpdateNotification(e, controller, prio);
                await driver.Register();
            }
            // Complete comes after the await, so the scheduler slot stays taken until registration
            // has finished.
            NetworkScheduler.Complete(id);
        }

        internal static int CharacteristicDriverUnsubscribe(CharacteristicDriver driver)
        {
            // Setting the event to null removes every handler, not just the one added by this
            // class. The method always returns 0.
            driver.OnUpdatedNotification = null;
            return 0;
        }
        internal static void CharacteristicUpdateNotification(CharacteristicDriver driver, Data controller, SchedulerPriority prio)
        {
            if (controller.State == State.Running && Honeywell.Gfp.CheckConnection())
            {
                // A notification does not read data directly. It queues a new read through the
                // scheduler with its own id.
                NetworkScheduler.RequestCallback((s, x) => CharacteristicDriverRead(x, driver, controller), prio, 50000, $"NotificationRead UUID={driver.UUID}");
            }
        }

        internal static async void CharacteristicDriverRead(long id, CharacteristicDriver driver, Data controller)
        {
            if (controller.State == State.Running && Honeywell.Gfp.CheckConnection())
            {
                await driver.Read(false);
            }
            NetworkScheduler.Complete(id);
        }

        internal static async void CharacteristicDriverWrite(long id, CharacteristicDriver driver, Data controller)
        {
            try
            {
                if (controller.State == State.Running && Honeywell.Gfp.CheckConnection())
                {
                    await driver.Write(controller);
                }
            }
            catch (System.NotSupportedException ex)
            {
                // Only NotSupportedException is caught here. It is reported on the controller as
                // WriteBeforeRead, and execution then falls through to Complete.
                controller.SetError(new ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, ex.Message));
            }
            NetworkScheduler.Complete(id);
        }
    }
}
