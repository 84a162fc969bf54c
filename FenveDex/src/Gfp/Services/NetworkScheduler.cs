using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.EventArguments;

namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// Static scheduler that runs queued network tasks one at a time; every queue change goes
    /// through Shared.ScheduledAction so the queue and the current task are touched from one place.
    /// </summary>
    public static class NetworkScheduler
    {
        /// <summary>
        /// Default per-task time limit in milliseconds, used when a caller passes no timeout.
        /// </summary>
        const int defaultTimeout = 50_000;  //50.000 ms = 50 sec
        static NetworkSchedulerObject currentCallback = null;   // current scheduler callback
        static long indexNumber = 0;                            // unique index number
        /// <summary>
        /// Id of the task that is running now; Complete and UnregisterCallback accept only this id.
        /// </summary>
        static long waitForIndex = 0;                           // current indexnumber

        // Scheduler timeout
        static Timer taskTimer = null;

        // This scheduler contains (index no /task)
        static readonly ICollection<(long, NetworkSchedulerObject)> scheduler = new Collection<(long, NetworkSchedulerObject)>();

        /// <summary>
        /// Error event handler
        /// </summary>
        public static event EventHandler<ServicesErrorCodeEventArgs> OnError;

        /// <summary>
        /// The timer is created without a due time, so it stays idle until ExecuteNext arms it for
        /// a task.
        /// </summary>
        static NetworkScheduler()
        {
            taskTimer = new Timer(OnTaskTimeout);
        }

        /// <summary>
        /// Clear the task queue
        /// </summary>
        internal static void ClearScheduler()
        {
            Shared.ScheduledAction(ClearSchedulerPrivate);
        }

        /// <summary>
        /// Subscribe to complete an active task and call the next scheduler task
        /// </summary>
        /// <param name="id">Task identification</param>
        internal static void Complete(long id)
        {
            // A mismatched id is only logged here; UnregisterCallback checks it again and then
            // ignores the call.
            if (id != waitForIndex)
            {
                Logging.Log(scheduler, $"{Component.Onbekend}", LogLevel.Warn, $"Unexpected ID completed");
            }
            Shared.ScheduledAction(() => UnregisterCallback(id));
        }

        /// <summary>
        /// Request to handle a scheduler task asynchronously
        /// </summary>
        /// <param name="callback">Callback to handle the schduler task</param>
        /// <param name="prio">Priority</param>
        /// <param name="timeout">Timeout from scheduler task in ms</param>
        /// <param name="debugMessage">Debug message to clarify the request for debugging</param>
        internal static void RequestCallback(EventHandler<long> callback, SchedulerPriority prio,  int timeout = defaultTimeout,  string debugMessage = "")
        {
            Shared.ScheduledAction(() => RegisterCallback(callback, prio, timeout, debugMessage)); ;
        }

        /// <summary>
        /// Clear all tasks from the scheduler
        /// </summary>
        static void ClearSchedulerPrivate()
        {
            scheduler.Clear();
            Logging.Log(scheduler, $"{Component.Onbekend}", LogLevel.Info, $"Scheduler cleared");
        }

        /// <summary>
        /// Register a callback
        /// </summary>
        /// <param name="callback">Callback for the request task</param>
        /// <param name="prio">Schuderler priority</param>
        /// <param name="timeout">Scheduler timer in miliseconds</param>
        /// <param name="debugMessage">Debug message</param>
        static ControllerSchedulerResult RegisterCallback(EventHandler<long> callback, SchedulerPriority prio,  int timeout,  string debugMessage)
        {
            // A QueueOnce request is dropped while any QueueOnce task, running or waiting, is
            // still in the queue, so at most one is ever held.
            if (!(prio == SchedulerPriority.QueueOnce && (scheduler.Any(nso => nso.Item2.Prio == SchedulerPriority.QueueOnce))))
            {
                // Ids rise by one per stored task, so within a priority the oldest task has the
                // lowest id and is found first.
                scheduler.Add((indexNumber++, new NetworkSchedulerObject(callback, prio, timeout, debugMessage)));
            }
            // indexNumber has already been incremented here, so the logged id is one past the id
            // given to the task just added.
            Logging.Log(callback, $"{Component.Onbekend}", LogLevel.Info, $"Request   id: {indexNumber}, Callback: {callback.Target}-{callback.Method} message{debugMessage} QueueCount{scheduler.Count}, Prio={prio}");

            // Starts the new task at once when nothing is running; otherwise it only waits in the
            // queue.
            return ExecuteNext();
        }

        /// <summary>
        /// unregister a callback
        /// </summary>
        /// <param name="id">Task id</param>
        static ControllerSchedulerResult UnregisterCallback(long id)
        {

            if (currentCallback != null)
            {
                Logging.Log(currentCallback, $"{Component.Onbekend}", LogLevel.Info, $"Completed id: {id} {currentCallback.DebugMessage}");
            }
            // A late or stale completion, such as one arriving after a timeout already moved on,
            // leaves the running task and its timer alone.
            if (waitForIndex != id)
            {
                if (currentCallback != null)
                {
                    Logging.Log(currentCallback, $"{Component.Onbekend}", LogLevel.Error, $"Invalid   id: {waitForIndex} != {id} {currentCallback.DebugMessage}");
                }
                return ControllerSchedulerResult.Unknown;
            }
            // Stops the timer before the next task is started, so a timeout from this task cannot
            // hit the next one.
            taskTimer.Change(Timeout.Infinite, Timeout.Infinite);
            // The tuple matches by id and by the same object reference, because
            // NetworkSchedulerObject has no value equality.
            scheduler.Remove((id, currentCallback));
            currentCallback?.Dispose();
            currentCallback = null;
            return ExecuteNext();
        }

        /// <summary>
        /// Determine next task from the scheduler
        /// </summary>
        /// <returns>Scheduler result</returns>
        static ControllerSchedulerResult ExecuteNext()
        {
            long id = 0;
            NetworkSchedulerObject nso = null;


            // Only one task runs at a time; new work stays queued until the current one is
            // unregistered.
            if (currentCallback != null) return ControllerSchedulerResult.Success;
            // Priorities are tried in enum value order, so the lowest enum value wins, and the
            // first match within it is the oldest task.
            foreach (SchedulerPriority prio in Enum.GetValues(typeof(SchedulerPriority)))
            {
                (id, nso) = (scheduler.FirstOrDefault(item => item.Item2.Prio == prio));
                if (nso != null)
                {
                    break;
                }
            }

            if (nso != null)
            {
                currentCallback = nso;
                waitForIndex = id;
                Logging.Log(currentCallback, $"{Component.Onbekend}", LogLevel.Info, $"Execute   id: {id}, Callback: {nso.Target}-{nso.Method} {currentCallback.DebugMessage}");

                // Now set the timeout
                taskTimer.Change(currentCallback.MaxTaskTime, -1);
                // The timer is armed before the callback runs, so a callback that completes at
                // once still finds the right waitForIndex.
                currentCallback?.InvokeCallback(id);
            }

            return ControllerSchedulerResult.Success;
        }

        /// <summary>
        /// Invoke an error
        /// </summary>
        /// <param name="errorCode">Error code</param>
        /// <param name="message">Debug message</param>
        static void InvokeOnError(ErrorCode errorCode,  string message)
        {
            if (message != null)
            {
                Logging.Log(message, $"{Component.Onbekend}", LogLevel.Error, $"{errorCode} Message={message}");
            }
            OnError?.Invoke(null, new ServicesErrorCodeEventArgs(errorCode, message));
        }

        /// <summary>
        /// Task timer has elapsed, signal the error and try the next scheduler task
        /// </summary>
        /// <param name="state"></param>
        static void OnTaskTimeout(object state)
        {
            // The timer fires on a thread-pool thread, so the timeout is moved onto the same path
            // as every other queue change.
            long timedOutId = waitForIndex;
            Shared.ScheduledAction(() =>
            {
                if (currentCallback != null && waitForIndex == timedOutId)
                {
                    InvokeOnError(ErrorCode.N1, $"id: {waitForIndex}, Callback: {currentCallback.Target}-{currentCallback.Method} Message:{currentCallback.DebugMessage}");
                    // Handled as a normal completion, so the timed-out task is removed and the
                    // next one is started.
                    UnregisterCallback(waitForIndex);
                }
            });
        }
    }
}
