/*
 * Declares the contract for effect lighting and audio. It has connection flags paired with
 * intensity or volume values, mood selection by id, and edit data for three user moods. Stored
 * mood data is read and written through methods that take a CustomMood, while the matching
 * GfpProperty members hold the values of the mood being edited. Extending INotifyPropertyChanged
 * lets an implementation announce changed values to bound views.
 */
using System.ComponentModel;
using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Interfaces
{
    public interface IEffect : INotifyPropertyChanged
    {
        // processed messages
        bool IsExternalBelevingConnected { get; }
        bool IsBedBasicConnected { get; }
        GfpProperty<uint> BedBasicIntensity { get; }
        bool IsSpotBasicConnected { get; }
        GfpProperty<uint> SpotBasicIntensity { get; }
        bool IsStrip1Connected { get; }
        GfpProperty<uint> Strip1Intensity { get; }
        bool IsStrip2Connected { get; }
        GfpProperty<uint> Strip2Intensity { get; }
        bool IsStrip3Connected { get; }
        GfpProperty<uint> Strip3Intensity { get; }
        bool IsStrip4Connected { get; }
        GfpProperty<uint> Strip4Intensity { get; }
        bool IsAudioConnected { get; }
        GfpProperty<uint> AudioVolume { get; }
        bool IsBelevingsModuleSettingsAutoUpdate { get; set; }
        GfpProperty<bool> IsBelevingEdit { get; }

        // Ignore mood id counter
        uint MoodIdIgnoreNullCounter { get; set; }

        /// <summary>
        /// Moods here are chosen by a plain int, unlike the CustomMood-based methods below.
        /// </summary>
        void MoodIntensity(int moodIntensity);
        void SetMood(int moodId);
        void SetMyMood(CustomMood myMood);
        /// <summary>
        /// Read-only array of stored user moods. CustomMood's first three values run 0 to 2.
        /// </summary>
        MyMood[] MyMood { get; }
        string GetMyMoodName(CustomMood myMood);
        /// <summary>
        /// Takes a defaultName as well as the name, so the implementation has a fallback value to
        /// hand.
        /// </summary>
        void SetMyMoodName(CustomMood myMood, string name, string defaultName);
        GfpProperty<string> MyMoodName { get; }
        /// <summary>
        /// Top, bottom and ground each follow the same trio: a getter and setter keyed by
        /// CustomMood, and a GfpProperty for the edited mood.
        /// </summary>
        MoodEditTransition GetMyMoodTopTransition(CustomMood myMood);
        void SetMyMoodTopTransition(CustomMood myMood, MoodEditTransition topTransition);
        GfpProperty<MoodEditTransition> MoodEditTopTransition { get; }
        GfpProperty<uint> FireLedIntensity { get; }
        bool IsFireLedRgbConnected { get; }
        MoodEditTransition GetMyMoodBottomTransition(CustomMood myMood);
        void SetMyMoodBottomTransition(CustomMood myMood, MoodEditTransition bottomTransition);
        GfpProperty<MoodEditTransition> MoodEditBottomTransition { get; }
        MoodEditTransition GetMyMoodGroundTransition(CustomMood myMood);
        void SetMyMoodGroundTransition(CustomMood myMood, MoodEditTransition groundTransition);
        GfpProperty<MoodEditTransition> MoodEditGroundTransition { get; }

        void UpdateMoodEdit();
    }

    /// <summary>
    /// Undefined follows the three user moods with value 3, so MyMood1 to MyMood3 keep values 0 to
    /// 2.
    /// </summary>
    public enum CustomMood
    {
        MyMood1,
        MyMood2,
        MyMood3,
        /// <summary>
        /// No user mood: what an editor page holds when built without a mood.
        /// </summary>
        Undefined,
    }
}
