/*
 * Declares one stored user mood. Id and Name are settable, transitions and pattern are read-only,
 * and the pixel and fire LED values are settable uint arrays.
 */
namespace NorvaTro.Gfp.Interfaces
{
    public interface IMyMood
    {
        int Id { get; set; }
        string Name { get; set; }
        MoodEditTransition MoodEditTopTransition { get; }
        uint[] MoodEditTopPixel { get; set; }
        MoodEditTransition FlameLedTransition { get; }
        int PatternId { get; }
        uint[] MoodEditFireLed { get; set; }
        MoodEditTransition MoodEditBottomTransition { get; }
        uint[] MoodEditBottomPixel { get; set; }
        MoodEditTransition MoodEditGroundTransition { get; }
        uint[] MoodEditGroundPixel { get; set; }
    }
}
