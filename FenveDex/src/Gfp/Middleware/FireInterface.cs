/*
 * Exposes the fireplace's flame, heating and active flue values to bound screens and passes their
 * requests on to the Fireplace controller. Controllers fill the properties through their internal
 * setters, and each setter goes through InterfaceBase.Set. Set raises PropertyChanged under the
 * property's name and, for a GfpProperty, keeps forwarding that value's own changes under the same
 * name until the value is replaced. Requests are not queued here: each method looks up
 * Gfp.Instance.Fireplace at call time and calls it directly. The mood methods also write into the
 * matching MyMood entry of the Effect interface, and InterfaceBase.Reset copies every backing
 * field, stepType included, back from a new instance.
 */
using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// Middleware.Interfaces.Fire: the flame, heating and active flue values the Fireplace
    /// controller hands in, and the requests that go to the running Fireplace controller.
    /// </summary>
    public class FireInterface : InterfaceBase, IFire
    {
        // The settings below that are given a name only start unavailable, whichever fireplace
        // is connected; a controller that carries one replaces it.
        public GfpProperty<RunningMode> RunningMode { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> StepValue { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Set by the Fireplace controller, which raises the change through NotifyProperty.
        /// </summary>
        internal StepType stepType;

        public StepType StepType => stepType;
        /// <summary>
        /// A plain auto-property: anyone may set it, and no PropertyChanged is raised for it.
        /// </summary>
        public uint PatternIdIgnoreNullCounter { get; set; }
        public GfpProperty<MoodEditTransition> FlameLedTransition { get; internal set => Set(ref field, value); }
        /// <summary>
        /// The initializer writes the backing field directly rather than through Set, so forwarding
        /// as FanSpeed only starts when a controller assigns a value; until then the property is
        /// still non-null, unlike RunningMode or StepValue.
        /// </summary>
        public GfpProperty<uint> FanSpeed { get; internal set => Set(ref field, value); } = new GfpProperty<uint>(nameof(FanSpeed));
        public GfpProperty<bool> IsRcHeatMax { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsRcHeatMax));
        public GfpProperty<bool> IsTransducersMax { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsTransducersMax));
        public GfpProperty<int> TransducerCalibration { get; internal set => Set(ref field, value); } = new GfpProperty<int>(nameof(TransducerCalibration));
        public GfpProperty<ActiveTransducer> TransducerUsedMaster { get; internal set => Set(ref field, value); } = new GfpProperty<ActiveTransducer>(nameof(TransducerUsedMaster));
        public GfpProperty<ActiveTransducer> TransducerUsedSlave { get; internal set => Set(ref field, value); } = new GfpProperty<ActiveTransducer>(nameof(TransducerUsedSlave));
        public GfpProperty<bool> IsStrip1Used { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsStrip1Used));
        public GfpProperty<bool> IsStrip2Used { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsStrip2Used));
        public GfpProperty<bool> IsStrip3Used { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsStrip3Used));
        public GfpProperty<bool> IsStrip4Used { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsStrip4Used));
        public GfpProperty<bool> IsAudioUsed { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsAudioUsed));
        public GfpProperty<bool> IsHeatingFlameFollowingMax { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsHeatingFlameFollowingMax));
        public GfpProperty<bool> IsFpType800 { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsFpType800));
        public GfpProperty<bool> IsFpType1050 { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsFpType1050));
        public GfpProperty<bool> IsFpType1300 { get; internal set => Set(ref field, value); } = new GfpProperty<bool>(nameof(IsFpType1300));
        /// <summary>
        /// IsActiveFlueConnected, ActiveFlueRestrictor and ActiveFlueCO2 have no initializer and
        /// stay null until a controller assigns them, so code reading .Value must allow for null.
        /// </summary>
        public GfpProperty<bool> IsActiveFlueConnected { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> ActiveFlueRestrictor { get; internal set => Set(ref field, value); }
        public GfpProperty<double> ActiveFlueCO2 { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> ActiveFluePressureRunning { get; internal set => Set(ref field, value); } = new GfpProperty<uint>(nameof(ActiveFluePressureRunning));
        public GfpProperty<uint> ActiveFlueMinPressureRunning { get; internal set => Set(ref field, value); } = new GfpProperty<uint>(nameof(ActiveFlueMinPressureRunning));
        public GfpProperty<bool> IsActiveFlueFitnessProgramActive { get; internal set => Set(ref field, value); }
        public GfpProperty<int> ActiveFluePressureOffset { get; internal set => Set(ref field, value); }
        /// <summary>
        /// The plain bool, enum, uint, int and double properties also go through Set, which does
        /// not compare old and new values, so every controller assignment raises PropertyChanged
        /// even when the value is unchanged.
        /// </summary>
        public bool IsActiveFlueMeasureDataActual { get; internal set => Set(ref field, value); }
        public ActiveFlueAppState ActiveFlueAppState { get; internal set => Set(ref field, value); }
        public ActiveFlueFanState ActiveFlueFanState { get; internal set => Set(ref field, value); }
        public uint ActiveFlueMeasurePressure { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsActiveFlueTestAcquired { get; internal set => Set(ref field, value); }
        public GfpProperty<double> ActiveFlueTestFanControl { get; internal set => Set(ref field, value); }
        public uint ActiveFlueMeasureFanRpm { get; internal set => Set(ref field, value); }
        public double ActiveFlueMeasureVlin { get; internal set => Set(ref field, value); }
        public int ActiveFlueMeasureTemperature { get; internal set => Set(ref field, value); }
        public double ActiveFlueMeasureVsensor { get; internal set => Set(ref field, value); }
        public double ActiveFlueMeasureVcore { get; internal set => Set(ref field, value); }
        public uint ActiveFlueDifferentialPressureSwitch { get; internal set => Set(ref field, value); }
        public bool IsActiveFlueDifferentialPressureSwitchHigh { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsActiveFlueSensorTestRunning { get; internal set => Set(ref field, value); }

        /// <summary>
        /// Looked up at every use, so requests follow whichever Fireplace controller Gfp.Instance
        /// holds at that moment; there is no null check, so Gfp.Instance must already exist when
        /// any request method runs.
        /// </summary>
        static Fireplace Fireplace => Controllers.Gfp.Instance.Fireplace;

        /// <summary>
        /// Indexes Effect.MyMood by the enum's integer value, e.g. a CustomMood whose value is 2
        /// reads MyMood[2]; the enum values must therefore stay within that collection's range.
        /// </summary>
        static MyMood MoodOf(CustomMood myMood) => Middleware.Interfaces.Effect.MyMood[(int)myMood];

        public void AutoUpdateElektrischeHaardFirePattern(bool isAutoUpdate) => Fireplace.RequestFirePattern(isAutoUpdate);

        /// <summary>
        /// Writes the Fireplace controller's PatternId; no range check on patternId is made here.
        /// </summary>
        public void EnablePattern(int patternId) => Fireplace.PatternId.Value = patternId;

        public MoodEditTransition GetFlameLedTransition(CustomMood myMood) => MoodOf(myMood).FlameLedTransition;

        public void SetFlameLedTransition(CustomMood myMood, MoodEditTransition flameLedTransition)
        {
            // Stores the transition in the mood, then mirrors it into FlameLedTransition.Value so
            // the current setting matches; FlameLedTransition starts null, so a controller must
            // have assigned it before this is called.
            MoodOf(myMood).FlameLedTransition = flameLedTransition;
            FlameLedTransition.Value = flameLedTransition;
        }

        public int GetMyMoodFirePattern(CustomMood myMood) => MoodOf(myMood).PatternId;

        public void SetMyMoodFirePattern(CustomMood myMood, int firePattern)
        {
            MoodOf(myMood).PatternId = firePattern;
            // The pattern is saved in the mood first and then enabled at once on the fireplace, so
            // editing a mood shows its pattern immediately.
            EnablePattern(firePattern);
        }

        /// <summary>
        /// This and the other request methods below pass straight through to the Fireplace
        /// controller and return nothing; whether and when the fireplace answers is up to that
        /// controller.
        /// </summary>
        public void RequestElektrischeHaardSettings() => Fireplace.RequestElektrischeHaardSettings();

        public void RequestActiveFlueSettings() => Fireplace.RequestActiveFlueSettings();

        public void ResetActiveFlue() => Fireplace.ResetActiveFlue();

        /// <summary>
        /// Asks the controller to start the test by writing IsActiveFlueSensorTestRunning; returns
        /// 0 once the request is handed on.
        /// </summary>
        public int StartActiveFlueSensorTest()
        {
            // IsActiveFlueSensorTestRunning starts null, so a controller must have handed it in
            // first; writing true here is the whole request, and the returned 0 says nothing about
            // the test's outcome.
            IsActiveFlueSensorTestRunning.Value = true;
            return 0;
        }

        public void StartActiveFlueMeasure() => Fireplace.StartActiveFlueMeasure();

        public void StopActiveFlueMeasure() => Fireplace.StopActiveFlueMeasure();
    }
}
