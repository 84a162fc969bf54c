namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// One of the user's own moods (see <see cref="CustomMood"/>): its name, fire pattern, and the
    /// transition and pixel colours of each light.
    /// </summary>
    public class MyMood : IMyMood
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public MoodEditTransition MoodEditTopTransition { get; set; }

        public uint[] MoodEditTopPixel { get; set; }

        public MoodEditTransition FlameLedTransition { get; set; }

        public int PatternId { get; set; }

        public uint[] MoodEditFireLed { get; set; }

        public MoodEditTransition MoodEditBottomTransition { get; set; }

        public uint[] MoodEditBottomPixel { get; set; }

        public MoodEditTransition MoodEditGroundTransition { get; set; }

        public uint[] MoodEditGroundPixel { get; set; }
    }
}
