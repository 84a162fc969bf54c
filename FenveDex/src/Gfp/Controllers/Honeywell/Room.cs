/*
 * Runs the room-climate side of a controller. The constructor builds read-only measurement
 * properties, writable offset and limit properties, three characteristic drivers and a stopped
 * poll timer. Driver callbacks queue handlers through Shared.ScheduledAction, and those handlers
 * copy driver values into the properties. When a property changes, UpdateRequest queues a write on
 * the driver that owns it. Live readings, hourly history and diagnostics are requested as frames
 * over VirtualCommChannel through NetworkScheduler, and each response handler reads the shared
 * Frame, checks State == Running and calls NetworkScheduler.Complete for its scheduler id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using NorvaTro.Gfp.Services;
using NorvaTro.Gfp.Design;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    internal class Room : NorvaTro.Gfp.Controllers.Room
    {
        /// <summary>
        /// Period of the live-data poll in milliseconds, passed as the timer period in
        /// StartController.
        /// </summary>
        const uint RoomsensorAutoUpdateInterval = 5000;
        /// <summary>
        /// Created stopped in the constructor, started with due time 0 in StartController and
        /// halted with -1, -1 in StopController.
        /// </summary>
        readonly Timer roomsensorAutoUpdateTimer;

        /// <summary>
        /// Driver for the room min/max characteristic; RoomMinMaxUpdated reads it and writes for
        /// MaxRoomTemperature and its enable flag go through it.
        /// </summary>
        readonly RoomMinMax                 roomMinMaxDrv;
        /// <summary>
        /// Driver for the climate characteristic that supplies Temperature, Humidity, Pressure,
        /// AirQuality and their availability flags.
        /// </summary>
        readonly TempHumPressAirQ           tempHumPressAirQDrv;
        /// <summary>
        /// Driver for the calibration characteristic that holds all four offsets, so any offset
        /// change is written through this one driver.
        /// </summary>
        readonly TempHumPressAirQCalib      tempHumPressAirQCalibDrv;

        /// <summary>
        /// Static shortcut to the middleware room-sensor interface. The constructor assigns its
        /// properties, and the live-data, history and diagnose handlers write to it.
        /// </summary>
        static Interfaces.RoomSensorInterface RoomSensor => Middleware.Interfaces.RoomSensor;

        /// <summary>
        /// One slot per hour back from the current hour: index 0 is the current hour and index 719
        /// is 719 hours earlier. SensorHistoryPartialUpdate overwrites slots by the hour index that
        /// each response block carries.
        /// </summary>
        readonly RoomSensorHistoryData[] sensorHistoryData = new RoomSensorHistoryData[MSG_ROOMSENSOR_STATISTICS_MAX_QUERY_HOURS_BACK];
        /// <summary>
        /// Taken only by the SensorHistoryData getter.
        /// </summary>
        readonly object threadsafeLock = new object();

        /// <summary>
        /// Statistics request payload size; the hours-back value is written as a ushort at byte 2
        /// of it.
        /// </summary>
        const int MSG_ROOMSENSOR_STATISTICS_LENGTH = 8;
        const int MSG_ROOMSENSOR_STATISTICS_INDEX_QUERY_HOURS_BACK = 2;
        /// <summary>
        /// 720 hours (30 × 24). It sizes the history array and bounds both the requested hours-back
        /// and the hour index of each received block.
        /// </summary>
        internal const ushort MSG_ROOMSENSOR_STATISTICS_MAX_QUERY_HOURS_BACK = 720;

        /// <summary>
        /// Response bytes before the first 32-byte hourly block; the blocks start at bytes 2, 34,
        /// 66, 98, 130 and 162.
        /// </summary>
        const int MSG_ROOMSENSOR_STATISTICS_OFFSET = 2;
        const int MSG_ROOMSENSOR_STATISTICS_BLOCKS = 6;
        /// <summary>
        /// 2 + 6 × 32 = 194. A statistics response is parsed only if its length is exactly this.
        /// </summary>
        const int MSG_ROOMSENSOR_STATISTICS_RSP_LENGTH = MSG_ROOMSENSOR_STATISTICS_OFFSET + MSG_ROOMSENSOR_STATISTICS_BLOCKS * 32;
        /// <summary>
        /// Size of both the diagnose request payload and the only diagnose response length that is
        /// accepted.
        /// </summary>
        const int MSG_ROOMSENSOR_DIAGNOSE_LENGTH = 16;

        /// <summary>
        /// The order matters. Properties are created before AddDisposableProperties and drivers
        /// before AddDisposables, so both calls see non-null members. The timer exists but does not
        /// run until StartController.
        /// </summary>
        internal Room() : base()
        {
            ////////////////////////////////////////
            // Initialize GfpProperty members
            ////////////////////////////////////////

            AirQuality = new GfpProperty<double?>(nameof(AirQuality)
                                                , WriteRequest
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Writable offsets pass a signed number pair (-100, 100 here), where read-only
            // measurements pass 0, 0. A change reaches UpdateRequest and triggers a calibration
            // write.
            AirQualityOffset = new GfpProperty<double?>(nameof(AirQualityOffset)
                                                , WriteRequest
                                                , UpdateRequest
                                                , -100
                                                , 100
                                                , AccessLevel.User
                                                , false
                                                , true
                                    );
            // Read-only. Set only in TempHumPressAirQUpdated, and null when the humidity-available
            // flag is clear.
            Humidity = new GfpProperty<double?>(nameof(Humidity)
                                                , WriteRequest
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Unlike the other offsets this one is a non-nullable double, and it uses the narrower
            // pair -5, 5.
            HumidityOffset = new GfpProperty<double>(nameof(HumidityOffset)
                                                , WriteRequest
                                                , UpdateRequest
                                                , -5
                                                , 5
                                                , AccessLevel.User
                                                , false
                                                , true
                                    );
            // No write callback, so it is only ever set from received data. It mirrors the
            // temperature-available flag in TempHumPressAirQUpdated.
            IsTemperatureUpToDate = new GfpProperty<bool>("IsTemperatureUpToDate"
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // The default of 31 lies inside the 20 to 40 pair. Edits are written through
            // roomMinMaxDrv.
            MaxRoomTemperature = new GfpProperty<double?>(nameof(MaxRoomTemperature)
                                                , WriteRequest
                                                , UpdateRequest
                                                , 20
                                                , 40
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { DefaultValue = 31 };
            // Besides being its own property, the received enable flag is also passed as the
            // second argument when MaxRoomTemperature is set in RoomMinMaxUpdated.
            MaxRoomTemperatureEnable = new GfpProperty<bool?>(nameof(MaxRoomTemperatureEnable)
                                                , WriteRequest
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    );
            // Read-only. Null when the pressure-available flag is clear.
            Pressure = new GfpProperty<double?>(nameof(Pressure)
                                                , WriteRequest
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // One of the four offsets whose change is routed to tempHumPressAirQCalibDrv in
            // UpdateRequest.
            PressureOffset = new GfpProperty<double?>(nameof(PressureOffset)
                                                , WriteRequest
                                                , UpdateRequest
                                                , -100
                                                , 100
                                                , AccessLevel.User
                                                , false
                                                , true
                                    );
            // Read-only. Null when the temperature-available flag is clear. It comes from the GATT
            // climate driver, not from the live-data frame that fills RoomSensor.AbsTemperature.
            Temperature = new GfpProperty<double?>(nameof(Temperature)
                                                , WriteRequest
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Temperature offset with the pair -3, 3. A change to it is written through the
            // calibration driver.
            TemperatureOffset = new GfpProperty<double?>(nameof(TemperatureOffset)
                                                , WriteRequest
                                                , UpdateRequest
                                                , -3
                                                , 3
                                                , AccessLevel.User
                                                , false
                                                , true
                                    );
            // From here on the properties are assigned on the shared RoomSensor interface rather
            // than on this controller, so each Room instance sets them again. None has a write
            // callback: all of them are filled only by RoomsensorActualdataUpdated.
            RoomSensor.AbsTemperature = new GfpProperty<double>(nameof(RoomSensor.AbsTemperature)
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Set from bytes 4–5 of the live-data frame divided by 100.
            RoomSensor.RelHumidity = new GfpProperty<double>(nameof(RoomSensor.RelHumidity)
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Set from bytes 6–7 of the live-data frame divided by 10.
            RoomSensor.AbsPressure = new GfpProperty<double>(nameof(RoomSensor.AbsPressure)
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Raw bytes 8–9 of the live-data frame, with no scaling.
            RoomSensor.AbsAirQualityIndex = new GfpProperty<uint>(nameof(RoomSensor.AbsAirQualityIndex)
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // The lower 14 bits of bytes 10–11 of the live-data frame. The top two bits of byte 10
            // go to Accuracy instead.
            RoomSensor.RelAirQualityIndex = new GfpProperty<uint>(nameof(RoomSensor.RelAirQualityIndex)
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Range 0–3, taken from the top two bits of byte 10. A value below 2 sets
            // RoomSensor.IsCalibrating.
            RoomSensor.Accuracy = new GfpProperty<uint>(nameof(RoomSensor.Accuracy)
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Bytes 12–13 of the live-data frame divided by 10.
            RoomSensor.CO2 = new GfpProperty<double>(nameof(RoomSensor.CO2)
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Bytes 14–15 of the live-data frame divided by 10.
            RoomSensor.VOC = new GfpProperty<double>(nameof(RoomSensor.VOC)
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Bytes 16–17 of the live-data frame divided by 10.
            RoomSensor.LightIntensity = new GfpProperty<double>(nameof(RoomSensor.LightIntensity)
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };
            // Raw bytes 18–19 of the live-data frame.
            RoomSensor.DetectionCounter = new GfpProperty<uint>(nameof(RoomSensor.DetectionCounter)
                                                , null
                                                , UpdateRequest
                                                , 0
                                                , 0
                                                , AccessLevel.User
                                                , false
                                                , true
                                    ) { ReadOnly = true };

            ////////////////////////////////////////
            // Add all disposable GfpProperty members
            ////////////////////////////////////////
            AddDisposableProperties();

            ////////////////////////////////////////
            // Initialize NetworkDriver members
            ////////////////////////////////////////
            tempHumPressAirQDrv = new TempHumPressAirQ(GattTable.RoomService
                                                    , GattTable.ClimateStruct
                                                    , () => { Shared.ScheduledAction(TempHumPressAirQUpdated); }
                                                    , SchedulerPriority.Prio_20);
            // Like the climate driver above, the callback does no parsing itself. It queues the
            // matching handler through Shared.ScheduledAction, with Prio_50 here and Prio_20 for
            // the climate driver.
            roomMinMaxDrv = new RoomMinMax(GattTable.RoomService
                                                    , GattTable.RoomMinMaxStruct
                                                    , () => { Shared.ScheduledAction(RoomMinMaxUpdated); }
                                                    , SchedulerPriority.Prio_50);
            // The calibration driver's callback queues TempHumPressAirQCalibUpdated, which copies
            // all four offsets back into their properties.
            tempHumPressAirQCalibDrv = new TempHumPressAirQCalib(GattTable.RoomService
                                                    , GattTable.ClimateCalibration
                                                    , () => { Shared.ScheduledAction(TempHumPressAirQCalibUpdated); }
                                                    , SchedulerPriority.Prio_50);

            ////////////////////////////////////////
            // Add all disposable NetworkDriver members
            ////////////////////////////////////////
            AddDisposables(tempHumPressAirQDrv
                        , roomMinMaxDrv
                        , tempHumPressAirQCalibDrv
                        );

            ////////////////////////////////////////
            // Initialize TimerCallback members
            ////////////////////////////////////////
            IsRoomsensorAutoUpdate = false;
            // The single-argument Timer constructor leaves the timer stopped, so nothing fires
            // before StartController. Ticks only queue RequestRoomsensorActualdata through the
            // scheduler. Because IsRoomsensorAutoUpdate starts false, ticks send nothing until
            // something sets it true.
            roomsensorAutoUpdateTimer = new Timer((_) => { Shared.ScheduledAction(RequestRoomsensorActualdata); });

            ////////////////////////////////////////
            // Initialize Local members
            ////////////////////////////////////////
            DateTime now      = DateTime.Today;
            // Today's midnight plus the current hour gives the start of the current hour. At 14:37
            // itemDate is today 14:00.
            DateTime itemDate = now.AddHours(DateTime.Now.Hour);

            // Pre-fills every slot with only its Time. For example, slot 0 is 14:00 today and slot
            // 24 is 14:00 yesterday, and all other fields stay at their defaults until a
            // statistics response overwrites the slot.
            for (int i = 0; i < MSG_ROOMSENSOR_STATISTICS_MAX_QUERY_HOURS_BACK; i++)
            {
                sensorHistoryData[i] = new RoomSensorHistoryData()
                {
                    Time = itemDate.AddHours(-i)
                };
            }
        }

        /// <summary>
        /// Runs base startup first. It then queues, for each driver in turn, a Register followed by
        /// a Read, so current values arrive through the driver callbacks without waiting for a
        /// device-side change.
        /// </summary>
        protected override void StartController()
        {
            base.StartController();

            Shared.RequestNetworkTransmission(this, tempHumPressAirQDrv, TransmissionType.Register);
            Shared.RequestNetworkTransmission(this, tempHumPressAirQDrv, TransmissionType.Read);
            Shared.RequestNetworkTransmission(this, roomMinMaxDrv, TransmissionType.Register);
            Shared.RequestNetworkTransmission(this, roomMinMaxDrv, TransmissionType.Read);
            Shared.RequestNetworkTransmission(this, tempHumPressAirQCalibDrv, TransmissionType.Register);
            Shared.RequestNetworkTransmission(this, tempHumPressAirQCalibDrv, TransmissionType.Read);

            // Due time 0 makes the first poll tick fire at once; later ticks fire every 5000 ms.
            roomsensorAutoUpdateTimer.Change(0, RoomsensorAutoUpdateInterval);
        }

        protected override void StopController()
        {
            // Stops polling before base shutdown so no further live-data request is queued. It
            // also marks any cached diagnose result as out of date.
            roomsensorAutoUpdateTimer.Change(-1, -1);
            RoomSensor.IsSensorDiagnoseActual = false;

            base.StopController();
        }

        /// <summary>
        /// Unsubscribes all three drivers before the base disconnect logic runs, and returns the
        /// base result unchanged.
        /// </summary>
        internal override int OnDisconnected()
        {
            Shared.CharacteristicDriverUnsubscribe(tempHumPressAirQDrv);
            Shared.CharacteristicDriverUnsubscribe(roomMinMaxDrv);
            Shared.CharacteristicDriverUnsubscribe(tempHumPressAirQCalibDrv);

            return base.OnDisconnected();
        }

        /// <summary>
        /// Invoked as the update callback of every property built above. The base call always runs,
        /// but nothing is sent unless State is Running.
        /// </summary>
        protected override void UpdateRequest(string name)
        {
            base.UpdateRequest(name);

            // When not running the change is only logged, and no driver write is queued for it.
            if (State != State.Running)
            {
                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("{0} = {1}", nameof(State), State));
                return;
            }

            switch (name)
            {
                // All four offsets live in one calibration characteristic, so a change to any one
                // of them queues a write of tempHumPressAirQCalibDrv.
                case nameof(TemperatureOffset):
                case nameof(HumidityOffset):
                case nameof(PressureOffset):
                case nameof(AirQualityOffset):
                {
                    Shared.RequestNetworkTransmission(this, tempHumPressAirQCalibDrv, TransmissionType.Write);
                }
                break;

                // The limit and its enable flag share roomMinMaxDrv, so either one triggers a
                // write of that driver.
                case nameof(MaxRoomTemperature):
                case nameof(MaxRoomTemperatureEnable):
                {
                    Shared.RequestNetworkTransmission(this, roomMinMaxDrv, TransmissionType.Write);
                }
                break;

                // Every other property name, including the read-only measurements, lands here and
                // is only logged at error level.
                default:
                    Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, "name = " + name);
                    break;
            }
        }

        /// <summary>
        /// Runs on each timer tick via the scheduler. When Running but with IsRoomsensorAutoUpdate
        /// false it returns silently; when not Running it logs at info level.
        /// </summary>
        void RequestRoomsensorActualdata()
        {
            if (State == State.Running)
            {
                if (IsRoomsensorAutoUpdate)
                {
                    // The live-data request carries an empty payload; only the command id matters.
                    var model = new ValueTuple<CommandId, IEnumerable<byte>>(CommandId.ROOMSENSOR_ACTUALDATA, new byte[] { });

                    // The scheduler supplies the id that both result actions receive. That lets
                    // RoomsensorActualdataUpdated or RoomsensorActualdataError call
                    // NetworkScheduler.Complete for this exact request.
                    NetworkScheduler.RequestCallback(async (s, id) =>
                    {
                        await VirtualCommChannel.Instance.Write
                            (   model
                            ,   new Action(() => { RoomsensorActualdataError(id); })
                            ,   new Action(() => { RoomsensorActualdataUpdated(id); })
                            );
                    }, VirtualCommChannel.Instance.WritePrio, 50000, "");
                }
            }
            else
                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Info_1, string.Format("{0} {1}", nameof(State), State));
        }

        /// <summary>
        /// Reads the enable flag once and uses it twice: as the value of MaxRoomTemperatureEnable,
        /// and as the second argument for MaxRoomTemperature. With the flag false, the temperature
        /// is still stored but paired with false.
        /// </summary>
        void RoomMinMaxUpdated()
        {
            bool isEnable = roomMinMaxDrv.MaxRoomTemperatureEnabled;

            MaxRoomTemperature.   SetReceivedValue(roomMinMaxDrv.MaxRoomTemperature(), isEnable);
            MaxRoomTemperatureEnable.SetReceivedValue(isEnable, true                 );
        }

        /// <summary>
        /// Each measurement follows the same rule. If its availability flag is set, the driver
        /// value is passed with true; otherwise null is passed with false. IsTemperatureUpToDate
        /// takes the temperature flag itself, always paired with true.
        /// </summary>
        void TempHumPressAirQUpdated()
        {
            TempHumPressAirQFlags flags = tempHumPressAirQDrv.GetFlags();

            // --- Flags mapping ---
            IsTemperatureUpToDate.SetReceivedValue(flags.HasFlag(TempHumPressAirQFlags.IsTemperatureSensorAvailable), true);
            Temperature          .SetReceivedValue(flags.HasFlag(TempHumPressAirQFlags.IsTemperatureSensorAvailable) ? tempHumPressAirQDrv.GetTempurature()  : ((double?)null), flags.HasFlag(TempHumPressAirQFlags.IsTemperatureSensorAvailable));
            Humidity             .SetReceivedValue(flags.HasFlag(TempHumPressAirQFlags.IsHumiditySensorAvailable)     ? tempHumPressAirQDrv.GetHumidity()     : ((double?)null), flags.HasFlag(TempHumPressAirQFlags.IsHumiditySensorAvailable)   );
            Pressure             .SetReceivedValue(flags.HasFlag(TempHumPressAirQFlags.IsPressureSensorAvailable)    ? tempHumPressAirQDrv.GetPressure()     : ((double?)null), flags.HasFlag(TempHumPressAirQFlags.IsPressureSensorAvailable)  );
            AirQuality           .SetReceivedValue(flags.HasFlag(TempHumPressAirQFlags.IsAirQualitySensorAvailable)  ? tempHumPressAirQDrv.GetAirQuality()  : ((double?)null), flags.HasFlag(TempHumPressAirQFlags.IsAirQualitySensorAvailable));
        }

        /// <summary>
        /// Copies all four offsets from the calibration driver, always paired with true. This also
        /// reflects a write that UpdateRequest triggered once the driver reports back.
        /// </summary>
        void TempHumPressAirQCalibUpdated()
        {
            TemperatureOffset.SetReceivedValue(tempHumPressAirQCalibDrv.GetTemperatureOffset(), true);
            HumidityOffset.   SetReceivedValue(tempHumPressAirQCalibDrv.GetHumidityOffset(),    true);
            PressureOffset.   SetReceivedValue(tempHumPressAirQCalibDrv.GetPressureOffset(),    true);
            AirQualityOffset. SetReceivedValue(tempHumPressAirQCalibDrv.GetAirQualityOffset(),  true);
        }

        /// <summary>
        /// Parses the frame last received on the shared channel. Data is applied only when State is
        /// Running, the command id is ROOMSENSOR_ACTUALDATA_RSP and at least 32 bytes are present.
        /// </summary>
        void RoomsensorActualdataUpdated(long id)
        {
            bool isCorrectResponse = false;

            if (State == State.Running)
            {
                // The flag is set before the length check. A short frame with the right id is
                // therefore still completed, only without updating any value.
                if (VirtualCommChannel.Instance.Frame.Item1 == CommandId.ROOMSENSOR_ACTUALDATA_RSP)
                {
                    isCorrectResponse = true;

                    if (VirtualCommChannel.Instance.Frame.Item2.Count() >= 32)
                    {
                        // Fixed offsets from the start of the frame. A raw signed 2150 at byte 2
                        // becomes 21.5, and a raw 10132 at byte 6 becomes 1013.2 pressure.
                        RoomSensor.AbsTemperature      .SetReceivedValue(Shared.GetInt16 (VirtualCommChannel.Instance.Frame.Item2,  2) / 100d, true);
                        RoomSensor.RelHumidity         .SetReceivedValue(Shared.GetUint16(VirtualCommChannel.Instance.Frame.Item2,  4) / 100d, true);
                        RoomSensor.AbsPressure         .SetReceivedValue(Shared.GetUint16(VirtualCommChannel.Instance.Frame.Item2,  6) /  10d, true);
                        RoomSensor.AbsAirQualityIndex  .SetReceivedValue(Shared.GetUint16(VirtualCommChannel.Instance.Frame.Item2,  8)        , true);

                        // Bytes 10 and 11 are combined high byte first and masked to 14 bits.
                        // Bytes 0xC1 0x2C give 0xC12C & 0x3FFF = 0x012C = 300.
                        ushort    relAirQualityIndexValue    = (ushort)((VirtualCommChannel.Instance.Frame.Item2.ElementAt(10) << 8 |
                                                                         VirtualCommChannel.Instance.Frame.Item2.ElementAt(11)) & 0x3fff);
                        RoomSensor.RelAirQualityIndex  .SetReceivedValue(relAirQualityIndexValue                                                     , true);

                        // Shifting byte 10 right by 6 keeps its top two bits; for 0xC1 this gives
                        // 3. These are the bits that the 0x3fff mask dropped above.
                        RoomSensor.Accuracy            .SetReceivedValue((byte)  (Shared.GetByte (VirtualCommChannel.Instance.Frame.Item2, 10) >> 6), true);
                        // Accuracy 0 or 1 counts as calibrating, and 2 or 3 does not. It must run
                        // after Accuracy is set, because it reads the property's current Value.
                        RoomSensor.IsCalibrating = RoomSensor.Accuracy.Value < 2;

                        RoomSensor.CO2                 .SetReceivedValue(Shared.GetUint16(VirtualCommChannel.Instance.Frame.Item2, 12) / 10d, true);
                        RoomSensor.VOC                 .SetReceivedValue(Shared.GetUint16(VirtualCommChannel.Instance.Frame.Item2, 14) / 10d, true);
                        RoomSensor.LightIntensity      .SetReceivedValue(Shared.GetUint16(VirtualCommChannel.Instance.Frame.Item2, 16) / 10d, true);
                        RoomSensor.DetectionCounter    .SetReceivedValue(Shared.GetUint16(VirtualCommChannel.Instance.Frame.Item2, 18)       , true);
                    }
                    else
                        Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Warn_1, string.Format("Fout in response lengte {0} = {1}. Verwacht = {2}.", "RoomsensorActualdata", VirtualCommChannel.Instance.Frame.Item2.Count(), 32));
                }
                else
                    Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("{0} = {1}, {2} = 0x{3:X4} wordt niet ondersteund. Verwacht {4} = '{5}' 0x{6:X4}", "Data", BitConverter.ToString(VirtualCommChannel.Instance.Frame.Item2.ToArray()), "CommandId", (ushort)VirtualCommChannel.Instance.Frame.Item1, nameof(CommandId), CommandId.ROOMSENSOR_ACTUALDATA_RSP, (ushort)CommandId.ROOMSENSOR_ACTUALDATA_RSP));
            }
            else
                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("De '{0}' dient '{1}' te zijn, maar is '{2}'.", nameof(State), State.Running, State));

            // Completes the scheduler entry only for a frame with the expected id. For a wrong id,
            // or when not Running, this handler only logs and does not call Complete.
            if (isCorrectResponse)
                NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// Completes the request before any state check, so a failed poll never stays pending. No
        /// sensor value changes on error.
        /// </summary>
        void RoomsensorActualdataError(long id)
        {
            NetworkScheduler.Complete(id);

            if (State != State.Running)
                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("De '{0}' dient '{1}' te zijn, maar is '{2}'.", nameof(State), State.Running, State));
        }

        /// <summary>
        /// The lock covers only reading the field. Callers receive the array itself, whose slots
        /// SensorHistoryPartialUpdate replaces as responses arrive.
        /// </summary>
        internal RoomSensorHistoryData[] SensorHistoryData
        {
            get
            {
                lock (threadsafeLock)
                {
                    return sensorHistoryData;
                }
            }
        }

        /// <summary>
        /// Requests one day of hourly history in four statistics commands spaced 6 hours apart.
        /// Each response carries six hourly blocks, which gives 24 slots in all.
        /// </summary>
        internal void RequestSensorHistory()
        {
            if (State == State.Running)
            {
                DateTime SensorHistoryRequestedDate = RoomSensor.SensorHistoryRequestedDate;

                // Hours from now back to the last tick of the requested day, rounded up. If the
                // requested date is yesterday and it is now 14:37 today, the difference is about
                // 14.6 hours, which becomes 15. The steps are then 15, 21, 27 and 33.
                int RequestedStartHour = (int)Math.Ceiling((DateTime.Now - SensorHistoryRequestedDate.AddDays(1).AddTicks(-1)).TotalHours);

                // For today the end of the day is in the future and the difference would be
                // negative, so the requests start at the current hour instead.
                if (SensorHistoryRequestedDate == DateTime.Today)
                    RequestedStartHour = 0;

                for (int hours = RequestedStartHour; hours < RequestedStartHour + 6 * 4; hours += 6)
                {
                    // A step at or beyond 720 hours is skipped and logged, while earlier steps are
                    // still sent.
                    if (hours < MSG_ROOMSENSOR_STATISTICS_MAX_QUERY_HOURS_BACK)
                    {
                        var bytes = new byte[MSG_ROOMSENSOR_STATISTICS_LENGTH];
                        Shared.SetUInt16(ref bytes, (ushort)hours, MSG_ROOMSENSOR_STATISTICS_INDEX_QUERY_HOURS_BACK);
                        var model = new ValueTuple<CommandId, IEnumerable<byte>>(CommandId.ROOMSENSOR_STATISTICS, bytes);

                        Action<long> sensorHistoryUpdate;
                        // Only the last step (start + 18) gets the final handler that raises the
                        // change notifications. If that step is skipped by the 720 check, no
                        // request carries it.
                        if (hours == RequestedStartHour + 6 * 4 - 6)
                            sensorHistoryUpdate = (id) => { SensorHistoryFinalUpdate(id); };
                        else
                            sensorHistoryUpdate = (id) => { SensorHistoryPartialUpdate(id); };

                        // The handler delegate is captured per step, so each queued write gets its
                        // own success action together with its scheduler id.
                        NetworkScheduler.RequestCallback(async (s, id) =>
                        {
                            await VirtualCommChannel.Instance.Write
                                (   model
                                ,   new Action(() => { SensorHistoryLoadingError(id); })
                                ,   new Action(() => { sensorHistoryUpdate(id); })
                                );
                        }, VirtualCommChannel.Instance.WritePrio, 50000, "");
                    }
                    else
                        Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Info_1, string.Format("Het aantal uren dat je terug wilt in de tijd dient lager dan {0} te zijn. Waarde: {1}", MSG_ROOMSENSOR_STATISTICS_MAX_QUERY_HOURS_BACK, hours));
                }
            }
            else
                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("De '{0}' dient '{1}' te zijn, maar is '{2}'.", nameof(State), State.Running, State));
        }

        /// <summary>
        /// Accepts a frame only if its id is ROOMSENSOR_STATISTICS_RSP and its length is exactly
        /// 194 bytes. Each block names its own hour index, so a block's slot comes from the data,
        /// not from the order of the request.
        /// </summary>
        void SensorHistoryPartialUpdate(long id)
        {
            bool isCorrectResponse = false;

            if (State == State.Running)
            {
                if (VirtualCommChannel.Instance.Frame.Item1 == CommandId.ROOMSENSOR_STATISTICS_RSP)
                {
                    isCorrectResponse = true;

                    if (VirtualCommChannel.Instance.Frame.Item2.Count() == MSG_ROOMSENSOR_STATISTICS_RSP_LENGTH)
                    {
                        DateTime now      = DateTime.Today;
                        DateTime itemDate = now.AddHours(DateTime.Now.Hour);

                        // The loop visits i = 2, 34, 66, 98, 130, 162, which are the six blocks.
                        // Within a block the field layout matches the live-data frame, with the
                        // hour index at the first two bytes.
                        for (int i = MSG_ROOMSENSOR_STATISTICS_OFFSET; i < MSG_ROOMSENSOR_STATISTICS_RSP_LENGTH; i += 32)
                        {
                            // Hours back from the current hour; it is both the array index and the
                            // source of the slot's Time.
                            ushort hourIndex = (ushort)VirtualCommChannel.Instance.Frame.Item2.GetUint16   (i);

                            // Indexes 720 or higher would fall outside the array, so those blocks
                            // are only logged.
                            if (hourIndex < MSG_ROOMSENSOR_STATISTICS_MAX_QUERY_HOURS_BACK)
                            {
                                // CO2, VOC and light are divided by 10 and rounded to whole
                                // numbers with Math.Round's default to-even rule: raw 4157 becomes
                                // 416, and raw 4145 gives 414.5, which becomes 414. AirQuality and
                                // Accuracy split byte 10 exactly as in the live-data handler.
                                var roomSensorHistoryData = new RoomSensorHistoryData()
                                {
                                    Time                = itemDate.AddHours(-hourIndex),
                                    Temperature         = VirtualCommChannel.Instance.Frame.Item2.GetInt16  (i +  2) / 100d,
                                    Humidity            = VirtualCommChannel.Instance.Frame.Item2.GetUint16 (i +  4) / 100d,
                                    Pressure            = VirtualCommChannel.Instance.Frame.Item2.GetUint16 (i +  6) /  10d,
                                    AirQuality          = (ushort)((VirtualCommChannel.Instance.Frame.Item2.ElementAt(i + 10) << 8 |
                                                                    VirtualCommChannel.Instance.Frame.Item2.ElementAt(i + 10 + 1)) & 0x3fff),
                                    CO2                 = (ushort)Math.Round(VirtualCommChannel.Instance.Frame.Item2.GetUint16(i + 12) / 10.0),
                                    VOC                 = (ushort)Math.Round(VirtualCommChannel.Instance.Frame.Item2.GetUint16(i + 14) / 10.0),
                                    LightIntensity      = (ushort)Math.Round(VirtualCommChannel.Instance.Frame.Item2.GetUint16(i + 16) / 10.0),
                                    DetectionCounter    = (ushort)VirtualCommChannel.Instance.Frame.Item2.GetUint16(i + 18),
                                    Accuracy            = (byte)(VirtualCommChannel.Instance.Frame.Item2.GetByte  (i + 10) >> 6)
                                };

                                // Replaces the whole slot. Time is recomputed from the current
                                // hour, so slots always line up with the moment the response is
                                // parsed.
                                sensorHistoryData[hourIndex] = roomSensorHistoryData;
                            }
                            else
                                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Info_1, string.Format("Het aantal uren dat je terug wilt in de tijd dient lager dan {0} te zijn. Waarde: {1}", MSG_ROOMSENSOR_STATISTICS_MAX_QUERY_HOURS_BACK, hourIndex));
                        }
                    }
                    else
                        Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("Fout in response lengte {0} = {1}. Verwacht = {2}.", nameof(RoomSensorHistoryData), VirtualCommChannel.Instance.Frame.Item2.Count(), MSG_ROOMSENSOR_STATISTICS_RSP_LENGTH));
                }
                else
                    Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("{0} = {1}, {2} = 0x{3:X4} wordt niet ondersteund. Verwacht {4} = '{5}' 0x{6:X4}", "Data", BitConverter.ToString(VirtualCommChannel.Instance.Frame.Item2.ToArray()), "CommandId", (ushort)VirtualCommChannel.Instance.Frame.Item1, nameof(CommandId), CommandId.ROOMSENSOR_STATISTICS_RSP, (ushort)CommandId.ROOMSENSOR_STATISTICS_RSP));
            }
            else
                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("De '{0}' dient '{1}' te zijn, maar is '{2}'.", nameof(State), State.Running, State));

            // As with live data, only a frame with the expected id is completed here.
            if (isCorrectResponse)
                NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// Runs the normal block parsing, which also completes the id when the frame matches. It
        /// then raises change notifications so that anything bound to the day view and the min/max
        /// history values reads them again.
        /// </summary>
        void SensorHistoryFinalUpdate(long id)
        {
            SensorHistoryPartialUpdate(id);

            RoomSensor.OnPropertyChanged(nameof(RoomSensor.SensorHistoryDay));

            RoomSensor.OnPropertyChanged(nameof(RoomSensor.MaxSensorHistoryTemperature));
            RoomSensor.OnPropertyChanged(nameof(RoomSensor.MaxSensorHistoryLightIntensity));
            RoomSensor.OnPropertyChanged(nameof(RoomSensor.MaxSensorHistoryDetectionCounter));
            RoomSensor.OnPropertyChanged(nameof(RoomSensor.MinSensorHistoryPressure));
            RoomSensor.OnPropertyChanged(nameof(RoomSensor.MaxSensorHistoryPressure));
        }

        /// <summary>
        /// Completes first so the scheduler is freed. Then, if still running, it sets the
        /// interface's loading-error flag, which nothing in this class clears.
        /// </summary>
        void SensorHistoryLoadingError(long id)
        {
            NetworkScheduler.Complete(id);

            if (State == State.Running)
                RoomSensor.SensorHistoryLoadingError = true;
            else
                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("De '{0}' dient '{1}' te zijn, maar is '{2}'.", nameof(State), State.Running, State));
        }

        /// <summary>
        /// Sends a 16-byte all-zero diagnose request and, like the other requests, routes the
        /// result to an update or error handler that receives the scheduler id.
        /// </summary>
        internal void UpdateSensorDiagnose()
        {
            if (State == State.Running)
            {
                var bytes = new byte[MSG_ROOMSENSOR_DIAGNOSE_LENGTH];
                var model = new ValueTuple<CommandId, IEnumerable<byte>>(CommandId.ROOMSENSOR_DIAGNOSE, bytes);

                NetworkScheduler.RequestCallback(async (s, id) =>
                {
                    await VirtualCommChannel.Instance.Write
                        (   model
                        ,   new Action(() => { SensorDiagnoseLoadingError(id); })
                        ,   new Action(() => { SensorDiagnoseUpdate(id); })
                        );
                }, VirtualCommChannel.Instance.WritePrio, 50000, "");
            }
            else
                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("De '{0}' dient '{1}' te zijn, maar is '{2}'.", nameof(State), State.Running, State));
        }

        /// <summary>
        /// Checks only the length, not the command id. Voltages are scaled by 1000, so raw 3300
        /// becomes 3.3, and the microcontroller temperature is taken raw.
        /// </summary>
        void SensorDiagnoseUpdate(long id)
        {
            if (State == State.Running)
            {
                if (VirtualCommChannel.Instance.Frame.Item2.Count() == MSG_ROOMSENSOR_DIAGNOSE_LENGTH)
                {
                    // Works on a local copy and assigns it back at the end. If SensorDiagnose is a
                    // value type, that assignment is what stores the three fields; in any case it
                    // is what makes the setter run.
                    var SensorDiagnose = RoomSensor.SensorDiagnose;
                    SensorDiagnose.Vlin                     =  VirtualCommChannel.Instance.Frame.Item2.GetUint16(2) / 1000.0;
                    SensorDiagnose.Vcc                      =  VirtualCommChannel.Instance.Frame.Item2.GetUint16(4) / 1000.0;
                    SensorDiagnose.TemperatureMicrocontroller = (int)VirtualCommChannel.Instance.Frame.Item2.GetUint16(6);
                    RoomSensor.SensorDiagnose = SensorDiagnose;

                    RoomSensor.IsSensorDiagnoseActual = true;
                }
                else
                {
                    // A wrong-length response invalidates any previously shown diagnose data as
                    // well as logging the length.
                    RoomSensor.IsSensorDiagnoseActual = false;
                    Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("Fout in response lengte {0} = {1}. Verwacht = {2}.", nameof(RoomSensorDiagnoseData), VirtualCommChannel.Instance.Frame.Item2.Count(), MSG_ROOMSENSOR_DIAGNOSE_LENGTH));
                }
            }
            else
                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("De '{0}' dient '{1}' te zijn, maar is '{2}'.", nameof(State), State.Running, State));

            // Unlike the live-data and history handlers, this one completes the request in every
            // case, whatever the state or length.
            NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// Completes first. The actual flag is cleared only while running; otherwise the state is
        /// logged, and StopController has already cleared the flag.
        /// </summary>
        void SensorDiagnoseLoadingError(long id)
        {
            NetworkScheduler.Complete(id);

            if (State == State.Running)
                RoomSensor.IsSensorDiagnoseActual = false;
            else
                Logging.Log(this, 1, 0, string.Format("{0}", Component.Onbekend), LogLevel.Error_1, string.Format("De '{0}' dient '{1}' te zijn, maar is '{2}'.", nameof(State), State.Running, State));
        }
    }
}
