/*
 * Holds the state a bound view needs to edit the top light pixels of a custom mood. It is built
 * like the ground view-model, but the list of transitions depends on the controller software. The
 * constructor sets a fixed padding and reads the software id from the shared Controllers.Gfp
 * instance. Newer software gets four transitions, older software gets two, and a missing instance
 * only logs an error. ShowColorPicker stores the pixel index and raises IsPickingColor, then
 * HideColorPicker sends the chosen colour for that stored index through the middleware effect
 * interface and lowers the flag.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Hmi.Model;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    public class MoodEditLightTop : INotifyPropertyChanged
    {
        private double carouselTransparencyWidth;

        private bool isPickingColor;

        /// <summary>
        /// Holds the index from the last ShowColorPicker call, which HideColorPicker then uses, so
        /// calling HideColorPicker first writes pixel 0.
        /// </summary>
        private int topPixelIndex;

        /// <summary>
        /// This is static and each construction reassigns it, so the last instance created decides
        /// what every instance reads. If that construction found no controller, the earlier array,
        /// or null, is left in place.
        /// </summary>
        public static MoodEditTransition[] MoodEditTransitionTop
        {
            get;
            private set;
        }

        public CarouselItem[] MoodEditCarouselTransitionTop
        {
            get;
            private set;
        }

        private void SetMoodEditTransitionTop()
        {
            if (Controllers.Gfp.Instance != null)
            {
                // For example, software at V0024 or above lists None, Hole, Update and Shimmer,
                // while anything lower lists only None and Hole, with two icons to match.
                if (Controllers.Gfp.Instance.FenveDex.SoftwareId.Value >= ItcControllerSoftwareVersion.V0024)
                {
                    MoodEditTransitionTop = new MoodEditTransition[]
                    {
                        MoodEditTransition.None,
                        MoodEditTransition.MoodEditTransitionHole,
                        MoodEditTransition.MoodEditTransitionUpdate,
                        MoodEditTransition.MoodEditTransitionShimmer
                    };

                    MoodEditCarouselTransitionTop = new CarouselItem[]
                    {
                        new CarouselItem() { ImageName = "iconMinus.png"},
                        new CarouselItem() {ImageName = "iconSquareOutline.png"},
                        new CarouselItem() { ImageName = "iconMoodEditUpdate.png"},
                        new CarouselItem() {ImageName = "iconShimmer.png"}
                    };
                }
                else
                {
                    MoodEditTransitionTop = new MoodEditTransition[]
                    {
                        MoodEditTransition.None,
                        MoodEditTransition.MoodEditTransitionHole
                    };

                    MoodEditCarouselTransitionTop = new CarouselItem[]
                    {
                        new CarouselItem() { ImageName = "iconMinus.png"},
                        new CarouselItem() {ImageName = "iconSquareOutline.png"}
                    };
                }
            }
            else
            {
                // Neither array is assigned on this path, so MoodEditCarouselTransitionTop stays
                // null for this instance and the static list keeps its earlier value.
                Logging.Log(
                    this, 
                    2, 
                    0, 
                    string.Format(
                        "{0}", Design.Component.Onbekend),
                        LogLevel.Error, 
                        "DE GFP-INSTANTIE IS NULL"
                );
            }
        }

        public Thickness LayoutPadding
        {
            get;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public double CarouselTransparencyWidth
        {
            get
            {
                return carouselTransparencyWidth;
            }
            internal set
            {
                // No event is raised when the new value equals the current one.
                if (value != carouselTransparencyWidth)
                {
                    carouselTransparencyWidth = value;

                    OnPropertyChanged("CarouselTransparencyWidth");
                }
            }
        }

        public bool IsPickingColor
        {
            get
            {
                return isPickingColor;
            }
            internal set
            {
                if (value != isPickingColor)
                {
                    isPickingColor = value;

                    OnPropertyChanged("IsPickingColor");
                }
            }
        }

        public MoodEditLightTop()
        {
            LayoutPadding = 20;

            SetMoodEditTransitionTop();
        }

        internal void ShowColorPicker(int pixelIndex)
        {
            topPixelIndex = pixelIndex;
            IsPickingColor = true;
        }

        internal void HideColorPicker(CustomMood myMood, Color topPixelColor)
        {
            // Unlike the ground view-model, this sends the colour to the top-pixel setter. The
            // flag is lowered only after the call returns, so a call that throws leaves the picker
            // flagged.
            Middleware.Interfaces.Effect.SetMyMoodTopPixel(myMood, topPixelIndex, topPixelColor);
            IsPickingColor = false;
        }
    }
}
