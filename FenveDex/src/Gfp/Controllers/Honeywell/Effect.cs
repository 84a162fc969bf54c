/*
 * Bridges the fireplace's effect-control characteristic and the app's mood properties in both
 * directions. The constructor creates the properties with WriteRequest and UpdateRequest as
 * callbacks and builds a Control driver whose data callback schedules ControlUpdated.
 * StartController queues a register and then a read on that driver. Incoming data flows through
 * ControlUpdated into the detected-module flags and the mood properties. A user change to
 * AutoStart, Enable, MoodId or MoodIntensity comes back through UpdateRequest, which queues a
 * write on the same driver only while the controller is Running.
 */
using NorvaTro.Gfp.Services;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /// <summary>
    /// Mood (lighting effect) control over the EffectControl characteristic: on/off, mood id,
    /// intensity and auto start, plus which effect modules the controller detected.
    /// </summary>
    internal class Effect : Controllers.Effect
    {
        /// <summary>
        /// The single driver shared by start-up, disconnect, every write request and the update
        /// handler.
        /// </summary>
        private readonly Control controlDrv;

        internal Effect() : base()
        {
            AutoStart = new GfpProperty<bool?>(nameof(AutoStart), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            Enable = new GfpProperty<bool?>(nameof(Enable), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            MoodId = new GfpProperty<int>(nameof(MoodId), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            // Only this mood property is given a 0 to 100 range; the other three pass 0 for both
            // bounds.
            MoodIntensity = new GfpProperty<int?>(nameof(MoodIntensity), WriteRequest, UpdateRequest, 0, 100, AccessLevel.User, false, true);
            // Control writes it into the long mood record and logs it.
            Middleware.Interfaces.Effect.MyMoodName = new GfpProperty<string>(nameof(Middleware.Interfaces.Effect.MyMoodName), max: 20);
            // Set by the mood pages; no characteristic of this controller carries them.
            Middleware.Interfaces.Effect.IsBelevingEdit = new GfpProperty<bool>(nameof(Middleware.Interfaces.Effect.IsBelevingEdit));
            Middleware.Interfaces.Effect.SpotBasicIntensity = new GfpProperty<uint>(nameof(Middleware.Interfaces.Effect.SpotBasicIntensity), min: 0, max: 100);
            Middleware.Interfaces.Effect.BedBasicIntensity = new GfpProperty<uint>(nameof(Middleware.Interfaces.Effect.BedBasicIntensity), min: 0, max: 100);
            AddDisposableProperties();
            // The driver's callback does not call ControlUpdated directly but hands it to
            // Shared.ScheduledAction.
            controlDrv = new Control(GattTable.EffectService, GattTable.EffectControl, () => Shared.ScheduledAction(ControlUpdated));
            AddDisposables(controlDrv);
        }

        protected override void StartController()
        {
            base.StartController();
            // Register is queued before Read on the same driver, and both go through the shared
            // network transmission queue.
            Shared.RequestNetworkTransmission(this, controlDrv, TransmissionType.Register);
            Shared.RequestNetworkTransmission(this, controlDrv, TransmissionType.Read);
        }

        internal override int OnDisconnected()
        {
            // Unsubscribes the driver before the base disconnect handling runs.
            Shared.CharacteristicDriverUnsubscribe(controlDrv);
            return base.OnDisconnected();
        }

        protected override void UpdateRequest(string name)
        {
            // The base handling runs first, even when the state check below then refuses the
            // write.
            base.UpdateRequest(name);
            if (State != State.Running)
            {
                // Outside Running, the change is only logged as an error and no write is queued.
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Error, $"{nameof(State)} = {State}");
                return;
            }
            switch (name)
            {
                case nameof(AutoStart):
                case nameof(Enable):
                case nameof(MoodId):
                case nameof(MoodIntensity):
                    // All four properties map to the same write on controlDrv.
                    Shared.RequestNetworkTransmission(this, controlDrv, TransmissionType.Write);
                    break;
                default:
                    // A name not listed above is logged and nothing is sent.
                    Logging.Log(this, Design.Component.Onbekend, LogLevel.Error, "name = " + name);
                    break;
            }
        }

        private void ControlUpdated()
        {
            // Each module flag below is tested on its own, so any mix can be reported; for
            // example, with only BelevingStrip2 detected, IsStrip2Connected and
            // LightPatternAdjustable become true and every other Is…Connected flag becomes false.
            var detected = controlDrv.GetDetectedEffects();
            IsGlowledModuleConnected = detected.HasFlag(DetectedEffects.GlowLedMaster);
            var effects = Middleware.Interfaces.Effect;
            effects.IsBedBasicConnected = detected.HasFlag(DetectedEffects.BelevingBedBasic);
            effects.IsSpotBasicConnected = detected.HasFlag(DetectedEffects.BelevingSpotBasic);
            effects.IsStrip1Connected = detected.HasFlag(DetectedEffects.BelevingStrip1);
            effects.IsStrip2Connected = detected.HasFlag(DetectedEffects.BelevingStrip2);
            effects.IsStrip3Connected = detected.HasFlag(DetectedEffects.BelevingStrip3);
            effects.IsStrip4Connected = detected.HasFlag(DetectedEffects.BelevingStrip4);
            effects.IsAudioConnected = detected.HasFlag(DetectedEffects.BelevingAudio);
            effects.IsFireLedRgbConnected = detected.HasFlag(DetectedEffects.FireLedRgb);
            // Only the light strips take a colour pattern; the glow LEDs and spots do not.
            LightPatternAdjustable = (detected & (DetectedEffects.BelevingStrip1 | DetectedEffects.BelevingStrip2 | DetectedEffects.BelevingStrip3 | DetectedEffects.BelevingStrip4)) != DetectedEffects.None;
            // The received values are set after the module flags, from the same driver data.
            Enable.SetReceivedValue(controlDrv.GetMoodEnabled());
            MoodId.SetReceivedValue(controlDrv.GetMoodId());
            MoodIntensity.SetReceivedValue(controlDrv.GetMoodIntensity());
            AutoStart.SetReceivedValue(controlDrv.GetAutoStartEnabled());
            Middleware.Interfaces.Effect.MyMoodName.SetReceivedValue(controlDrv.GetMoodName());
        }
    }
}
