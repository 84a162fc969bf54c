/*
 * Room controller for this device family. The constructor builds its properties. Start and stop
 * attach and detach handlers on the configuration and status singletons, and those handlers push
 * received values into the properties. MaxRoomTemperature is the only property given a write
 * handler; its updates are queued on the network scheduler and written as a configuration item.
 * Temperature and its validity flag come from the status reply.
 */
using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using static NorvaTro.Gfp.Controllers.Shared;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal class Room : Controllers.Room
    {
        internal Room()
        {
            AirQuality = new GfpProperty<double?>(nameof(AirQuality))
            { ReadOnly=true };

            AirQualityOffset = new GfpProperty<double?>(nameof(AirQualityOffset));
            
            Humidity = new GfpProperty<double?>(nameof(Humidity))
            { ReadOnly=true };

            HumidityOffset = new GfpProperty<double>(nameof(HumidityOffset));

            IsTemperatureUpToDate = new GfpProperty<bool>(nameof(IsTemperatureUpToDate), null, UpdateRequest, 0, 0, AccessLevel.User, false, true)
            { ReadOnly = true };

            // This is the only property here with a write handler; configuration replies overwrite
            // it through ConfigurationReceived.
            MaxRoomTemperature = new GfpProperty<double?>(nameof(MaxRoomTemperature), WriteRequest, UpdateRequest, 30, 40)
            {
                DefaultValue = 31.0,
                Presizion = 0
            };

            MaxRoomTemperatureEnable = new GfpProperty<bool?>(nameof(MaxRoomTemperatureEnable))
            { ReadOnly = true };
            // Fixed to true at construction; nothing in this class changes it later.
            MaxRoomTemperatureEnable.SetPrivateValue(true);

            Pressure = new GfpProperty<double?>(nameof(Pressure))
            { ReadOnly = true };

            PressureOffset = new GfpProperty<double?>(nameof(PressureOffset));
            
            Temperature = new GfpProperty<double?>(nameof(Temperature), null, UpdateRequest)
            { ReadOnly = true };

            TemperatureOffset = new GfpProperty<double?>(nameof(TemperatureOffset));

            // These middleware room sensor properties are only created here; no handler in this
            // class sets them.
            Middleware.Interfaces.RoomSensor.AbsTemperature = new GfpProperty<double>(nameof(Middleware.Interfaces.RoomSensor.AbsTemperature));
            Middleware.Interfaces.RoomSensor.RelHumidity = new GfpProperty<double>(nameof(Middleware.Interfaces.RoomSensor.RelHumidity));
            Middleware.Interfaces.RoomSensor.AbsPressure = new GfpProperty<double>(nameof(Middleware.Interfaces.RoomSensor.AbsPressure));
            Middleware.Interfaces.RoomSensor.AbsAirQualityIndex = new GfpProperty<uint>(nameof(Middleware.Interfaces.RoomSensor.AbsAirQualityIndex));
            Middleware.Interfaces.RoomSensor.RelAirQualityIndex = new GfpProperty<uint>(nameof(Middleware.Interfaces.RoomSensor.RelAirQualityIndex));
            Middleware.Interfaces.RoomSensor.Accuracy = new GfpProperty<uint>(nameof(Middleware.Interfaces.RoomSensor.Accuracy));
            Middleware.Interfaces.RoomSensor.CO2 = new GfpProperty<double>(nameof(Middleware.Interfaces.RoomSensor.CO2));
            Middleware.Interfaces.RoomSensor.VOC = new GfpProperty<double>(nameof(Middleware.Interfaces.RoomSensor.VOC));
            Middleware.Interfaces.RoomSensor.LightIntensity = new GfpProperty<double>(nameof(Middleware.Interfaces.RoomSensor.LightIntensity));
            Middleware.Interfaces.RoomSensor.DetectionCounter = new GfpProperty<uint>(nameof(Middleware.Interfaces.RoomSensor.DetectionCounter));
            // Runs after every property above has been assigned.
            AddDisposableProperties();
        }

        protected override void StartController()
        {
            base.StartController();
            // Handlers are subscribed after the base start, and StopController removes the same
            // two. Each start therefore needs a matching stop, or every event is delivered twice.
            GetConfiguration.Instance.DataReceived += ConfigurationReceived;
            GetStatus.Instance.DataReceived += StatusUpdateReceived;
        }

        protected override void StopController()
        {
            base.StopController();
            GetConfiguration.Instance.DataReceived -= ConfigurationReceived;
            GetStatus.Instance.DataReceived -= StatusUpdateReceived;
        }

        protected override void UpdateRequest(string name)
        {
            // Base handling runs first, even when the controller is not running.
            base.UpdateRequest(name);
            if (State != State.Running)
            {
                Logging.Log(this, Design.Component.Gartavan, Design.Interface.UserApp, LogLevel.Error, $"{nameof(State)} = {State}");
                return;
            }
            else
            if (name == nameof(MaxRoomTemperature))
            {
                // The write is deferred to the network scheduler at the driver's default priority.
                // The callback's event args go to Shared.WriteProperty together with the max room
                // temperature configuration item.
                NetworkScheduler.RequestCallback((s, e) =>
                {
                    Shared.WriteProperty(this, e, MaxRoomTemperature, IOTCM_ITCCONFIGITEMID.ITCCFG_MAXROOMTMP);
                }, IotCmDriver.DEFAULT_SCHEDULER_PRIO);
            }
            else
            {
                // Temperature and IsTemperatureUpToDate also register this method, so their names
                // land here and are only logged.
                Logging.Log(this, Design.Component.Gartavan, Design.Interface.UserApp, LogLevel.Error, "name = " + name);
            }
        }

        private void ConfigurationReceived(object sender, System.EventArgs args)
        {
            MaxRoomTemperature.SetReceivedValue(GetConfiguration.Instance.MaxRoomTemperature);
        }

        internal void StatusUpdateReceived(object sender, System.EventArgs args)
        {
            // A reading above -20.0 counts as valid: 21.5 gives true and -30.0 gives false. The
            // status is read twice, once here and once for the value.
            bool IsRoomTemperatureValid = GetStatus.Instance.StatusRoomTemperatureC() > -20.0;
            IsTemperatureUpToDate.SetReceivedValue(IsRoomTemperatureValid);
            // The reading is passed on even when invalid, with the flag as the second argument.
            Temperature.SetReceivedValue(GetStatus.Instance.StatusRoomTemperatureC(), IsRoomTemperatureValid);
        }        
    }
}
