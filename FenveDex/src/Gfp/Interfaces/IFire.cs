/*
 * Declares the contract for the electric fire and the active flue. It exposes running mode, step,
 * fire pattern and per-mood flame settings, fan, transducer, strip, audio and type options, and
 * flue settings and live measurements. Settings groups have void request methods, and the flue
 * measurement has start and stop calls. Values that callers can edit are GfpProperty members,
 * while live readings are plain read-only properties. The enums type the flue state, fan state,
 * switch-off pressures and active transducer.
 */
using System.ComponentModel;
using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Interfaces
{
    public interface IFire : INotifyPropertyChanged
    {
        // processed messages
        // Electrisch Haard
        GfpProperty<RunningMode> RunningMode { get; }
        GfpProperty<uint> StepValue { get; }
        /// <summary>
        /// A plain read-only value, unlike the GfpProperty step value.
        /// </summary>
        StepType StepType { get; }

        // Ignore pattern counter
        uint PatternIdIgnoreNullCounter { get; set; }

        /// <summary>
        /// Auto update is switched by passing a bool to a method, not through a settable property
        /// as in the diagnostics interface.
        /// </summary>
        void AutoUpdateElektrischeHaardFirePattern(bool isAutoUpdate);
        void EnablePattern(int patternId);
        /// <summary>
        /// Per-mood getters and setters keyed by CustomMood, like those of the effect interface.
        /// </summary>
        MoodEditTransition GetFlameLedTransition(CustomMood myMood);
        void SetFlameLedTransition(CustomMood myMood, MoodEditTransition flameLedTransition);
        GfpProperty<MoodEditTransition> FlameLedTransition { get; }
        int GetMyMoodFirePattern(CustomMood myMood);
        void SetMyMoodFirePattern(CustomMood myMood, int firePattern);
        GfpProperty<uint> FanSpeed { get; }
        GfpProperty<bool> IsRcHeatMax { get; }
        GfpProperty<bool> IsTransducersMax { get; }
        GfpProperty<int> TransducerCalibration { get; }
        GfpProperty<ActiveTransducer> TransducerUsedMaster { get; }
        GfpProperty<ActiveTransducer> TransducerUsedSlave { get; }
        GfpProperty<bool> IsStrip1Used { get; } 
        GfpProperty<bool> IsStrip2Used { get; } 
        GfpProperty<bool> IsStrip3Used { get; } 
        GfpProperty<bool> IsStrip4Used { get; } 
        GfpProperty<bool> IsAudioUsed { get; } 
        GfpProperty<bool> IsHeatingFlameFollowingMax { get; }
        /// <summary>
        /// The fireplace types are three separate bools, not one enum.
        /// </summary>
        GfpProperty<bool> IsFpType800 { get; }
        GfpProperty<bool> IsFpType1050 { get; }
        GfpProperty<bool> IsFpType1300 { get; }

        // Request Electrisch Haard settings
        void RequestElektrischeHaardSettings();

        // processed messages
        // Diagnose Actief Afvoeren
        GfpProperty<bool> IsActiveFlueConnected { get; }
        /// <summary>
        /// Flue settings are GfpProperty values. The CO2 value is a double, and the pressure offset
        /// is a signed int.
        /// </summary>
        GfpProperty<uint> ActiveFlueRestrictor { get; } 
        GfpProperty<double> ActiveFlueCO2 { get; } 
        GfpProperty<uint> ActiveFluePressureRunning { get; } 
        GfpProperty<uint> ActiveFlueMinPressureRunning { get; } 
        GfpProperty<bool> IsActiveFlueFitnessProgramActive { get; } 
        GfpProperty<int> ActiveFluePressureOffset { get; }

        // Request Diagnose Actieve Afvoeren
        void RequestActiveFlueSettings();
        void ResetActiveFlue();

        // processed messages
        // Diagnose Actief Afvoeren meting
        bool IsActiveFlueMeasureDataActual { get; }
        ActiveFlueAppState ActiveFlueAppState { get; }
        ActiveFlueFanState ActiveFlueFanState { get; }
        uint ActiveFlueMeasurePressure { get; }
        /// <summary>
        /// Test values are GfpProperty values among otherwise read-only live readings.
        /// </summary>
        GfpProperty<bool> IsActiveFlueTestAcquired { get; }
        GfpProperty<double> ActiveFlueTestFanControl { get; }
        uint ActiveFlueMeasureFanRpm { get; }
        double ActiveFlueMeasureVlin { get; }
        int ActiveFlueMeasureTemperature { get; }
        double ActiveFlueMeasureVsensor { get; }
        double ActiveFlueMeasureVcore { get; }
        uint ActiveFlueDifferentialPressureSwitch { get; }
        /// <summary>
        /// The pressure switch comes as a raw uint above and as a high/low bool here.
        /// </summary>
        bool IsActiveFlueDifferentialPressureSwitchHigh { get; }

        // Sensor test
        GfpProperty<bool> IsActiveFlueSensorTestRunning { get; }
        /// <summary>
        /// Returns an int at once. IsActiveFlueSensorTestRunning just above carries the running
        /// state.
        /// </summary>
        int StartActiveFlueSensorTest();

        // Start and Stop Actief Afvoeren meting
        void StartActiveFlueMeasure();
        /// <summary>
        /// Pairs with StartActiveFlueMeasure.
        /// </summary>
        void StopActiveFlueMeasure();

    }

    /// <summary>
    /// Idle is 0, the default.
    /// </summary>
    public enum ActiveFlueAppState
    {
        Idle, 
        Ignition,
        Running, 
        Stopping,
    }

    public enum ActiveFlueFanState
    {
        Off,
        Cruise,
        Boost,
        Custom,
    }

    /// <summary>
    /// Values are explicit and not contiguous (40, 60, 110), so a cast gives the number and
    /// stepping by one does not reach the next member.
    /// </summary>
    public enum ActiveFlueSwitchOffPressure
    {
        Low = 40,
        Mid = 60,
        High = 110,
    }

    /// <summary>
    /// Undefined is 0, the default before a transducer is set.
    /// </summary>
    public enum ActiveTransducer
    {
        Undefined,
        Transducer1,
        Transducer2,
    }
}
