/*
 * Holds the view state for editing the bottom light of a custom mood: the available transitions
 * with their matching carousel icons, plus a colour picker for bottom pixels. The constructor
 * chooses the transition set once, from the software id reported through Controllers.Gfp.Instance,
 * so older software ids get fewer options. Setters notify bindings only on real changes.
 * ShowColorPicker must record a pixel index before HideColorPicker sends the chosen colour for
 * that pixel through the middleware and closes the picker.
 */
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using NorvaTro.Gfp.Hmi.Model;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Design;
using Component = NorvaTro.Gfp.Design.Component;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    public class MoodEditLightBottom : INotifyPropertyChanged
    {
        private double carouselTransparencyWidth;
        private bool isPickingColor;
        /// <summary>
        /// Captured by ShowColorPicker and used later by HideColorPicker.
        /// </summary>
        private int bottomPixelIndex;

        /// <summary>
        /// Static, so each constructor call overwrites it for every instance; the most recently
        /// constructed view model decides its contents.
        /// </summary>
        public static MoodEditTransition[] MoodEditTransitionBottom { get; private set; }
        public CarouselItem[] MoodEditCarouselTransitionBottom { get; private set; }

        /// <summary>
        /// Both branches fill the two arrays in the same order, so transition i pairs with icon i.
        /// A SoftwareId of V0024 or newer gets 10 entries, the last two being FlameLedIndependent
        /// and LargeFlame. Any lower id gets only the first 8 entries, Montage through Outline.
        /// </summary>
        private void SetMoodEditTransitionBottom()
        {
            if (Controllers.Gfp.Instance != null)
            {
                if (Controllers.Gfp.Instance.FenveDex.SoftwareId.Value >= Controllers.Honeywell.ItcControllerSoftwareVersion.V0024)
                {
                    MoodEditTransitionBottom  = new MoodEditTransition[] { MoodEditTransition.Montage, MoodEditTransition.RotationLeft, MoodEditTransition.RotationRight, MoodEditTransition.SlideLeft, MoodEditTransition.SlideRight, MoodEditTransition.Expand, MoodEditTransition.Collapse, MoodEditTransition.Outline, MoodEditTransition.FlameLedIndependent, MoodEditTransition.LargeFlame };
                    MoodEditCarouselTransitionBottom = new CarouselItem[10] { new CarouselItem() { ImageName = "iconMinus.png" }, new CarouselItem() { ImageName = "iconRotateLeft.png" }, new CarouselItem() { ImageName = "iconRotateRight.png" }, new CarouselItem() { ImageName = "iconArrowLeft.png" }, new CarouselItem() { ImageName = "iconArrowRight.png" }, new CarouselItem() { ImageName = "iconArrowExpand.png" }, new CarouselItem() { ImageName = "iconArrowCollapse.png" }, new CarouselItem() { ImageName = "iconSquareOutline.png" }, new CarouselItem { ImageName = "iconMoodEditUpdate.png" }, new CarouselItem { ImageName = "iconShimmer.png" } };
                }
                else
                {
                    MoodEditTransitionBottom = new MoodEditTransition[] { MoodEditTransition.Montage, MoodEditTransition.RotationLeft, MoodEditTransition.RotationRight, MoodEditTransition.SlideLeft, MoodEditTransition.SlideRight, MoodEditTransition.Expand, MoodEditTransition.Collapse, MoodEditTransition.Outline };
                    MoodEditCarouselTransitionBottom = new CarouselItem[8] { new CarouselItem() { ImageName = "iconMinus.png" }, new CarouselItem() { ImageName = "iconRotateLeft.png" }, new CarouselItem() { ImageName = "iconRotateRight.png" }, new CarouselItem() { ImageName = "iconArrowLeft.png" }, new CarouselItem() { ImageName = "iconArrowRight.png" }, new CarouselItem() { ImageName = "iconArrowExpand.png" }, new CarouselItem() { ImageName = "iconArrowCollapse.png" }, new CarouselItem() { ImageName = "iconSquareOutline.png" } };
                }
            }
            else
            {
                Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Critical, "DE GFP-INSTANTIE IS NULL");
            }            
        }

        public Thickness LayoutPadding { get; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        public double CarouselTransparencyWidth
        {
            get { return carouselTransparencyWidth; }
            internal set
            {
                if (value != carouselTransparencyWidth)
                {
                    carouselTransparencyWidth = value;
                    OnPropertyChanged(nameof(CarouselTransparencyWidth));
                }
            }
        }

        public bool IsPickingColor
        {
            get { return isPickingColor; }
            internal set
            {
                if (value != isPickingColor)
                {
                    isPickingColor = value;
                    OnPropertyChanged(nameof(IsPickingColor));
                }
            }
        }

        public MoodEditLightBottom()
        {
            // The implicit conversion from double to Thickness gives 20 on all sides.
            LayoutPadding = 20;
            // This must run during construction because the arrays have private setters that raise
            // no PropertyChanged, so a later reassignment would not reach existing bindings.
            SetMoodEditTransitionBottom();
        }

        internal void ShowColorPicker(int pixelIndex)
        {
            bottomPixelIndex = pixelIndex;
            IsPickingColor = true;
        }

        internal void HideColorPicker(CustomMood myMood, Color bottomPixelColor)
        {
            // Uses the index saved by the latest ShowColorPicker call; the picker closes only
            // after the colour has been handed to the middleware.
            Middleware.Interfaces.Effect.SetMyMoodBottomPixel(myMood, bottomPixelIndex, bottomPixelColor);
            IsPickingColor = false;
        }
    }
}
