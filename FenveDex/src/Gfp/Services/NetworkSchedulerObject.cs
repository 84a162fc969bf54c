using System;
using System.Reflection;

namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// Holds one queued task: its callback, its priority, its time limit and its debug text.
    /// </summary>
    internal class NetworkSchedulerObject : IDisposable
    {
        /// <summary>
        /// Callback for the task to handle
        /// </summary>
        internal event EventHandler<long> Callback;

        /// <summary>
        /// Maximum task time in ms
        /// </summary>
        internal int MaxTaskTime { get; }

        /// <summary>
        /// Encapulation of callback.method
        /// </summary>
        internal MethodInfo Method { get; }

        /// <summary>
        /// Priority of the task
        /// </summary>
        internal SchedulerPriority Prio { get; }
        
        /// <summary>
        /// Encapsulation of callback.target
        /// </summary>
        internal object Target { get; }
        
        /// <summary>
        /// Magic debug info
        /// </summary>
        internal string DebugMessage { get; }

        /// <summary>
        /// Constructor for a scheduler object
        /// </summary>
        /// <param name="callback">Callback to handle the schduler task</param>
        /// <param name="prio">Scheduler priority</param>
        /// <param name="maxTime">Maximum timeout from scheduler task in ms</param>
        /// <param name="debugMessage">Debug message to clarify the request</param>
        internal NetworkSchedulerObject(EventHandler<long> callback, SchedulerPriority prio, int maxTime, string debugMessage)
        {
            // Method and Target are read from the event right after it is set, so a null callback
            // fails here and not later when it runs.
            Callback += callback;
            MaxTaskTime = maxTime;
            // Method and Target are kept apart from the callback so they can still be logged after
            // Dispose has cleared it.
            Method = Callback.Method;
            Prio = prio;
            Target = Callback.Target;
            DebugMessage = debugMessage;
        }

        /// <summary>
        /// Release referenced memory
        /// </summary>
        public void Dispose()
        {
            // Drops the callback reference, so a disposed task does nothing when invoked.
            Callback = null;
        }

        /// <summary>
        /// Invoke the callback with the task id
        /// </summary>
        /// <param name="e">Task id</param>
        internal void InvokeCallback(long e)
        {
            Callback?.Invoke(this, e);
        }
    }
}
