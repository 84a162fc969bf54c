/*
 * Fetches usage statistics from the fireplace controller over the virtual comm channel and
 * publishes them to the shared middleware interface object for the UI. Work is serialized through
 * the network scheduler: each scheduler callback sends one command frame, the channel's response
 * callback routes the received frame to a decoder, and the decoder clears that request's bit in
 * statisticsDataUpdate and queues the next callback until no bits remain. StartController seeds
 * the pending bits from the access level. A RequestStatisticsData update adds one detail-level bit
 * and marks loading in progress. The scheduler id handed to each callback travels through the
 * request, timeout and response paths so that it can be completed there.
 */
namespace NorvaTro.Gfp.Controllers.Honeywell
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Commchannel = NorvaTro.Gfp.Controllers.Honeywell;
    using NorvaTro.Valbetra.Controllers.Honeywell;
    using Design;
    using Interfaces;
    using Services;
    using Xamarin.Essentials;
    using static Gfp;
    using static Design.Component;
    using static LogLevel;

    /// <summary>
    /// Controller-specific statistics reader layered on the shared Controllers.Statistics base; all
    /// decoding reads the most recent frame held by the channel singleton, so a decoder must run
    /// before another response replaces that frame.
    /// </summary>
    internal class Statistics : Controllers.Statistics
    {

#region definitions

        /// <summary>
        /// Kept negative so that DateTime.Today.AddYears(MAXIMUM_HISTORY_IN_YEARS) yields the
        /// oldest allowed requested date, 15 years before today.
        /// </summary>
        private const int MAXIMUM_HISTORY_IN_YEARS = -15;
        /// <summary>
        /// Exact byte count an active flue maintenance response must have; any other length marks
        /// the flue data as not actual instead of being decoded.
        /// </summary>
        private const int COMMAND_ACTIVEFLUE_MAINTENANCE_LENGTH = 16;
        /// <summary>
        /// Cached channel singleton used to write frames, read the last received Frame and query
        /// CommandInProgress and WritePrio.
        /// </summary>
        private VirtualCommChannel virtualCommChannelDrv;
        /// <summary>
        /// Bit set of statistics requests still to be sent. UpdateStatisticsData sends the first
        /// set bit in a fixed priority order, and each decoded response masks its own bit out, so
        /// the sequence ends when the value reaches zero.
        /// </summary>
        private StatisticsData statisticsDataUpdate;

#endregion

#region constructors

        internal Statistics() : base()
        {
            // The read-only statistics properties start as null and only receive values when a
            // summary response is decoded in StatisticsDataUpdated.
            MaintenanceTotalBurningTime = new GfpProperty<uint?>(nameof(MaintenanceTotalBurningTime), null ,UpdateRequest) { ReadOnly = true };
            MaintenanceTotalControllerOnTime = new GfpProperty<uint?>(nameof(MaintenanceTotalControllerOnTime), null, UpdateRequest) { ReadOnly = true };
            MaintenanceTotalPower = new GfpProperty<uint?>(nameof(MaintenanceTotalPower), null, UpdateRequest) { ReadOnly = true };
            MaintenanceTotalStandbyTime = new GfpProperty<uint?>(nameof(MaintenanceTotalStandbyTime), null, UpdateRequest) { ReadOnly = true };
            TotalBurningTime = new GfpProperty<uint?>(nameof(TotalBurningTime), null, UpdateRequest) { ReadOnly = true };
            TotalControllerOnTime = new GfpProperty<uint?>(nameof(TotalControllerOnTime), null, UpdateRequest) { ReadOnly = true };
            TotalPower = new GfpProperty<uint?>(nameof(TotalPower), null, UpdateRequest) { ReadOnly = true };
            TotalStandbyTime = new GfpProperty<uint?>(nameof(TotalStandbyTime), null, UpdateRequest) { ReadOnly = true };
            AddDisposableProperties();

            // The channel is cached here so it is available before StartController issues the
            // first statistics request.
            virtualCommChannelDrv = Commchannel.VirtualCommChannel.Instance;
        }

#endregion

#region methods

        protected override void StartController()
        {
            // The base start runs first, so the State check in UpdateStatisticsData can see
            // Running when the first queued request is handled.
            base.StartController();
            StartUpdateStatisticData();
        }

        /// <summary>
        /// Queues one active flue maintenance command with no argument bytes at the channel's read
        /// priority. Its response is routed by CommchannelUpdated to
        /// ActiveFlueMaintenanceDataUpdated; a timeout goes to VirtualCommChannelTimeout.
        /// </summary>
        internal override void RequestActiveFlue()
        {
            (CommandId commandId, IEnumerable<byte> args) activeFlueMaintenance = (CommandId.CMD_CTRL_ACTIVEFLUE_MAINTENANCE, Array.Empty<byte>());
            Services.NetworkScheduler.RequestCallback((object _, long callbackKey) => VirtualCommChannelRequest(callbackKey, activeFlueMaintenance), Commchannel.VirtualCommChannel.Instance.ReadPrio, timeout: 10000 * 5);
        }

        /// <summary>
        /// Handles property update requests by name; only RequestStatisticsData starts work, and
        /// any other name is logged as an error.
        /// </summary>
        protected override void UpdateRequest(string name)
        {
            base.UpdateRequest(name);
            // Requests made while the controller is not running are logged and dropped without
            // queuing anything.
            if (State != State.Running)
            {
                Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Error_1, $"{nameof(State)} = {State}");
                return;
            }
            switch (name)
            {
                case nameof(RequestStatisticsData):
                    // The requested date must lie between 15 years before today and today
                    // inclusive; outside that window nothing is requested and a warning is logged.
                    if (Middleware.Interfaces.FenveDex.StatisticsRequestedDate < DateTime.Today.AddYears(MAXIMUM_HISTORY_IN_YEARS) || Middleware.Interfaces.FenveDex.StatisticsRequestedDate > DateTime.Today)
                    {
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Warn_1, $"{nameof(Middleware.Interfaces.FenveDex.StatisticsRequestedDate)} '{Middleware.Interfaces.FenveDex.StatisticsRequestedDate:dd-MM-yyyy}' dient tussen '{DateTime.Today.AddYears(MAXIMUM_HISTORY_IN_YEARS):dd-MM-yyyy}' en '{DateTime.Today:dd-MM-yyyy}' te liggen.");
                        return;
                    }
                    // Everything inside this callback runs when the scheduler grants write
                    // priority, so the pending bit is added only when the sending sequence is
                    // about to start.
                    Services.NetworkScheduler.RequestCallback((sender, id) =>
                    {
                        // The detail level selects one usage bit that is OR-ed into any bits still
                        // pending. An unsupported level adds nothing, and UpdateStatisticsData
                        // then sends whatever was already pending, or completes the id if nothing
                        // is.
                        switch (Middleware.Interfaces.FenveDex.StatisticsDetailLevel)
                        {
                            case Interfaces.StatisticsDetailLevel.Day:
                                statisticsDataUpdate |= StatisticsData.DayUsage;
                                break;
                            case Interfaces.StatisticsDetailLevel.Month:
                                statisticsDataUpdate |= StatisticsData.MonthUsage;
                                break;
                            case Interfaces.StatisticsDetailLevel.Year:
                                statisticsDataUpdate |= StatisticsData.YearUsage;
                                break;
                            case Interfaces.StatisticsDetailLevel.Decade:
                                statisticsDataUpdate |= StatisticsData.DecadeUsage;
                                break;
                            default:
                                Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Warn_1, $"{nameof(Middleware.Interfaces.FenveDex.StatisticsDetailLevel)} '{Middleware.Interfaces.FenveDex.StatisticsDetailLevel}' wordt niet ondersteund.");
                                break;
                        }
                        // Interface properties are changed on the main thread; this is only
                        // queued, so it may run after the first frame below has been written.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            // At decade level both date navigation buttons are disabled.
                            if (Middleware.Interfaces.FenveDex.StatisticsDetailLevel == Interfaces.StatisticsDetailLevel.Decade)
                            {
                                Middleware.Interfaces.FenveDex.IsStatisticsRequestedDateDecreaseAvailable = false;
                                Middleware.Interfaces.FenveDex.IsStatisticsRequestedDateIncreaseAvailable = false;
                            }
                            else
                            {
                                // A step of one month back or forward is offered only if the
                                // shifted date stays inside the allowed window. For example, when
                                // the requested date lies in the current month, AddMonths(1) falls
                                // after today, so increase becomes unavailable.
                                Middleware.Interfaces.FenveDex.IsStatisticsRequestedDateDecreaseAvailable = Middleware.Interfaces.FenveDex.StatisticsRequestedDate.AddMonths(-1) >= DateTime.Today.AddYears(MAXIMUM_HISTORY_IN_YEARS) && Middleware.Interfaces.FenveDex.StatisticsRequestedDate.AddMonths(-1) <= DateTime.Today;
                                Middleware.Interfaces.FenveDex.IsStatisticsRequestedDateIncreaseAvailable = Middleware.Interfaces.FenveDex.StatisticsRequestedDate.AddMonths(1) >= DateTime.Today.AddYears(MAXIMUM_HISTORY_IN_YEARS) && Middleware.Interfaces.FenveDex.StatisticsRequestedDate.AddMonths(1) <= DateTime.Today;
                            }
                            // Marks loading as in progress; it becomes Loaded when the last
                            // pending bit is cleared, or Error on a statistics timeout.
                            Middleware.Interfaces.FenveDex.StatisticsLoadingState = Interfaces.LoadingState.Loading;
                        });
                        // Starts sending with an empty series array and index 0, which the decade
                        // request uses as its year offset.
                        UpdateStatisticsData(sender, id, Array.Empty<Interfaces.Statistic[]>());
                    }, Commchannel.VirtualCommChannel.Instance.WritePrio, timeout: 10000 * 5);
                    break;
                default:
                    Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Error_1, "name = " + name);
                    break;
            }
        }

        /// <summary>
        /// Success callback of the channel write. It dispatches on the command id of the frame just
        /// received and schedules the matching decoder through Controllers.Shared.ScheduledAction,
        /// then completes the scheduler id. The next statistics request is queued later by the
        /// decoder itself.
        /// </summary>
        private void CommchannelUpdated(long id, Interfaces.Statistic[][] statisticsData = null, uint statisticsDataIndex = 0)
        {
            bool isSucceeded = false;
            if (State == State.Running)
            {
                isSucceeded = true;
                // Only response ids are accepted; request ids and unknown ids fall to the branch
                // below, which logs the raw frame bytes as hex.
                switch (Commchannel.VirtualCommChannel.Instance.Frame.Item1)
                {
                    case CommandId.CMD_CTRL_STATISTICS_SUMMARY_RSP:
                    case CommandId.CMD_CTRL_STATISTICS_DAY_RSP:
                    case CommandId.CMD_CTRL_STATISTICS_MONTH_RSP:
                    case CommandId.CMD_CTRL_STATISTICS_YEAR_RSP:
                    case CommandId.CMD_CTRL_STATISTICS_10YEAR_RSP:
                        Controllers.Shared.ScheduledAction(() => StatisticsDataUpdated(statisticsData, statisticsDataIndex));
                        break;
                    case CommandId.CMD_CTRL_ACTIVEFLUE_MAINTENANCE_RSP:
                        Controllers.Shared.ScheduledAction(ActiveFlueMaintenanceDataUpdated);
                        break;
                    case CommandId.CMD_CTRL_STATISTICS_DAY:
                    case CommandId.CMD_CTRL_STATISTICS_MONTH:
                    case CommandId.CMD_CTRL_STATISTICS_YEAR:
                    case CommandId.CMD_CTRL_STATISTICS_10YEAR:
                    default:
                        isSucceeded = false;
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Error_1, $"Data = {BitConverter.ToString(Commchannel.VirtualCommChannel.Instance.Frame.Item2.ToArray())}, {nameof(CommandId)} = 0x{(ushort)Commchannel.VirtualCommChannel.Instance.Frame.Item1:X4} wordt niet ondersteund.");
                        break;
                }
            }
            // The id is completed after a dispatched response, or when the controller is no longer
            // running; an unsupported frame while running leaves it uncompleted.
            if (isSucceeded || State != State.Running)
            {
                Services.NetworkScheduler.Complete(id);
            }
        }
        /// <summary>
        /// Chooses the initial set of summary requests and queues the first send. At dealer level
        /// or above it requests the maintenance and ODM summaries. At user level or above it
        /// requests the maintenance and fireplace summaries. Below that, a stored interface id of 3
        /// or higher requests the user and maintenance summaries, and anything else requests only
        /// the user summary.
        /// </summary>
        internal void StartUpdateStatisticData()
        {
            if (Services.GfpStorage.Settings.AccessLevel >= AccessLevel.Dealer)
            {
                statisticsDataUpdate = StatisticsData.OverallMaintenance | StatisticsData.OverallOdm;
            }
            else if (Services.GfpStorage.Settings.AccessLevel >= AccessLevel.Dealer)
            {
                statisticsDataUpdate = StatisticsData.OverallMaintenance | StatisticsData.OverallFireplace;
            }
            else if (Services.GfpStorage.Settings.AccessLevel >= AccessLevel.User)
            {
                statisticsDataUpdate = StatisticsData.OverallMaintenance | StatisticsData.OverallFireplace;
            }
            else if (Services.GfpStorage.Settings.AccessLevel >= AccessLevel.User)
            {
                statisticsDataUpdate = StatisticsData.OverallMaintenance | StatisticsData.OverallFireplace;
            }
            else if (NorvaTro.Gfp.Controllers.Gfp.Instance.StoredFp.InterfaceId >= 3)
            {
                statisticsDataUpdate = StatisticsData.OverallUser | StatisticsData.OverallMaintenance;
            }
            else
            {
                statisticsDataUpdate = StatisticsData.OverallUser;
            }
            // Sending starts through the scheduler at write priority, so it is serialized with
            // other channel traffic.
            Services.NetworkScheduler.RequestCallback((sender, id) => UpdateStatisticsData(sender, id), Commchannel.VirtualCommChannel.Instance.WritePrio, timeout: 10000 * 5);
        }

        /// <summary>
        /// Sends exactly one frame for the first pending bit, checked in this order: user,
        /// maintenance, fireplace and ODM summaries, then day, month, year and decade usage. The
        /// response path calls back here through StatisticsDataUpdated, so the bits are worked off
        /// one by one. When the controller is not running or no bits are pending, the id is
        /// completed at once.
        /// </summary>
        private void UpdateStatisticsData(object sender, long id, Interfaces.Statistic[][] statisticsData = null, uint statisticsDataIndex = 0)
        {
            if(State == State.Running && statisticsDataUpdate != 0)
            {
                DateTime requestedDate = Middleware.Interfaces.FenveDex.StatisticsRequestedDate;
                // The summary command's first argument byte selects the kind: 0x00 user, 0x01
                // maintenance, 0x02 fireplace, 0x03 ODM. The response echoes it at index 0.
                if (statisticsDataUpdate.HasFlag(StatisticsData.OverallUser))
                {
                    (CommandId commandId, byte[] args) frame = (CommandId.CMD_CTRL_STATISTICS_SUMMARY, new byte[] { 0x00, 0x00 });
                    VirtualCommChannelRequest(id, frame);
                }
                else if (statisticsDataUpdate.HasFlag(StatisticsData.OverallMaintenance))
                {
                    (CommandId commandId, byte[] args) frame = (CommandId.CMD_CTRL_STATISTICS_SUMMARY, new byte[] { 0x01, 0x00 });
                    VirtualCommChannelRequest(id, frame);
                }
                else if (statisticsDataUpdate.HasFlag(StatisticsData.OverallFireplace))
                {
                    (CommandId commandId, byte[] args) frame = (CommandId.CMD_CTRL_STATISTICS_SUMMARY, new byte[] { 0x02, 0x00 });
                    VirtualCommChannelRequest(id, frame);
                }
                else if (statisticsDataUpdate.HasFlag(StatisticsData.OverallOdm))
                {
                    (CommandId commandId, byte[] args) frame = (CommandId.CMD_CTRL_STATISTICS_SUMMARY, new byte[] { 0x03, 0x00 });
                    VirtualCommChannelRequest(id, frame);
                }
                else if (statisticsDataUpdate.HasFlag(StatisticsData.DayUsage))
                {
                    (CommandId commandId, byte[] args) frame = (CommandId.CMD_CTRL_STATISTICS_DAY, new byte[] { (byte)(requestedDate.Year % 100), (byte)requestedDate.Month });
                    VirtualCommChannelRequest(id, frame);
                }
                else if (statisticsDataUpdate.HasFlag(StatisticsData.MonthUsage))
                {
                    (CommandId commandId, byte[] args) frame = (CommandId.CMD_CTRL_STATISTICS_MONTH, new byte[] { (byte)(requestedDate.Year % 100), (byte)requestedDate.Month });
                    VirtualCommChannelRequest(id, frame);
                }
                else if (statisticsDataUpdate.HasFlag(StatisticsData.YearUsage))
                {
                    (CommandId commandId, byte[] args) frame = (CommandId.CMD_CTRL_STATISTICS_YEAR, new byte[] { (byte)(requestedDate.Year % 100), (byte)(requestedDate.Month) });
                    VirtualCommChannelRequest(id, frame);
                }
                else if (statisticsDataUpdate.HasFlag(StatisticsData.DecadeUsage))
                {
                    // The decade request shifts the requested date back by statisticsDataIndex
                    // years; with index 0 the requested year itself is sent.
                    requestedDate = Middleware.Interfaces.FenveDex.StatisticsRequestedDate.AddYears(-(int)statisticsDataIndex);
                    (CommandId commandId, byte[] args) frame = (CommandId.CMD_CTRL_STATISTICS_10YEAR, new byte[] { (byte)(requestedDate.Year % 100), (byte)(requestedDate.Month) });
                    // Only the decade request forwards the series array and index, so they reach
                    // the decoder and the next request unchanged.
                    VirtualCommChannelRequest(id, frame, statisticsData, statisticsDataIndex);
                }
            }
            else
            {
                // Completing here frees the scheduler slot when nothing is sent, because no write
                // callback will complete it later.
                Services.NetworkScheduler.Complete(id);
            }
        }

        /// <summary>
        /// Decodes the last received frame by response id, pushes the values to properties or to
        /// the interface object, and clears the handled bit. It then queues the next request, or
        /// marks loading as Loaded when no bits remain. Payload values start at offset 2, after the
        /// two echoed argument bytes.
        /// </summary>
        private void StatisticsDataUpdated(Interfaces.Statistic[][] statisticsData = null, uint statisticsDataIndex = 0)
        {
            var frame = virtualCommChannelDrv.Frame;
            switch (frame.Item1)
            {
                case CommandId.CMD_CTRL_STATISTICS_SUMMARY_RSP:
                    // Index 0 echoes the selector sent in the request; 0x01 is the maintenance
                    // summary, and every other selector is decoded as overall totals.
                    if (frame.Item2.ElementAt(0) == 0x01)
                    {
                        // Four consecutive uint32 values follow from offset 2: power at 2, burning
                        // time at 6, standby time at 10 (only logged) and controller-on time at
                        // 14.
                        double maintenancePower = Controllers.Shared.GetUint32(frame.Item2, 2);
                        if (NorvaTro.Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
                        {
                            // For electric fireplaces the raw power is divided by 10 and then
                            // rounded; for example, raw 1235 becomes 123.5, which Math.Round
                            // (round half to even) turns into 124.
                            maintenancePower /= 10;
                        }
                        MaintenanceTotalPower.SetReceivedValue((uint)Math.Round(maintenancePower));
                        var maintenanceBurnertime = Controllers.Shared.GetUint32(frame.Item2, 2 + sizeof(uint));
                        MaintenanceTotalBurningTime.SetReceivedValue(maintenanceBurnertime);
                        var maintenanceTotalStandbyTime = Controllers.Shared.GetUint32(frame.Item2, 2 + sizeof(uint) + sizeof(uint));
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Info_1, $"{nameof(maintenanceTotalStandbyTime)} '{maintenanceTotalStandbyTime}'");
                        MaintenanceTotalControllerOnTime.SetReceivedValue(Controllers.Shared.GetUint32(frame.Item2, 2 + sizeof(uint) + sizeof(uint) + sizeof(uint)));
                        // Remaining hours are the maintenance interval minus the hours burned,
                        // floored at 0. For example, an interval of 500 with 320 burned gives 180,
                        // and 600 burned gives 0. Without an interval the value is set to null.
                        if (NorvaTro.Gfp.Controllers.Gfp.Instance.Fireplace.MaintenanceBurningHours.HasValue)
                        {
                            if (NorvaTro.Gfp.Controllers.Gfp.Instance.Fireplace.MaintenanceBurningHours.Value > maintenanceBurnertime)
                            {
                                NorvaTro.Gfp.Controllers.Gfp.Instance.Fireplace.MaintenanceRemainingBurningHours.SetReceivedValue(NorvaTro.Gfp.Controllers.Gfp.Instance.Fireplace.MaintenanceBurningHours.Value - maintenanceBurnertime);
                            }
                            else
                            {
                                NorvaTro.Gfp.Controllers.Gfp.Instance.Fireplace.MaintenanceRemainingBurningHours.SetReceivedValue(0);
                            }
                        }
                        else
                        {
                            NorvaTro.Gfp.Controllers.Gfp.Instance.Fireplace.MaintenanceRemainingBurningHours.SetReceivedValue(null, false);
                        }
                        // Masks with every other flag, which clears only OverallMaintenance.
                        statisticsDataUpdate &= (StatisticsData.OverallUser | StatisticsData.OverallFireplace | StatisticsData.OverallOdm | StatisticsData.DayUsage | StatisticsData.MonthUsage | StatisticsData.YearUsage | StatisticsData.DecadeUsage);
                    }
                    else
                    {
                        double power = Controllers.Shared.GetUint32(frame.Item2, 2);
                        if (NorvaTro.Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
                        {
                            power /= 10;
                        }
                        TotalPower.SetReceivedValue((uint)Math.Round(power));
                        TotalBurningTime.SetReceivedValue(Controllers.Shared.GetUint32(frame.Item2, 2 + sizeof(uint)));
                        var totalStandbyTime = Controllers.Shared.GetUint32(frame.Item2, 2 + sizeof(uint) + sizeof(uint));
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Info_1, $"{nameof(totalStandbyTime)} '{totalStandbyTime}'");
                        TotalControllerOnTime.SetReceivedValue(Controllers.Shared.GetUint32(frame.Item2, 2 + sizeof(uint) + sizeof(uint) + sizeof(uint)));
                        // Together these three masks clear OverallUser, OverallFireplace and
                        // OverallOdm, so a single non-maintenance summary response ends all three
                        // pending summary kinds.
                        statisticsDataUpdate &= (StatisticsData.OverallMaintenance | StatisticsData.OverallFireplace | StatisticsData.OverallOdm | StatisticsData.DayUsage | StatisticsData.MonthUsage | StatisticsData.YearUsage | StatisticsData.DecadeUsage);
                        statisticsDataUpdate &= (StatisticsData.OverallUser | StatisticsData.OverallMaintenance  | StatisticsData.OverallOdm | StatisticsData.DayUsage | StatisticsData.MonthUsage | StatisticsData.YearUsage | StatisticsData.DecadeUsage);
                        statisticsDataUpdate &= (StatisticsData.OverallUser | StatisticsData.OverallMaintenance | StatisticsData.OverallFireplace | StatisticsData.DayUsage | StatisticsData.MonthUsage | StatisticsData.YearUsage | StatisticsData.DecadeUsage);
                    }
                    break;
                case CommandId.CMD_CTRL_STATISTICS_DAY_RSP:
                    // A data element other than energy is only warned about; the hourly values are
                    // still decoded as energy.
                    if (Middleware.Interfaces.FenveDex.StatisticsDataElement != Interfaces.StatisticsDataElement.EnergyConsumption)
                    {
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Warn_1, $"{nameof(Middleware.Interfaces.FenveDex.StatisticsDataElement)} '{Middleware.Interfaces.FenveDex.StatisticsDataElement}' dient '{nameof(Interfaces.StatisticsDataElement.EnergyConsumption)}' te zijn.");
                    }
                    // Twenty-four uint16 hourly values, at offsets 2, 4, … 48.
                    var dayUsage = new NorvaTro.Gfp.Interfaces.Statistic[24];
                    var timeNow = DateTime.Now;
                    var currentHour = (uint)timeNow.Hour;
                    for (int hour = 0; hour < dayUsage.Length; hour++)
                    {
                        double power = Controllers.Shared.GetUint16(frame.Item2, 2 + hour * sizeof(ushort));
                        if (NorvaTro.Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
                        {
                            power /= 10;
                        }
                        // Slot (23 − currentHour + hour) % 24 rotates the hours so that the
                        // current hour lands in the last slot and the following hour in the first.
                        // For example, at hour 14, value 14 goes to slot 23 and value 15 goes to
                        // slot 0. Labels keep the original hour number.
                        dayUsage[(24 - currentHour - 1 + hour)%24] = new NorvaTro.Gfp.Interfaces.Statistic(string.Format("{0}", hour), power);
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Info_1, $"Day: Hour={hour}, power={dayUsage[(24 - currentHour - 1 + hour) % 24]}");
                    }
                    // The day view publishes a single series, with no water series.
                    MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.FenveDex.StatisticsData = new Interfaces.Statistic[][] { dayUsage });
                    statisticsDataUpdate &= (StatisticsData.OverallUser | StatisticsData.OverallMaintenance | StatisticsData.OverallFireplace | StatisticsData.OverallOdm | StatisticsData.MonthUsage | StatisticsData.YearUsage | StatisticsData.DecadeUsage);
                    break;
                case CommandId.CMD_CTRL_STATISTICS_MONTH_RSP:
                    // If the echoed year or month differs from the requested date, the requested
                    // date is replaced on the main thread with the first day of the echoed year
                    // and month (month 0 becomes 1). The log still reads the old value because the
                    // replacement is only queued.
                    if (virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(0) != Middleware.Interfaces.FenveDex.StatisticsRequestedDate.Year % 100)
                    {
                        MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.FenveDex.StatisticsRequestedDate = new DateTime(2000 + virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(0), virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(1) > 0 ? virtualCommChannelDrv.Frame.Item2.ElementAt(1) : 1, 1));
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Error_1, $"{nameof(VirtualCommChannel)} {nameof(virtualCommChannelDrv.Frame)} Data op index 0 is '{virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(0)}'. Verwachting: {Middleware.Interfaces.FenveDex.StatisticsRequestedDate.Year % 100}");
                    }
                    if (virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(1) != Middleware.Interfaces.FenveDex.StatisticsRequestedDate.Month)
                    {
                        MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.FenveDex.StatisticsRequestedDate = new DateTime(2000 + virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(0), virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(1) > 0 ? virtualCommChannelDrv.Frame.Item2.ElementAt(1) : 1, 1));
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Error_1, $"{nameof(VirtualCommChannel)} {nameof(virtualCommChannelDrv.Frame)} Data op index 1 is '{virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(1)}'. Verwachting: {Middleware.Interfaces.FenveDex.StatisticsRequestedDate.Month}");
                    }
                    // Thirty-one day records of 4 bytes each: a uint16 at 2 + 4·day and a second
                    // uint16 at 4 + 4·day. Day 0 uses offsets 2 and 4, and day 30 uses 122 and
                    // 124.
                    var monthUsage = new NorvaTro.Gfp.Interfaces.Statistic[31];
                    var monthUsageWater = new NorvaTro.Gfp.Interfaces.Statistic[31];
                    for (int day = 0; day < monthUsage.Length; day++)
                    {
                        switch (Middleware.Interfaces.FenveDex.StatisticsDataElement)
                        {
                            case Interfaces.StatisticsDataElement.EnergyConsumption:
                                double power = Controllers.Shared.GetUint16(frame.Item2, 2 + day * sizeof(ushort) * 2);
                                if (NorvaTro.Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
                                {
                                    power /= 10;
                                }
                                monthUsage[day] = new NorvaTro.Gfp.Interfaces.Statistic(string.Format("{0}", day + 1), power);
                                if (NorvaTro.Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
                                {
                                    // Only electric fireplaces fill the second series, using the
                                    // second word divided by 100.0; otherwise its entries stay
                                    // null while the array is still published.
                                    monthUsageWater[day] = new NorvaTro.Gfp.Interfaces.Statistic(string.Format("{0}", day + 1), Controllers.Shared.GetUint16(frame.Item2, 4 + day * sizeof(ushort) * 2) / 100.0);
                                    Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Info_1, $"Month: Day={day + 1}, water={monthUsageWater[day]}");
                                }
                                break;
                            case Interfaces.StatisticsDataElement.RunningHours:
                                // Running hours are read with GetUint8 at the second word's
                                // offset, so only one byte of that word is used.
                                monthUsage[day] = new NorvaTro.Gfp.Interfaces.Statistic(string.Format("{0}", day + 1), Controllers.Shared.GetUint8(frame.Item2, 4 + day * sizeof(ushort) * 2));
                                break;
                            default:
                                Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Warn_1, $"{nameof(Middleware.Interfaces.FenveDex.StatisticsDataElement)} '{Middleware.Interfaces.FenveDex.StatisticsDataElement}' wordt niet ondersteund.");
                                break;
                        }
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Info_1, $"Month: Day={day + 1}, power={monthUsage[day]}");
                    }
                    // Publishes the usage series and the second series together as a jagged array,
                    // usage first.
                    MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.FenveDex.StatisticsData = new Interfaces.Statistic[][] { monthUsage, monthUsageWater});
                    statisticsDataUpdate &= (StatisticsData.OverallUser | StatisticsData.OverallMaintenance | StatisticsData.OverallFireplace | StatisticsData.OverallOdm | StatisticsData.DayUsage | StatisticsData.YearUsage | StatisticsData.DecadeUsage);
                    break;
                case CommandId.CMD_CTRL_STATISTICS_YEAR_RSP:
                    // On a year mismatch the requested date is reset to January 1 of the echoed
                    // year; the month is not checked at this level.
                    if (virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(0) != Middleware.Interfaces.FenveDex.StatisticsRequestedDate.Year % 100)
                    {
                        MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.FenveDex.StatisticsRequestedDate = new DateTime(2000 + virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(0),  1, 1));
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Error_1, $"{nameof(VirtualCommChannel)} {nameof(virtualCommChannelDrv.Frame)} Data op index 0 is '{virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(0)}'. Verwachting: {Middleware.Interfaces.FenveDex.StatisticsRequestedDate.Year % 100}");
                    }
                    // Twelve month records with the same 4-byte layout as the month view: a uint16
                    // at 2 + 4·month and one at 4 + 4·month.
                    var yearUsage = new NorvaTro.Gfp.Interfaces.Statistic[12];
                    var yearUsageWater = new NorvaTro.Gfp.Interfaces.Statistic[12];
                    for (int month = 0; month < yearUsage.Length; month++)
                    {
                        // The label is the UI culture's month name, title-cased and cut to its
                        // first three characters when longer. Only indices 0 to 11 of MonthNames
                        // are used.
                        var monthNameFirstCharacter = Thread.CurrentThread.CurrentUICulture.TextInfo.ToTitleCase(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.MonthNames[month]);
                        switch (Middleware.Interfaces.FenveDex.StatisticsDataElement)
                        {
                            case Interfaces.StatisticsDataElement.EnergyConsumption:
                                double power = Controllers.Shared.GetUint16(frame.Item2, 2 + month * sizeof(ushort) * 2);
                                if (NorvaTro.Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
                                {
                                    power /= 10;
                                }
                                yearUsage[month] = new NorvaTro.Gfp.Interfaces.Statistic(monthNameFirstCharacter.Length > 3 ? monthNameFirstCharacter.Substring(0, 3) : monthNameFirstCharacter, power);
                                if (NorvaTro.Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
                                {
                                    yearUsageWater[month] = new NorvaTro.Gfp.Interfaces.Statistic(monthNameFirstCharacter.Length > 3 ? monthNameFirstCharacter.Substring(0, 3) : monthNameFirstCharacter, Controllers.Shared.GetUint16(frame.Item2, 4 + month * sizeof(ushort) * 2) / 100.0);
                                    Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Info_1, $"Year: Month={month + 1}, water={yearUsageWater[month]}");
                                }
                                break;
                            case Interfaces.StatisticsDataElement.RunningHours:
                                // Unlike the month view, running hours here read the full uint16
                                // at the second word's offset.
                                yearUsage[month] = new NorvaTro.Gfp.Interfaces.Statistic(monthNameFirstCharacter.Length > 3 ? monthNameFirstCharacter.Substring(0, 3) : monthNameFirstCharacter, Controllers.Shared.GetUint16(frame.Item2, 4 + month * sizeof(ushort) * 2));
                                break;
                            default:
                                Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Warn_1, $"{nameof(Middleware.Interfaces.FenveDex.StatisticsDataElement)} '{Middleware.Interfaces.FenveDex.StatisticsDataElement}' wordt niet ondersteund.");
                                break;
                        }
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Info_1, $"Year: Month={month + 1}, power={yearUsage[month]}");
                    }
                    MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.FenveDex.StatisticsData = new Interfaces.Statistic[][] { yearUsage, yearUsageWater });
                    statisticsDataUpdate &= (StatisticsData.OverallUser | StatisticsData.OverallMaintenance | StatisticsData.OverallFireplace | StatisticsData.OverallOdm | StatisticsData.DayUsage | StatisticsData.MonthUsage | StatisticsData.DecadeUsage);
                    break;
                case CommandId.CMD_CTRL_STATISTICS_10YEAR_RSP:
                    if (virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(0) != Middleware.Interfaces.FenveDex.StatisticsRequestedDate.Year % 100)
                    {
                        MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.FenveDex.StatisticsRequestedDate = new DateTime(2000 + virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(0), 1, 1));
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Error_1, $"{nameof(VirtualCommChannel)} {nameof(virtualCommChannelDrv.Frame)} Data op index 0 is '{virtualCommChannelDrv.Frame.Item2.ElementAtOrDefault(0)}'. Verwachting: {Middleware.Interfaces.FenveDex.StatisticsRequestedDate.Year % 100}");
                    }
                    // Ten year records of 6 bytes: a uint32 at 2 + 6·year and a uint16 at 6 +
                    // 6·year. Index 9 therefore reads offsets 56 and 60.
                    var decadeUsage = new NorvaTro.Gfp.Interfaces.Statistic[10];
                    var decadeUsageWater = new NorvaTro.Gfp.Interfaces.Statistic[10];
                    for(int year = 0; year < decadeUsage.Length; year++)
                    {
                        // Each label is the requested year shifted by (year − 9), so index 0 is
                        // nine years before the requested year and index 9 is the requested year
                        // itself.
                        string decadeNumber = string.Format("{0}", Middleware.Interfaces.FenveDex.StatisticsRequestedDate.AddYears(year - decadeUsage.Length + 1).Year);
                        switch (Middleware.Interfaces.FenveDex.StatisticsDataElement)
                        {
                            case Interfaces.StatisticsDataElement.EnergyConsumption:
                                // The decade energy value is stored as read, without the electric
                                // divide by 10 used in the other views.
                                decadeUsage[year] = new NorvaTro.Gfp.Interfaces.Statistic(decadeNumber, Controllers.Shared.GetUint32(frame.Item2, 2 + year * (sizeof(uint) + sizeof(ushort))));
                                if (NorvaTro.Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
                                {
                                    decadeUsageWater[year] = new NorvaTro.Gfp.Interfaces.Statistic(decadeNumber, Controllers.Shared.GetUint16(frame.Item2, 6 + year * (sizeof(uint) + sizeof(ushort))));
                                    Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Info_1, $"Decade: Year={year}, water={decadeUsageWater[year]}");
                                }
                                break;
                            case Interfaces.StatisticsDataElement.RunningHours:
                                decadeUsage[year] = new NorvaTro.Gfp.Interfaces.Statistic(decadeNumber, Controllers.Shared.GetUint16(frame.Item2, 6 + year * (sizeof(uint) + sizeof(ushort))));
                                break;
                            default:
                                Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Warn_1, $"{nameof(Middleware.Interfaces.FenveDex.StatisticsDataElement)} '{Middleware.Interfaces.FenveDex.StatisticsDataElement}' wordt niet ondersteund.");
                                break;
                        }
                        Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Info_1, $"Decade: Year={year}, power={decadeUsage[year]}");
                    }
                    MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.FenveDex.StatisticsData = new Interfaces.Statistic[][] { decadeUsage, decadeUsageWater });
                    statisticsDataUpdate &= (StatisticsData.OverallUser | StatisticsData.OverallMaintenance | StatisticsData.OverallFireplace | StatisticsData.OverallOdm | StatisticsData.DayUsage | StatisticsData.MonthUsage | StatisticsData.YearUsage);
                    break;
                default:
                    Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Warn_1, $"{nameof(Middleware.Interfaces.FenveDex.StatisticsDetailLevel)} '{Middleware.Interfaces.FenveDex.StatisticsDetailLevel}' wordt niet ondersteund.");
                    break;
            }
            // Continues the chain: if bits remain, the next request is queued with the same series
            // array and index; when none remain, loading is marked Loaded on the main thread.
            if (statisticsDataUpdate != 0)
            {
                Services.NetworkScheduler.RequestCallback((sender, id) => UpdateStatisticsData(sender, id, statisticsData, statisticsDataIndex), virtualCommChannelDrv.WritePrio, timeout: 10000 * 5);
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.FenveDex.StatisticsLoadingState = LoadingState.Loaded);
            }
        }
        /// <summary>
        /// Decodes the active flue maintenance response into the running-hours value on the
        /// interface object, and flags the data as actual only when the payload has the expected 16
        /// bytes.
        /// </summary>
        private void ActiveFlueMaintenanceDataUpdated()
        {
            var activeFlueMaintenanceData = Commchannel.VirtualCommChannel.Instance.Frame.Item2.ToArray();
            if (activeFlueMaintenanceData.Length == COMMAND_ACTIVEFLUE_MAINTENANCE_LENGTH)
            {
                // A uint32 is read at offset 2 and then cast to ushort, which keeps only its low
                // 16 bits.
                uint runningHours = (ushort)Controllers.Shared.GetUint32(activeFlueMaintenanceData, 2);
                Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Info_1, $"{nameof(runningHours)} = {runningHours}");
                Middleware.Interfaces.FenveDex.StatisticsActiveFlueRunningHours = runningHours;
                Middleware.Interfaces.FenveDex.IsStatisticsActiveFlueDataActual = true;
            }
            else
            {
                Middleware.Interfaces.FenveDex.IsStatisticsActiveFlueDataActual = false;
                Logging.Log(this, 1, 0, $"{Onbekend}", LogLevel.Warn_1, $"Fout in response lengte {nameof(activeFlueMaintenanceData)} = {activeFlueMaintenanceData.Length}. Verwachtte = {COMMAND_ACTIVEFLUE_MAINTENANCE_LENGTH}.");
            }
        }

        /// <summary>
        /// Sends one frame and returns without waiting for the response. The id is completed by the
        /// timeout callback, by CommchannelUpdated, or here directly when the controller is not
        /// running or CheckConnection fails.
        /// </summary>
        private async void VirtualCommChannelRequest(long id, (CommandId commandId, IEnumerable<byte> args) frame, Interfaces.Statistic[][] statisticsData = null, uint statisticsDataIndex = 0)
        {
            if (State == State.Running && CheckConnection())
            {
                // The series array and index are captured in the success callback so they pass
                // through to the decoder and then to the next request.
                await virtualCommChannelDrv.Write(frame, () => VirtualCommChannelTimeout(id), () => CommchannelUpdated(id, statisticsData , statisticsDataIndex));
            }
            else
            {
                Services.NetworkScheduler.Complete(id);
                Logging.Log(string.Empty, 1, 0, $"{Onbekend}", LogLevel.Error_1, $"De '{nameof(State)}' dient '{nameof(State.Running)}' te zijn, maar is '{State}'.");
            }
        }

        /// <summary>
        /// Runs when a write gets no response in time. The id is completed first, so the scheduler
        /// can continue whatever the controller state is.
        /// </summary>
        private void VirtualCommChannelTimeout(long id)
        {
            Services.NetworkScheduler.Complete(id);
            if (State == State.Running)
            {
                // Any timed-out statistics command sets the loading state to Error; the pending
                // bits are left as they are, so nothing further is queued on this path.
                switch (virtualCommChannelDrv.CommandInProgress)
                {
                    case CommandId.CMD_CTRL_STATISTICS_SUMMARY:
                    case CommandId.CMD_CTRL_STATISTICS_DAY:
                    case CommandId.CMD_CTRL_STATISTICS_MONTH:
                    case CommandId.CMD_CTRL_STATISTICS_YEAR:
                    case CommandId.CMD_CTRL_STATISTICS_10YEAR:
                        MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.FenveDex.StatisticsLoadingState = LoadingState.Error);
                        break;
                    case CommandId.CMD_CTRL_ACTIVEFLUE_MAINTENANCE_RSP:
                        Middleware.Interfaces.FenveDex.IsStatisticsActiveFlueDataActual = false;
                        break;
                    default:
                        // Commands not listed above are only logged with a warning.
                        Logging.Log(string.Empty, 1, 0, $"{Onbekend}", LogLevel.Warn_1, $"De '{nameof(virtualCommChannelDrv.CommandInProgress)}' dient te beginnen met 'CMD_CTRL_STATISTICS', maar is '{virtualCommChannelDrv.CommandInProgress}'.");
                        break;
                }
            }
            else
            {
                Logging.Log(string.Empty, 1, 0, $"{Onbekend}", LogLevel.Error_1, $"De '{nameof(State)}' dient '{nameof(State.Running)}' te zijn, maar is '{State}'.");
            }
        }

#endregion

    }
}
