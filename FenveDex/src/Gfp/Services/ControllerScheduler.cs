using System;
using System.Collections.Concurrent;
using System.Threading;

namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// Result of a callback run by the ControllerScheduler.
    /// </summary>
    public enum ControllerSchedulerResult
    {
        Unknown,
        Success,
    }

    /// <summary>
    /// Runs the controllers' callbacks one at a time, in the order requested, on one background
    /// thread, so controller state is only touched from there.
    /// </summary>
    internal static class ControllerScheduler
    {
        static readonly BlockingCollection<Func<ControllerSchedulerResult>> queue = new BlockingCollection<Func<ControllerSchedulerResult>>();

        static ControllerScheduler()
        {
            new Thread(Run) { IsBackground = true, Name = nameof(ControllerScheduler) }.Start();
        }

        internal static void RequestCallback(Func<ControllerSchedulerResult> callback) => queue.Add(callback);

        static void Run()
        {
            foreach (Func<ControllerSchedulerResult> callback in queue.GetConsumingEnumerable())
            {
                callback();
            }
        }
    }
}
