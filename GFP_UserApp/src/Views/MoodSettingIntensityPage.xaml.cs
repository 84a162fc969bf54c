/*
 * Draws a rotary dial and an icon for the shared mood intensity setting on a SkiaSharp canvas, and
 * turns drags on the dial into new intensity values. While the page is visible it listens for
 * changes to the shared MoodIntensity property and repaints when Value changes. Each paint reads
 * Min, Max and Value fresh. Touches move the rotary between Normal and Focused, and values are
 * sent only while it is Focused.
 */
using System.ComponentModel;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class MoodSettingIntensityPage
    {
        private const string moodIntensityIconFlame = "OEM_vlammen_Splash.svg";
        private const string moodIntensityIconForest = "forest.svg";
        /// <summary>
        /// Both ranges are inclusive: 0 to 59 selects the flame icon and 60 to 100 selects the
        /// forest icon.
        /// </summary>
        private static readonly (int, int) moodIntensityRangeFlame = (0, 59);
        private static readonly (int, int) moodIntensityRangeForest = (60, 100);
        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false)
        {
            HasGap = true,
            State = ControlState.Normal
        };
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, null)
        {
            State = ControlState.Normal
        };

        public MoodSettingIntensityPage() => InitializeComponent();

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing here and unsubscribing in OnDisappearing keeps one handler per visible
            // period, so repeated appearances do not stack handlers.
            Controllers.Gfp.Instance.Effect.MoodIntensity.PropertyChanged += MoodIntensity_PropertyChanged;
        }

        protected override void OnDisappearing()
        {
            Controllers.Gfp.Instance.Effect.MoodIntensity.PropertyChanged -= MoodIntensity_PropertyChanged;
            base.OnDisappearing();
        }

        private void SKCanvasView_PaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            new SKBackground().Paint(e.Surface.Canvas);
            // A null Value is drawn as 0 by GetValueOrDefault, which also falls in the flame range
            // for the icon below.
            rotary.CalculateAngle(Controllers.Gfp.Instance.Effect.MoodIntensity.Min, Controllers.Gfp.Instance.Effect.MoodIntensity.Max, Controllers.Gfp.Instance.Effect.MoodIntensity.Value.GetValueOrDefault());
            rotary.Paint(e.Surface.Canvas);
            // For example, a Value of 75 selects forest.svg and a Value of 59 selects the flame
            // icon.
            image.ResourcePath = GetResourcePath(Controllers.Gfp.Instance.Effect.MoodIntensity.Value.GetValueOrDefault());
            image.Paint(e.Surface.Canvas);
        }

        private string GetResourcePath(int moodIntensity)
        {
            if(moodIntensityRangeFlame.Item1 <= moodIntensity && moodIntensity <= moodIntensityRangeFlame.Item2)
            {
                return moodIntensityIconFlame;
            }
            if(moodIntensityRangeForest.Item1 <= moodIntensity && moodIntensity <= moodIntensityRangeForest.Item2)
            {
                return moodIntensityIconForest;
            }
            // Values outside both ranges, such as -1 or 101, are logged as a warning and get an
            // empty path.
            Logging.Log(this, 2u, 0u, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(moodIntensity)} = {(double)moodIntensity} wordt niet ondersteund.");
            return string.Empty;
        }

        private void SKCanvasView_Touch(object sender, SkiaSharp.Views.Forms.SKTouchEventArgs e)
        {
            // Events are processed only when the touch hits the rotary, or when it is Released or
            // Cancelled anywhere, so focus is dropped even after the finger has slid off the dial.
            if(rotary.Click(e.Location)
                || e.ActionType == SkiaSharp.Views.Forms.SKTouchAction.Released
                || e.ActionType == SkiaSharp.Views.Forms.SKTouchAction.Cancelled)
            {
                var canvasView = (SkiaSharp.Views.Forms.SKCanvasView)sender;
                switch(e.ActionType)
                {
                    case SkiaSharp.Views.Forms.SKTouchAction.Entered:
                    case SkiaSharp.Views.Forms.SKTouchAction.Pressed:
                        if(rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            canvasView.InvalidateSurface();
                        }
                        break;
                    case SkiaSharp.Views.Forms.SKTouchAction.Moved:
                        // A double in the rotary's BindingContext is rounded to the nearest int
                        // (42.6 becomes 43) and sent as the new intensity.
                        if(rotary.State == ControlState.Focused && rotary.BindingContext is double degree)
                        {
                            Middleware.Interfaces.Effect.MoodIntensity((int)System.Math.Round(degree));
                            canvasView.InvalidateSurface();
                        }
                        break;
                    case SkiaSharp.Views.Forms.SKTouchAction.Released:
                    case SkiaSharp.Views.Forms.SKTouchAction.Cancelled:
                    case SkiaSharp.Views.Forms.SKTouchAction.Exited:
                        if(rotary.State == ControlState.Focused)
                        {
                            // Restores whatever state the rotary held before it took focus.
                            rotary.UpdateColors(false, rotary.PreviousState);
                            canvasView.InvalidateSurface();
                        }
                        break;
                }
            }
            // Marking every event handled keeps the canvas receiving the rest of the touch
            // sequence, such as Moved and Released.
            e.Handled = true;
        }

        private void MoodIntensity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property are ignored, so only a new Value triggers a repaint.
            if(e.PropertyName == nameof(Controllers.Gfp.Instance.Effect.MoodIntensity.Value))
            {
                canvasControl.InvalidateSurface();
            }
        }
    }
}
