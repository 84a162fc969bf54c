/*
 * Holds the view state for choosing a fire pattern and editing flame LED colours: the selected
 * pattern index, the carousel image lists and whether the colour picker is open. Each property
 * setter raises PropertyChanged only when the value really changes, so bindings get no redundant
 * events. ShowColorPicker records which LED is being edited and opens the picker. HideColorPicker
 * then writes the chosen colour for that same LED to the custom mood through the middleware effect
 * interface and closes the picker, so the two must be called in that order.
 */
using Xamarin.Forms;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Model;
using NorvaTro.Gfp.Hmi.Views;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Interfaces;
using System.ComponentModel;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    public class FirePatternBlocks : INotifyPropertyChanged
    {
        private double carouselTransparencyWidth;
        private bool isPickingColor;
        /// <summary>
        /// Set by ShowColorPicker and read by HideColorPicker; it is still 0 if HideColorPicker
        /// runs before any ShowColorPicker call.
        /// </summary>
        private int fireLedIndex;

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

        /// <summary>
        /// Because firePattern starts at -1, the first assignment of any other index (for example
        /// 0) counts as a change and notifies bindings.
        /// </summary>
        public int FirePattern
        {
            get => firePattern;
            set
            {
                if (value != firePattern)
                {
                    firePattern = value;
                    OnPropertyChanged(nameof(FirePattern));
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

        /// <summary>
        /// Static, so all instances share it; its two entries have the same order as the two icons
        /// in MoodEditCarouselFlameLedTransition.
        /// </summary>
        public static MoodEditTransition[] MoodEditFlameLedTransition { get; } = { MoodEditTransition.FlameLedIndependent, MoodEditTransition.LargeFlame };
        public CarouselItem[] MoodEditCarouselFlameLedTransition { get; } = { new CarouselItem { ImageName ="iconMoodEditUpdate.png" }, new CarouselItem { ImageName = "iconShimmer.png" } };
        public CarouselItem[] MoodEditCarouselTransitionFlame { get; } = {
            new CarouselItem { ImageName = "Standaard_vuur.png" },
            new CarouselItem { ImageName = "Hout_vuur.png" },
            new CarouselItem { ImageName = "ECO_vuur.png" },
            new CarouselItem { ImageName = "Romantisch_vuur.png" },
            new CarouselItem { ImageName = "Party_vuur.png" } };

        private int firePattern = -1;

        public FirePatternBlocks()
        {
            // Thickness converts implicitly from a double, giving a padding of 20 on every side.
            LayoutPadding = 20;
        }

        internal void ShowColorPicker(int pixelIndex)
        {
            fireLedIndex = pixelIndex;
            IsPickingColor = true;
        }

        internal void HideColorPicker(CustomMood myMood, Color fireLedColor)
        {
            Middleware.Interfaces.Effect.SetMyMoodFireLed(myMood, fireLedIndex, fireLedColor);
            IsPickingColor = false;
        }
    }
}
