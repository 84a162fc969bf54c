using System.ComponentModel;
using NorvaTro.Valbetra.Controllers;

namespace NorvaTro.Valbetra.Interfaces
{
    /// <summary>
    /// Flame, heating and flue-fan part of a fireplace: running settings, active flue diagnosis and
    /// live measurement.
    /// </summary>
    public interface IFire : INotifyPropertyChanged
    {
        // processed messages
        // Electrisch Haard
        ValbetraProperty<RunningMode> RunningMode { get; }
        ValbetraProperty<uint> StepValue { get; }
        StepType StepType { get; }

        // Ignore pattern counter
        uint PatternIdIgnoreNullCounter { get; set; }

        void AutoUpdateElektrischeHaardFirePattern(bool isAutoUpdate);
        void EnablePattern(int patternId);
        MoodEditTransition GetFlameLedTransition(CustomMood myMood);
        void SetFlameLedTransition(CustomMood myMood, MoodEditTransition flameLedTransition);
        ValbetraProperty<MoodEditTransition> FlameLedTransition { get; }
        int GetMyMoodFirePattern(CustomMood myMood);
        void SetMyMoodFirePattern(CustomMood myMood, int firePattern);
        ValbetraProperty<uint> FanSpeed { get; }
        ValbetraProperty<bool> IsRcHeatMax { get; }
        ValbetraProperty<bool> IsTransducersMax { get; }
        ValbetraProperty<int> TransducerCalibration { get; }
        ValbetraProperty<ActiveTransducer> TransducerUsedMaster { get; }
        ValbetraProperty<ActiveTransducer> TransducerUsedSlave { get; }
        ValbetraProperty<bool> IsStrip1Used { get; } 
        ValbetraProperty<bool> IsStrip2Used { get; } 
        ValbetraProperty<bool> IsStrip3Used { get; } 
        ValbetraProperty<bool> IsStrip4Used { get; } 
        ValbetraProperty<bool> IsAudioUsed { get; } 
        ValbetraProperty<bool> IsHeatingFlameFollowingMax { get; }
        /// <summary>
        /// The three fireplace-type flags relate to the widths 800, 1050 and 1300. They are
        /// separate booleans, so nothing in the type makes them mutually exclusive.
        /// </summary>
        ValbetraProperty<bool> IsFpType800 { get; }
        ValbetraProperty<bool> IsFpType1050 { get; }
        ValbetraProperty<bool> IsFpType1300 { get; }

        // Request Electrisch Haard settings
        void RequestElektrischeHaardSettings();

        // processed messages
        // Diagnose Actief Afvoeren
        ValbetraProperty<bool> IsActiveFlueConnected { get; }
        ValbetraProperty<uint> ActiveFlueRestrictor { get; } 
        ValbetraProperty<double> ActiveFlueCO2 { get; } 
        ValbetraProperty<uint> ActiveFluePressureRunning { get; } 
        ValbetraProperty<uint> ActiveFlueMinPressureRunning { get; } 
        ValbetraProperty<bool> IsActiveFlueFitnessProgramActive { get; } 
        ValbetraProperty<int> ActiveFluePressureOffset { get; }

        // Request Diagnose Actieve Afvoeren
        void RequestActiveFlueSettings();
        void ResetActiveFlue();

        // processed messages
        // Diagnose Actief Afvoeren meting
        bool IsActiveFlueMeasureDataActual { get; }
        ActiveFlueAppState ActiveFlueAppState { get; }
        ActiveFlueFanState ActiveFlueFanState { get; }
        uint ActiveFlueMeasurePressure { get; }
        ValbetraProperty<bool> IsActiveFlueTestAcquired { get; }
        ValbetraProperty<double> ActiveFlueTestFanControl { get; }
        uint ActiveFlueMeasureFanRpm { get; }
        double ActiveFlueMeasureVlin { get; }
        int ActiveFlueMeasureTemperature { get; }
        double ActiveFlueMeasureVsensor { get; }
        double ActiveFlueMeasureVcore { get; }
        uint ActiveFlueDifferentialPressureSwitch { get; }
        bool IsActiveFlueDifferentialPressureSwitchHigh { get; }

        // Sensor test
        ValbetraProperty<bool> IsActiveFlueSensorTestRunning { get; }
        /// <summary>
        /// Returns an int result of the request. The running state is reported through
        /// IsActiveFlueSensorTestRunning.
        /// </summary>
        int StartActiveFlueSensorTest();

        // Start and Stop Actief Afvoeren meting
        void StartActiveFlueMeasure();
        void StopActiveFlueMeasure();

    }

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
    /// Each name carries its pressure number directly as the enum value (40, 60, 110), so casting
    /// to int gives that number.
    /// </summary>
    public enum ActiveFlueSwitchOffPressure
    {
        Low = 40,
        Mid = 60,
        High = 110,
    }

    /// <summary>
    /// Undefined is the zero value, so an unset field reads as no transducer.
    /// </summary>
    public enum ActiveTransducer
    {
        Undefined,
        Transducer1,
        Transducer2,
    }
}
