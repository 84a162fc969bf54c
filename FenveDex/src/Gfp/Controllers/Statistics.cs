/*
 * Declares lifetime and since-maintenance counters for power, burning, standby and controller-on
 * time for concrete statistics controllers. It also adds a request method that defers its work
 * through Shared.ScheduledAction. The state is checked when the scheduled action runs, not at call
 * time, so a request that runs while the controller is not Running is only logged.
 */
using NorvaTro.Gfp.Services;

using static NorvaTro.Gfp.Controllers.Shared;

namespace NorvaTro.Gfp.Controllers
{
    public abstract class Statistics : Data
    {
        public GfpProperty<uint?> TotalPower { get; protected set; }

        public GfpProperty<uint?> TotalBurningTime { get; protected set; }

        public GfpProperty<uint?> TotalStandbyTime { get; protected set; }

        public GfpProperty<uint?> TotalControllerOnTime { get; protected set; }

        public GfpProperty<uint?> MaintenanceTotalPower { get; protected set; }

        public GfpProperty<uint?> MaintenanceTotalBurningTime { get; protected set; }

        public GfpProperty<uint?> MaintenanceTotalStandbyTime { get; protected set; }

        public GfpProperty<uint?> MaintenanceTotalControllerOnTime { get; protected set; }

        /// <summary>
        /// Always returns 0. The return value says nothing about whether the update request was
        /// issued, because that is decided later inside the scheduled action.
        /// </summary>
        internal int RequestStatisticsData()
        {
            Shared.ScheduledAction(() =>
            {
                if (State == State.Running)
                {
                    UpdateRequest(nameof(RequestStatisticsData));
                }
                else
                {
                    Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1,
                        $"{nameof(State)} is '{State}'.");
                }
            });

            return 0;
        }

        /// <summary>
        /// The current references are passed, so this must be called after the subclass has
        /// assigned the counters.
        /// </summary>
        protected void AddDisposableProperties()
        {
            AddDisposables(MaintenanceTotalBurningTime,
                           MaintenanceTotalControllerOnTime,
                           MaintenanceTotalPower,
                           MaintenanceTotalStandbyTime,
                           TotalBurningTime,
                           TotalControllerOnTime,
                           TotalPower,
                           TotalStandbyTime);
        }

        /// <summary>
        /// The base behaviour only writes an info log entry; derived controllers can override it to
        /// issue an actual request.
        /// </summary>
        internal virtual void RequestActiveFlue()
        {
            Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1,
                        "De statistieken van de rookkanaal controller kunnen niet opgevraagd worden.");
        }
    }
}
