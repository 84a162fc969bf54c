/*
 * Holds the light, audio and mood-edit values that are written through internal setters, and
 * forwards the screens' mood requests to the Effect controller of the current Gfp instance. The
 * three user moods live in the MyMood array as packed ARGB pixel arrays, so LoadMyMood has to run
 * before any get or set of a user mood. Each setter changes one slot through Edit. UpdateMoodEdit
 * then copies the mood selected by Effect.MoodId into the edit properties, turning the stored
 * pixels back into colours. Colours go to uint through ToArgb and back through Color.FromUint.
 */
using System;
using System.Linq;
using NorvaTro.Gfp.Controllers;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// Middleware.Interfaces.Effect: the light and audio values the Effect controller hands in,
    /// the mood requests to the running Effect controller, and the three user moods of the
    /// connection with their edit values.
    /// </summary>
    public class EffectInterface : InterfaceBase, IEffect
    {
        /// <summary>
        /// Each property stores into its own backing field (the field keyword) through
        /// InterfaceBase.Set. The internal setters leave writing to this assembly, while code
        /// outside it can only read.
        /// </summary>
        public bool IsExternalBelevingConnected { get; internal set => Set(ref field, value); }
        public bool IsBedBasicConnected { get; internal set => Set(ref field, value); }
        /// <summary>
        /// The GfpProperty-typed values are wrappers whose Value is written directly, as Apply
        /// does. The setter runs only when a whole wrapper is assigned.
        /// </summary>
        public GfpProperty<uint> BedBasicIntensity { get; internal set => Set(ref field, value); }
        public bool IsSpotBasicConnected { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> SpotBasicIntensity { get; internal set => Set(ref field, value); }
        public bool IsStrip1Connected { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> Strip1Intensity { get; internal set => Set(ref field, value); }
        public bool IsStrip2Connected { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> Strip2Intensity { get; internal set => Set(ref field, value); }
        public bool IsStrip3Connected { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> Strip3Intensity { get; internal set => Set(ref field, value); }
        public bool IsStrip4Connected { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> Strip4Intensity { get; internal set => Set(ref field, value); }
        public bool IsAudioConnected { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> AudioVolume { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Switches the Effect controller's refresh of the module settings on or off.
        /// </summary>
        public bool IsBelevingsModuleSettingsAutoUpdate
        {
            get;
            set
            {
                // The flag is stored before it is forwarded. The controller is reached through
                // Gfp.Instance, so setting the flag with no fireplace produced throws
                // NullReferenceException.
                Set(ref field, value);
                Controllers.Gfp.Instance.Effect.UpdateBewegingsModuleSettings(value);
            }
        }
        public GfpProperty<bool> IsBelevingEdit { get; internal set => Set(ref field, value); }
        public uint MoodIdIgnoreNullCounter { get; set; }
        /// <summary>
        /// Only LoadMyMood replaces this array. The get and set methods below index it by
        /// (int)CustomMood, so they need it loaded and that value within 0 to 2.
        /// </summary>
        public MyMood[] MyMood { get; private set => Set(ref field, value); }
        public GfpProperty<string> MyMoodName { get; internal set => Set(ref field, value); }
        public GfpProperty<MoodEditTransition> MoodEditTopTransition { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> FireLedIntensity { get; internal set => Set(ref field, value); }
        public bool IsFireLedRgbConnected { get; internal set => Set(ref field, value); }
        public GfpProperty<MoodEditTransition> MoodEditBottomTransition { get; internal set => Set(ref field, value); }
        public GfpProperty<MoodEditTransition> MoodEditGroundTransition { get; internal set => Set(ref field, value); }

        // Live pixel colours of the mood being edited (one per pixel, count as the hardware has).
        public GfpProperty<Color[]> MoodEditTopPixel { get; internal set => Set(ref field, value); }
        public GfpProperty<Color[]> MoodEditFireLed { get; internal set => Set(ref field, value); }
        public GfpProperty<Color[]> MoodEditBottomPixel { get; internal set => Set(ref field, value); }
        public GfpProperty<Color[]> MoodEditGroundPixel { get; internal set => Set(ref field, value); }

        /// <summary>
        /// Resolved on every use, so after CleanUp and a new connection the calls reach the new
        /// controller.
        /// </summary>
        static Controllers.Effect Effect => Controllers.Gfp.Instance.Effect;

        public void MoodIntensity(int moodIntensity) => Effect.MoodIntensity.Value = moodIntensity;

        /// <summary>
        /// Writes the id only. Unlike SetMyMood, it does not refresh the edit values.
        /// </summary>
        public void SetMood(int moodId) => Effect.MoodId.Value = moodId;

        /// <summary>
        /// A user mood's id is the connection's MyMoodIdBase plus the CustomMood value.
        /// </summary>
        public void SetMyMood(CustomMood myMood)
        {
            // Example: with MyMoodIdBase 100 and a mood value of 2, the id written is 102.
            SetMood(Controllers.Gfp.Instance.MyMoodIdBase + (int)myMood);
            // Runs after the id is written, because UpdateMoodEdit reads Effect.MoodId back to
            // choose the slot.
            UpdateMoodEdit();
        }

        /// <summary>
        /// Creates the three user moods of the connected fireplace, their pixels taken from the
        /// edit values the Effect controller holds.
        /// </summary>
        public void LoadMyMood()
        {
            // The lambda runs once per slot, so each slot gets its own converted arrays and a
            // later pixel edit in one slot leaves the others alone. A null edit value gives an
            // empty array.
            MyMood = Enumerable.Range(0, 3).Select(slot => new MyMood
            {
                Id = Controllers.Gfp.Instance.MyMoodIdBase + slot,
                MoodEditTopPixel = ToArgb(MoodEditTopPixel?.Value),
                MoodEditFireLed = ToArgb(MoodEditFireLed?.Value),
                MoodEditBottomPixel = ToArgb(MoodEditBottomPixel?.Value),
                MoodEditGroundPixel = ToArgb(MoodEditGroundPixel?.Value),
            }).ToArray();
        }

        public string GetMyMoodName(CustomMood myMood) => MyMood[(int)myMood].Name;

        /// <summary>
        /// A null, empty or blank name falls back to defaultName.
        /// </summary>
        public void SetMyMoodName(CustomMood myMood, string name, string defaultName) =>
            Edit(myMood, mood => mood.Name = string.IsNullOrWhiteSpace(name) ? defaultName : name);

        public MoodEditTransition GetMyMoodTopTransition(CustomMood myMood) => MyMood[(int)myMood].MoodEditTopTransition;

        public void SetMyMoodTopTransition(CustomMood myMood, MoodEditTransition topTransition) =>
            Edit(myMood, mood => mood.MoodEditTopTransition = topTransition);

        public MoodEditTransition GetMyMoodBottomTransition(CustomMood myMood) => MyMood[(int)myMood].MoodEditBottomTransition;

        public void SetMyMoodBottomTransition(CustomMood myMood, MoodEditTransition bottomTransition) =>
            Edit(myMood, mood => mood.MoodEditBottomTransition = bottomTransition);

        public MoodEditTransition GetMyMoodGroundTransition(CustomMood myMood) => MyMood[(int)myMood].MoodEditGroundTransition;

        public void SetMyMoodGroundTransition(CustomMood myMood, MoodEditTransition groundTransition) =>
            Edit(myMood, mood => mood.MoodEditGroundTransition = groundTransition);

        /// <summary>
        /// Returns new Color arrays on each call. Changing them does not change the stored mood;
        /// only the Set methods do that.
        /// </summary>
        public Color[] GetMyMoodTopPixel(CustomMood myMood) => ToColors(MyMood[(int)myMood].MoodEditTopPixel);

        public Color[] GetMyMoodLedPixel(CustomMood myMood) => ToColors(MyMood[(int)myMood].MoodEditFireLed);

        public Color[] GetMyMoodBottomPixel(CustomMood myMood) => ToColors(MyMood[(int)myMood].MoodEditBottomPixel);

        public Color[] GetMyMoodGroundPixel(CustomMood myMood) => ToColors(MyMood[(int)myMood].MoodEditGroundPixel);

        public void SetMyMoodTopPixel(CustomMood myMood, int index, Color color) =>
            Edit(myMood, mood => mood.MoodEditTopPixel = WithPixel(mood.MoodEditTopPixel, index, color));

        public void SetMyMoodFireLed(CustomMood myMood, int index, Color color) =>
            Edit(myMood, mood => mood.MoodEditFireLed = WithPixel(mood.MoodEditFireLed, index, color));

        public void SetMyMoodBottomPixel(CustomMood myMood, int index, Color color) =>
            Edit(myMood, mood => mood.MoodEditBottomPixel = WithPixel(mood.MoodEditBottomPixel, index, color));

        public void SetMyMoodGroundPixel(CustomMood myMood, int index, Color color) =>
            Edit(myMood, mood => mood.MoodEditGroundPixel = WithPixel(mood.MoodEditGroundPixel, index, color));

        /// <summary>
        /// Writes the selected user mood into the edit values, so the fireplace shows it; an edit
        /// value the controller does not hold (null) is left out.
        /// </summary>
        public void UpdateMoodEdit()
        {
            // The slot is the selected mood id minus MyMoodIdBase, e.g. 102 - 100 = slot 2. An id
            // outside the three user moods indexes outside the array and throws
            // IndexOutOfRangeException.
            MyMood mood = MyMood[Effect.MoodId.Value - Controllers.Gfp.Instance.MyMoodIdBase];

            Apply(MyMoodName, mood.Name ?? string.Empty);
            Apply(MoodEditTopTransition, mood.MoodEditTopTransition);
            Apply(MoodEditTopPixel, ToColors(mood.MoodEditTopPixel));
            // The flame LED transition is written to the Fire interface, because this interface
            // has no such edit value.
            Apply(Middleware.Interfaces.Fire.FlameLedTransition, mood.FlameLedTransition);
            Apply(MoodEditFireLed, ToColors(mood.MoodEditFireLed));
            Apply(MoodEditBottomTransition, mood.MoodEditBottomTransition);
            Apply(MoodEditBottomPixel, ToColors(mood.MoodEditBottomPixel));
            Apply(MoodEditGroundTransition, mood.MoodEditGroundTransition);
            Apply(MoodEditGroundPixel, ToColors(mood.MoodEditGroundPixel));
        }

        void Edit(CustomMood myMood, Action<MyMood> change)
        {
            // Changes the slot in place, then shows the selected mood, which can be a different
            // slot from the one edited.
            change(MyMood[(int)myMood]);
            UpdateMoodEdit();
        }

        static void Apply<T>(GfpProperty<T> property, T value)
        {
            // Skips a wrapper that has not been assigned, so a mood can be shown before every edit
            // value exists.
            if (property != null)
            {
                property.Value = value;
            }
        }

        /// <summary>
        /// The pixel array grows to hold the index, as a mood starts with the pixels the
        /// controller reported.
        /// </summary>
        static uint[] WithPixel(uint[] pixels, int index, Color color)
        {
            pixels = pixels ?? Array.Empty<uint>();
            if (pixels.Length <= index)
            {
                // Example: with 2 stored pixels and index 4, the array is resized to 5. Slots 2
                // and 3 become 0 and slot 4 gets the colour. Array.Resize makes a new array, which
                // is why the caller assigns the returned one back.
                Array.Resize(ref pixels, index + 1);
            }

            // A negative index passes the size check and throws here.
            pixels[index] = ToArgb(color);
            return pixels;
        }

        /// <summary>
        /// Color.FromUint reads the packed value as ARGB, the layout ToArgb builds, so a stored
        /// pixel converts back to the same colour up to rounding.
        /// </summary>
        static Color[] ToColors(uint[] pixels) => (pixels ?? Array.Empty<uint>()).Select(Color.FromUint).ToArray();

        static uint[] ToArgb(Color[] colors) => (colors ?? Array.Empty<Color>()).Select(ToArgb).ToArray();

        /// <summary>
        /// Xamarin.Forms colour channels are doubles from 0 to 1. Each is scaled to 0–255, rounded
        /// and shifted into ARGB. Example: A 1, R 1, G 0.5, B 0 gives 255, 255, 128 and 0
        /// (Math.Round takes 127.5 to the even 128), packed as 0xFFFF8000.
        /// </summary>
        static uint ToArgb(Color color) =>
            (uint)Math.Round(color.A * 255) << 24 | (uint)Math.Round(color.R * 255) << 16 |
            (uint)Math.Round(color.G * 255) << 8 | (uint)Math.Round(color.B * 255);
    }
}
