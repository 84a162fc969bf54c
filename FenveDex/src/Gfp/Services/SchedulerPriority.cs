namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// Task priorities of the NetworkScheduler: the lowest value runs first. A BLE characteristic
    /// writes one step after its read priority (prio + 1), so each such step is defined.
    /// </summary>
    public enum SchedulerPriority
    {
        Prio_0 = 0,
        Prio_10 = 10,
        Prio_11 = 11,
        Prio_15 = 15,
        Prio_16 = 16,
        Prio_20 = 20,
        Prio_21 = 21,
        Prio_30 = 30,
        Prio_31 = 31,
        Prio_40 = 40,
        Prio_50 = 50,
        Prio_51 = 51,
        Prio_Gartavan = 60,
        /// <summary>
        /// Held at most once in the queue and run after everything else.
        /// </summary>
        QueueOnce = 100,
    }
}
