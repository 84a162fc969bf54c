/*
 * Turns device statistics into chart data and lifetime counters. A statistics request arrives
 * through UpdateRequest, is kept to one at a time by the statisticsUpdating flag, and is queued
 * with the network scheduler. ReadStatistics then picks a statistics id from the shared detail
 * level and data element. When getStatistics reports data, ReadStatisticsCompleted splits the
 * buffer into 3-byte values, rotates them so the current period comes last, labels them and
 * publishes them on the main thread. Maintenance data from the shared GetMaintenance instance fill
 * the eight read-only counters, and both data events are wired only between StartController and
 * StopController.
 */
using System;
using System.Threading;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Services;
using Xamarin.Essentials;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    /// <summary>
    /// Gartavan statistics controller: fetches chart statistics through the network scheduler and
    /// fills the lifetime and since-maintenance counters from GetMaintenance.
    /// </summary>
    internal class Statistics : Controllers.Statistics
    {
        /// <summary>
        /// Each of the eight counters starts at null, is read-only and routes refresh requests to
        /// UpdateRequest, and all are registered as disposables of the controller.
        /// </summary>
        internal Statistics()
        {
            getStatistics = new GetStatistics();

            #region Properties

            MaintenanceTotalBurningTime = new GfpProperty<uint?>(nameof(MaintenanceTotalBurningTime), null, UpdateRequest, 0, 0, AccessLevel.User, false, true, null, null)
            {
                ReadOnly = true
            };

            MaintenanceTotalControllerOnTime = new GfpProperty<uint?>(nameof(MaintenanceTotalControllerOnTime), null, UpdateRequest, 0, 0, AccessLevel.User, false, true, null, null)
            {
                ReadOnly = true
            };

            MaintenanceTotalPower = new GfpProperty<uint?>(nameof(MaintenanceTotalPower), null, UpdateRequest, 0, 0, AccessLevel.User, false, true, null, null)
            {
                ReadOnly = true
            };

            MaintenanceTotalStandbyTime = new GfpProperty<uint?>(nameof(MaintenanceTotalStandbyTime), null, UpdateRequest, 0, 0, AccessLevel.User, false, true, null, null)
            {
                ReadOnly = true
            };

            TotalBurningTime = new GfpProperty<uint?>(nameof(TotalBurningTime), null, UpdateRequest, 0, 0, AccessLevel.User, false, true, null, null)
            {
                ReadOnly = true
            };

            TotalControllerOnTime = new GfpProperty<uint?>(nameof(TotalControllerOnTime), null, UpdateRequest, 0, 0, AccessLevel.User, false, true, null, null)
            {
                ReadOnly = true
            };

            TotalPower = new GfpProperty<uint?>(nameof(TotalPower), null, UpdateRequest, 0, 0, AccessLevel.User, false, true, null, null)
            {
                ReadOnly = true
            };

            TotalStandbyTime = new GfpProperty<uint?>(nameof(TotalStandbyTime), null, UpdateRequest, 0, 0, AccessLevel.User, false, true, null, null)
            {
                ReadOnly = true
            };

            AddDisposableProperties();

            #endregion Properties

            void AddDisposableProperties()
            {
                AddDisposables(MaintenanceTotalBurningTime);
                AddDisposables(MaintenanceTotalControllerOnTime);
                AddDisposables(MaintenanceTotalPower);
                AddDisposables(MaintenanceTotalStandbyTime);
                AddDisposables(TotalBurningTime);
                AddDisposables(TotalControllerOnTime);
                AddDisposables(TotalPower);
                AddDisposables(TotalStandbyTime);
            }
        }

        #region Fields

        private readonly GetStatistics getStatistics;

        /// <summary>
        /// Expected bytes per sample, matching the i * 3 stride used when GetUint24 reads each
        /// value.
        /// </summary>
        private const int DefaultSampleSize = 3;

        #endregion Fields

        protected override void RefreshController()
        {
            base.RefreshController();
        }

        /// <summary>
        /// Handlers are attached only while the controller runs and removed in StopController;
        /// GetMaintenance is a shared instance, so a handler left attached would keep feeding this
        /// controller after it stops.
        /// </summary>
        protected override void StartController()
        {
            base.StartController();

            GetMaintenance.Instance.DataReceived += ReadMaintenanceCompleted;
            getStatistics.DataReceived += ReadStatisticsCompleted;
        }

        protected override void StopController()
        {
            base.StopController();

            GetMaintenance.Instance.DataReceived -= ReadMaintenanceCompleted;
            getStatistics.DataReceived -= ReadStatisticsCompleted;
        }

        /// <summary>
        /// Only the RequestStatisticsData name starts a read; any other name is logged as an error
        /// and dropped.
        /// </summary>
        protected override void UpdateRequest(string name)
        {
            base.UpdateRequest(name);

            // Requests are refused unless the controller is Running, before the name is even
            // looked at.
            if(State != Controllers.State.Running)
            {
                Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Error_1, $"{nameof(State)} = {State}");
                return;
            }

            if (name == nameof(Middleware.Interfaces.FenveDex.RequestStatisticsData))
            {
                StartUpdateStatistics();
            }
            else
            {
                Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Error_1, "name = " + name);
                return;
            }
        }

        #region ReadStatistics

        /// <summary>
        /// Scheduler callback: id identifies the granted slot and is handed back to
        /// NetworkScheduler.Complete. The statistics id comes from detail level (Day, Week, Year,
        /// Decade) crossed with data element (energy consumption or running hours), and other
        /// combinations are only logged.
        /// </summary>
        private async void ReadStatistics(object sender, long id)
        {
            if(State == Controllers.State.Running)
            {
                switch (Middleware.Interfaces.FenveDex.StatisticsDetailLevel)
                {
                    case StatisticsDetailLevel.Day:
                        switch (Middleware.Interfaces.FenveDex.StatisticsDataElement)
                        {
                            case StatisticsDataElement.EnergyConsumption:
                                await getStatistics.ReadRequest(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCSTATISTICSID.ITC_STATID_CONSUMPTIONPERHOUROFDAY);
                                break;
                            case StatisticsDataElement.RunningHours:
                                await getStatistics.ReadRequest(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCSTATISTICSID.ITC_STATID_RUNNINGHOURSPERHOUROFDAY);
                                break;
                            default:
                                Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(StatisticsDataElement)} '{Middleware.Interfaces.FenveDex.StatisticsDataElement}' wordt niet ondersteund.");
                                break;
                        }
                        break;
                    case StatisticsDetailLevel.Week:
                        switch (Middleware.Interfaces.FenveDex.StatisticsDataElement)
                        {
                            case StatisticsDataElement.EnergyConsumption:
                                await getStatistics.ReadRequest(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCSTATISTICSID.ITC_STATID_CONSUPTIONPERDAYOFWEEK);
                                break;
                            case StatisticsDataElement.RunningHours:
                                await getStatistics.ReadRequest(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCSTATISTICSID.ITC_STATID_RUNNINGHOURSPERDAYOFWEEK);
                                break;
                            default:
                                Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(StatisticsDataElement)} '{Middleware.Interfaces.FenveDex.StatisticsDataElement}' wordt niet ondersteund.");
                                break;
                        }
                        break;
                    case StatisticsDetailLevel.Year:
                        switch (Middleware.Interfaces.FenveDex.StatisticsDataElement)
                        {
                            case StatisticsDataElement.EnergyConsumption:
                                await getStatistics.ReadRequest(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCSTATISTICSID.ITC_STATID_CONSUMPTIONPERMONTHOFYEAR);
                                break;
                            case StatisticsDataElement.RunningHours:
                                await getStatistics.ReadRequest(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCSTATISTICSID.ITC_STATID_RUNNINGHOURSPERMONTHOFYEAR);
                                break;
                            default:
                                Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(StatisticsDataElement)} '{Middleware.Interfaces.FenveDex.StatisticsDataElement}' wordt niet ondersteund.");
                                break;
                        }
                        break;
                    case StatisticsDetailLevel.Decade:
                        switch (Middleware.Interfaces.FenveDex.StatisticsDataElement)
                        {
                            case StatisticsDataElement.EnergyConsumption:
                                await getStatistics.ReadRequest(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCSTATISTICSID.ITC_STATID_CONSUPTIONPERYEAR);
                                break;
                            case StatisticsDataElement.RunningHours:
                                await getStatistics.ReadRequest(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCSTATISTICSID.ITC_STATID_RUNNINGHOURSPERYEAR);
                                break;
                            default:
                                Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(StatisticsDataElement)} '{Middleware.Interfaces.FenveDex.StatisticsDataElement}' wordt niet ondersteund.");
                                break;
                        }
                        break;
                    default:
                        Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(Middleware.Interfaces.FenveDex.StatisticsDetailLevel)} '{Middleware.Interfaces.FenveDex.StatisticsDetailLevel}' wordt niet ondersteund.");
                        break;
                }
            } 
            // Reached even when the controller is not Running or the combination is unsupported,
            // so the scheduler slot is released on every path.
            NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// Reads the detail level again at arrival rather than from the request, and decodes the
        /// buffer into one array of Statistic objects wrapped as a single series.
        /// </summary>
        private void ReadStatisticsCompleted(object sender, System.EventArgs args)
        {
            // A count or size mismatch below is logged, but decoding still loops over the fixed
            // count for the level.
            int valueStream = getStatistics.NumberOfSamples, valueStreamItemSize = getStatistics.SampleSize;

            switch (Middleware.Interfaces.FenveDex.StatisticsDetailLevel)
            {
                case StatisticsDetailLevel.Day:
                    {
                        Statistic[] dayUsage = new Statistic[24];
                        if (valueStream != dayUsage.Length || valueStreamItemSize != DefaultSampleSize)
                        {
                            Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(ReadStatisticsCompleted)} Invalid Length {valueStream}");
                        }
                        var now = DateTime.Now;
                        uint index = (uint)now.Hour;
                        for (int i = 0; i < dayUsage.Length; i++)
                        {
                            // Slot (23 - hour + i) % 24 puts the current hour last. At 14:00,
                            // sample 14 goes to slot 23, sample 15 wraps to slot 0, and sample 0
                            // lands in slot 9. Each label keeps its sample's own hour number.
                            dayUsage[((24 - index - 1) + i) % 24] = new Statistic($"{i}", Controllers.Shared.GetUint24(getStatistics.Data, i * 3));
                            Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Info_1, $"Day: Hour={i}, Power={dayUsage[((24 - index - 1) + i) % 24]}");
                        }
                        // BeginInvokeOnMainThread queues the assignment and returns at once, so
                        // the shared StatisticsData is replaced on the main thread.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Middleware.Interfaces.FenveDex.StatisticsData = new Statistic[][] { dayUsage };
                        });
                    }
                    break;
                case StatisticsDetailLevel.Week:
                    {
                        Statistic[] weekUsage = new Statistic[7];
                        if (valueStream != weekUsage.Length || valueStreamItemSize != DefaultSampleSize)
                        {
                            Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(ReadStatisticsCompleted)} Invalid Length {valueStream}");
                        }
                        var today = DateTime.Today;
                        // DayOfWeek counts Sunday as 0, the same start as DayNames, so sample i
                        // belongs to DayNames[i].
                        uint index = (uint)today.DayOfWeek;
                        for (int i = 0; i < weekUsage.Length; i++)
                        {
                            var name = Thread.CurrentThread.CurrentUICulture.TextInfo.ToTitleCase(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.DayNames[i]);
                            // Labels are the title-cased UI-culture day name cut to two
                            // characters. Slot (6 - index + i) % 7 puts today last: on a Wednesday
                            // (index 3), sample 3 goes to slot 6 and sample 4 wraps to slot 0.
                            weekUsage[((7 - index - 1) + i) % 7] = new Statistic($"{(name.Length > 2 ? name.Substring(0, 2) : name)}", Controllers.Shared.GetUint24(getStatistics.Data, i * 3));
                            Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Info_1, $"Week: Day={i}, Power={weekUsage[((7 - index - 1) + i) % 7]}");
                        }
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Middleware.Interfaces.FenveDex.StatisticsData = new Statistic[][] { weekUsage };
                        });
                    }
                    break;
                case StatisticsDetailLevel.Year:
                    {
                        Statistic[] yearUsage = new Statistic[12];
                        if (valueStream != yearUsage.Length || valueStreamItemSize != DefaultSampleSize)
                        {
                            Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(ReadStatisticsCompleted)} Invalid Length {valueStream}");
                        }
                        var today = DateTime.Today;
                        // Month is 1-based, so index is 0-11 like the MonthNames positions; only
                        // the first twelve MonthNames entries are read.
                        uint index = (uint)(today.Month - 1);
                        for (int i = 0; i < yearUsage.Length; i++)
                        {
                            var name = Thread.CurrentThread.CurrentUICulture.TextInfo.ToTitleCase(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.MonthNames[i]);
                            // Month labels are cut to three characters. Slot (11 - index + i) % 12
                            // puts the current month last: in March (index 2), sample 2 lands in
                            // slot 11 and sample 3 in slot 0.
                            yearUsage[(12 - index - 1 + i) % 12] = new Statistic($"{(name.Length > 3 ? name.Substring(0, 3) : name )}", Controllers.Shared.GetUint24(getStatistics.Data, i * 3));
                            Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Info_1, $"Year: Month={i}, Power={yearUsage[(12 - index - 1 + i) % 12]}");
                        }
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Middleware.Interfaces.FenveDex.StatisticsData = new Statistic[][] { yearUsage };
                        });
                    }
                    break;
                case StatisticsDetailLevel.Decade:
                    {
                        Statistic[] decadeUsage = new Statistic[10];

                        if (valueStream != decadeUsage.Length || valueStreamItemSize != DefaultSampleSize)
                        {
                            Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(ReadStatisticsCompleted)} Invalid Length {valueStream}");
                        }

                        var today = DateTime.Today;
                        // Here samples are located by the last digit of the year, unlike the other
                        // levels, which read sample i for position i.
                        var index = today.Year % 10;

                        for (int i = 0; i < decadeUsage.Length; i++)
                        {
                            // Fills from the end: i = 0 is the current year in slot 9, and i = 9
                            // the oldest in slot 0.
                            var slot = decadeUsage.Length - 1 - i;
                            // The label counts back from the requested date, while the sample
                            // position counts back from today's year.
                            var yearString = $"{Middleware.Interfaces.FenveDex.StatisticsRequestedDate.AddYears(-i).Year}";
                            // Wraps into 0-9. If the year ends in 4, i = 0 reads sample 4, while i
                            // = 5 gives -1, wrapped to sample 9 and stored in slot 4.
                            var yearIndex = index - i;
                            if (yearIndex < 0)
                            {
                                yearIndex += 10;
                            }
                            decadeUsage[slot] = new Statistic(yearString, Controllers.Shared.GetUint24(getStatistics.Data, yearIndex * 3));
                            Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Info_1, $"Decade: Year={decadeUsage[slot].Time}, Power={decadeUsage[slot].Usage}");
                        }

                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Middleware.Interfaces.FenveDex.StatisticsData = new Statistic[][] { decadeUsage };
                        });
                    }
                    break;
                default:
                    Logging.Log<Statistics>(this, 1, 0, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(Middleware.Interfaces.FenveDex.StatisticsRequestedDate)} '{Middleware.Interfaces.FenveDex.StatisticsRequestedDate}' wordt niet ondersteund.");
                    break;
            }

            // Marked Loaded on every path, including an unsupported detail level where no data
            // were published.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Middleware.Interfaces.FenveDex.StatisticsLoadingState = LoadingState.Loaded;
            });

            // Cleared only here, after the data are handled, which lets StartUpdateStatistics
            // schedule the next read.
            statisticsUpdating = false;
        }

        /// <summary>
        /// Overall readings go into the Total counters and since-LM readings into the
        /// MaintenanceTotal counters.
        /// </summary>
        private void ReadMaintenanceCompleted(object sender, System.EventArgs args)
        {
            TotalBurningTime.SetReceivedValue(GetMaintenance.Instance.RunningHoursOverall, true);
            TotalStandbyTime.SetReceivedValue(GetMaintenance.Instance.StandbyHoursOverall, true);
            TotalControllerOnTime.SetReceivedValue(GetMaintenance.Instance.CommControlActiveHoursOverall, true);
            TotalPower.SetReceivedValue(GetMaintenance.Instance.EnergyConsumedOverall, true);
            MaintenanceTotalBurningTime.SetReceivedValue(GetMaintenance.Instance.RunningHoursSinceLM, true);
            MaintenanceTotalStandbyTime.SetReceivedValue(GetMaintenance.Instance.StandbyHoursSinceLM, true);
            MaintenanceTotalControllerOnTime.SetReceivedValue(GetMaintenance.Instance.CommControllerActiveSinceLM, true);
            MaintenanceTotalPower.SetReceivedValue(GetMaintenance.Instance.EnergyConsumedSinceLM, true);
        }

        /// <summary>
        /// Set by StartUpdateStatistics; while it is true, further statistics requests are ignored.
        /// </summary>
        private bool statisticsUpdating;

        /// <summary>
        /// A request made while one is pending is dropped instead of queued.
        /// </summary>
        private void StartUpdateStatistics()
        {
            if (!statisticsUpdating)
            {
                statisticsUpdating = true;
                // ReadStatistics runs later, when the scheduler grants the callback at the
                // Gartavan priority.
                NetworkScheduler.RequestCallback(ReadStatistics, SchedulerPriority.Prio_Gartavan, 50000, "");
            }
        }
#endregion
    }
}
