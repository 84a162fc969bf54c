/*
 * Controls the glow-LED effect of a Gartavan device by binding GfpProperty objects to the device
 * drivers. A user change to Enable or MoodIntensity reaches UpdateRequest, which queues a
 * network-scheduler callback that writes to the device. ToggleEffect sends a glow on/off user
 * request, and MoodIntensity is written as the LED brightness config item. Device data flows back
 * through the DataReceived events of the GetConfiguration, GetIdentification and GetStatus
 * singletons, which StartController subscribes and StopController unsubscribes. Writes are
 * scheduled only while State is Running.
 */
using System;
using System.Xml.Schema;
using NorvaTro.Valbetra.Controllers;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    class Effect : Controllers.Effect
    {
        /// <summary>
        /// Only Enable and MoodIntensity are given the WriteRequest and UpdateRequest callbacks;
        /// every other property here is created with a name and at most a range.
        /// </summary>
        internal Effect() : base()
        {
            AutoStart = new GfpProperty<bool?>
                (
                    name: nameof(AutoStart)
                );

            Enable = new GfpProperty<bool?>
                (
                    name: nameof(Enable),
                    writeRequest: WriteRequest,
                    updateRequest: UpdateRequest
                );

            MoodId = new GfpProperty<int>
                (
                    name: nameof(MoodId)
                );

            LightPatternAdjustable = false;

            // MoodIntensity is bounded to 1..100, so zero is not a valid brightness, unlike the
            // 0..100 intensity properties below.
            MoodIntensity = new GfpProperty<int?>
                (
                    nameof(MoodIntensity),
                    WriteRequest,
                    UpdateRequest,
                    min: 1,
                    max: 100
                );

            // These properties are assigned on Middleware.Interfaces.Effect, not on this instance.
            // The intensities and AudioVolume are bounded to 0..100. FireLedIntensity, the flag,
            // the name, the transitions and the pixel colour arrays get no range.
            Middleware.Interfaces.Effect.BedBasicIntensity = new GfpProperty<uint>
                (
                    nameof(Middleware.Interfaces.Effect.BedBasicIntensity),
                    min: 0,
                    max: 100
                );

            Middleware.Interfaces.Effect.SpotBasicIntensity = new GfpProperty<uint>
                (
                    nameof(Middleware.Interfaces.Effect.SpotBasicIntensity),
                    min: 0,
                    max: 100
                );

            Middleware.Interfaces.Effect.Strip1Intensity = new GfpProperty<uint>
                (
                    nameof(Middleware.Interfaces.Effect.Strip1Intensity),
                    min: 0,
                    max: 100
                );

            Middleware.Interfaces.Effect.Strip2Intensity = new GfpProperty<uint>(nameof(Middleware.Interfaces.Effect.Strip2Intensity), min: 0, max: 100);
            Middleware.Interfaces.Effect.Strip3Intensity = new GfpProperty<uint>(nameof(Middleware.Interfaces.Effect.Strip3Intensity), min: 0, max: 100);
            Middleware.Interfaces.Effect.Strip4Intensity = new GfpProperty<uint>(nameof(Middleware.Interfaces.Effect.Strip4Intensity), min: 0, max: 100);

            Middleware.Interfaces.Effect.AudioVolume = new GfpProperty<uint>(nameof(Middleware.Interfaces.Effect.AudioVolume), min: 0, max: 100);

            Middleware.Interfaces.Effect.IsBelevingEdit = new GfpProperty<bool>(nameof(Middleware.Interfaces.Effect.IsBelevingEdit));
            Middleware.Interfaces.Effect.MyMoodName = new GfpProperty<string>(nameof(Middleware.Interfaces.Effect.MyMoodName));
            Middleware.Interfaces.Effect.MoodEditTopTransition = new GfpProperty<MoodEditTransition>(nameof(Middleware.Interfaces.Effect.MoodEditTopTransition));
            Middleware.Interfaces.Effect.MoodEditTopPixel = new GfpProperty<Xamarin.Forms.Color[]>(nameof(Middleware.Interfaces.Effect.MoodEditTopPixel));
            Middleware.Interfaces.Effect.FireLedIntensity = new GfpProperty<uint>(nameof(Middleware.Interfaces.Effect.FireLedIntensity));
            Middleware.Interfaces.Effect.MoodEditFireLed = new GfpProperty<Xamarin.Forms.Color[]>(nameof(Middleware.Interfaces.Effect.MoodEditFireLed));
            Middleware.Interfaces.Effect.MoodEditBottomTransition = new GfpProperty<MoodEditTransition>(nameof(Middleware.Interfaces.Effect.MoodEditBottomTransition));
            Middleware.Interfaces.Effect.MoodEditBottomPixel = new GfpProperty<Xamarin.Forms.Color[]>(nameof(Middleware.Interfaces.Effect.MoodEditBottomPixel));
            Middleware.Interfaces.Effect.MoodEditGroundTransition = new GfpProperty<MoodEditTransition>(nameof(Middleware.Interfaces.Effect.MoodEditGroundTransition));
            Middleware.Interfaces.Effect.MoodEditGroundPixel = new GfpProperty<Xamarin.Forms.Color[]>(nameof(Middleware.Interfaces.Effect.MoodEditGroundPixel));

            // Called only after every property above has been assigned.
            AddDisposableProperties();
        }
        protected override void StartController()
        {
            // Subscribes after base start. StopController removes the same three handlers, so
            // after a start/stop pair no handler stays attached and a later start does not deliver
            // each event twice.
            base.StartController();
            GetConfiguration.Instance.DataReceived += ConfigurationUpdateReceived;
            GetIdentification.Instance.DataReceived += IdentificationUpdateReceived;
            GetStatus.Instance.DataReceived += StatusUpdateReceived;
        }

        protected override void StopController()
        {
            base.StopController();
            GetConfiguration.Instance.DataReceived -= ConfigurationUpdateReceived;
            GetIdentification.Instance.DataReceived -= IdentificationUpdateReceived;
            GetStatus.Instance.DataReceived -= StatusUpdateReceived;
        }

        protected override void UpdateRequest(string name)
        {
            // Base handling runs first. Nothing is scheduled unless State is Running, and an
            // unknown name is only logged. For Enable, the value is read when the scheduled
            // callback runs, not when this method returns.
            base.UpdateRequest(name);

            if (State != Controllers.State.Running)
            {
                Logging.Log<Effect>(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Error_1, $"{nameof(State)} = {State}");
                return;
            }

            switch (name)
            {
                case nameof(Enable):
                    // The write runs later on the network scheduler at Gartavan priority with a
                    // 50000 timeout, not on the caller's thread.
                    Services.NetworkScheduler.RequestCallback(ToggleEffect, Services.SchedulerPriority.Prio_Gartavan, 50000);
                    break;

                case nameof(MoodIntensity):
                    // Brightness is written through the LED brightness config item.
                    Services.NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e,
                        MoodIntensity, IOTCM_ITCCONFIGITEMID.ITCCFG_LEDBRIGHTNESS),
                        Services.SchedulerPriority.Prio_Gartavan, 50000);
                    break;

                default:
                    Logging.Log<Effect>(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Error_1, $"{nameof(name)} = {name}");
                    break;
            }
        }

        /// <summary>
        /// Scheduler callback that sends GlowEffectOn when Enable is true and GlowEffectOff when it
        /// is false; a null value is logged and nothing is sent. UpdateRequestComplete is called in
        /// both cases, but only while Running. The finally always hands the id back to
        /// NetworkScheduler.Complete, even when State has changed or the write throws.
        /// </summary>
        private async void ToggleEffect(object sender, long id)
        {
            try
            {
                if (State == Controllers.State.Running)
                {
                    if (Enable.Get(true) is bool e)
                    {
                        IOTCM_FPCMD command = e ? IOTCM_FPCMD.ITC_FPCMD_GlowEffectOn : IOTCM_FPCMD.ITC_FPCMD_GlowEffectOff;
                        await SendUserRequest.Instance.WriteUserRequest(command);
                    }
                    else
                    {
                        Logging.Log<Effect>(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1, $"{Enable.Name} is null");
                    }
                    Enable.UpdateRequestComplete();
                }
            }
            catch (NotSupportedException ex)
            {
                // A NotSupportedException from the write path is reported as a WriteBeforeRead
                // error instead of escaping.
                SetError(new ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, ex.Message));
            }
            finally
            {
                NetworkScheduler.Complete(id);
            }
        }

        private void ConfigurationUpdateReceived(object sender, System.EventArgs args)
        {
            // MoodIntensity takes GlowledBrightness from the configuration reply, with
            // GlowledDimmable passed as the second argument.
            MoodIntensity.SetReceivedValue
                (
                    GetConfiguration.Instance.GlowledBrightness,
                    GetConfiguration.Instance.GlowledDimmable
                );
        }

        private void IdentificationUpdateReceived(object sender, System.EventArgs args)
        {
            // IsGlowledModuleConnected follows GlowLedAvailable on every identification reply.
            IsGlowledModuleConnected = GetIdentification.Instance.GlowLedAvailable;
        }

        private void StatusUpdateReceived(object sender, System.EventArgs args)
        {
            // Enable mirrors the GlowledIsOn bit of the status flags and always passes true as the
            // second argument, unlike MoodIntensity, which passes GlowledDimmable.
            Enable.SetReceivedValue
                (
                    GetStatus.Instance.GlowledIsOn,
                    true
                );
        }
    }
}
