/*
 * Holds the state a bound view needs to edit the ground light pixels of a custom mood. The
 * constructor sets a fixed padding and fills the transition list with its matching carousel icons.
 * Views follow CarouselTransparencyWidth and IsPickingColor through change notifications. Editing
 * a pixel takes two calls in order: ShowColorPicker remembers the pixel and raises the picking
 * flag, then HideColorPicker writes the chosen colour for that pixel through the middleware effect
 * interface and lowers the flag.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Hmi.Model;

using MoodEditTransitionType = NorvaTro.Gfp.Interfaces.MoodEditTransition;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    public class MoodEditLightGround : INotifyPropertyChanged
    {
        private double carouselTransparencyWidth;

        private bool isPickingColor;

        /// <summary>
        /// Only ShowColorPicker sets this and HideColorPicker reads it, so it holds 0 until the
        /// first ShowColorPicker call.
        /// </summary>
        private int pixelIndex;

        /// <summary>
        /// Because this is static, each construction of the class replaces the array that every
        /// instance sees.
        /// </summary>
        public static MoodEditTransition[] MoodEditTransition
        {
            get;
            private set;
        }

        public CarouselItem[] MoodEditCarouselTransition
        {
            get;
            private set;
        }

        private void SetMoodEditTransition()
        {
            // Both arrays are filled in the same order with four entries each, so index 2 here
            // lines up with the third carousel icon below.
            MoodEditTransition = new MoodEditTransition[]
            {
                MoodEditTransitionType.None,
                MoodEditTransitionType.MoodEditTransitionHole,
                MoodEditTransitionType.MoodEditTransitionUpdate,
                MoodEditTransitionType.MoodEditTransitionShimmer
            };

            MoodEditCarouselTransition = new CarouselItem[]
            {
                new CarouselItem() {ImageName = "iconMinus.png"},
                new CarouselItem() {ImageName = "iconSquareOutline.png"},
                new CarouselItem() {ImageName = "iconMoodEditUpdate.png"},
                new CarouselItem() {ImageName = "iconShimmer.png"}
            };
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
            get {
                return carouselTransparencyWidth; 
            }
            internal set {
                // An unchanged value raises no event, so bound views refresh only on a real
                // change.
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

        public MoodEditLightGround()
        {
            // A single number converts to a Thickness with a padding of 20 on all four sides.
            LayoutPadding = 20;

            SetMoodEditTransition();
        }

        internal void ShowColorPicker(int pixelIndex)
        {
            this.pixelIndex = pixelIndex;
            IsPickingColor = true;
        }

        internal void HideColorPicker(CustomMood myMood, Color pixelColor)
        {
            // The colour is written before the flag is lowered, so if this call throws,
            // IsPickingColor stays true.
            Middleware.Interfaces.Effect.SetMyMoodGroundPixel(myMood, pixelIndex, pixelColor);
            IsPickingColor = false;
        }
    }
}
