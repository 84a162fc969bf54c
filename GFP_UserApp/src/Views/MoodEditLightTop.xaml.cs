/*
 * Code-behind for a page that edits the top light of one custom mood. The CustomMood constructor
 * reads the mood's stored top transition, selects it in the carousel and paints six pixel buttons
 * from the mood's top pixel colours. Carousel selections and colour-picker results are written
 * back to the mood through the middleware effect and the view model, and the pixels are repainted
 * after each colour change. While the page is visible, the effect's IsBelevingEdit flag is true if
 * a Gfp instance exists.
 */
using System.ComponentModel;
using System;
using Syncfusion.SfCarousel.XForms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorvaTro.Gfp.Logging;
using Button = Xamarin.Forms.Button;
using SelectionChangedEventArgs = Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs;
using Component = NorvaTro.Gfp.Design.Component;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class MoodEditLightTop
    {
        private readonly NorvaTro.Gfp.Hmi.ViewModels.MoodEditLightTop vm;
        /// <summary>
        /// This stays CustomMood.Undefined when the page is built with the parameterless constructor.
        /// Only the CustomMood overload assigns a real mood.
        /// </summary>
        private readonly CustomMood myMood = CustomMood.Undefined;

        /// <summary>
        /// Reads BindingContext only after InitializeComponent. A BindingContext of another type
        /// throws InvalidCastException here, and a null one leaves vm null.
        /// </summary>
        public MoodEditLightTop()
        {
            InitializeComponent();
            vm = (NorvaTro.Gfp.Hmi.ViewModels.MoodEditLightTop)BindingContext;
        }

        public MoodEditLightTop(CustomMood myMood) : this()
        {
            MoodEditTransition topTransition = Middleware.Interfaces.Effect.GetMyMoodTopTransition(myMood);
            // Array.IndexOf returns -1 when the stored transition is not in MoodEditTransitionTop.
            // The carousel then keeps its default selection and the else branch logs an error.
            int topTransitionIndex = Array.IndexOf(NorvaTro.Gfp.Hmi.ViewModels.MoodEditLightTop.MoodEditTransitionTop, topTransition);

            // Must come before SelectedIndex, whose SelectionChanged runs SetTopTransition, and
            // before SetTopPixelBackgroundColor: both use myMood.
            this.myMood = myMood;

            if (topTransitionIndex >= 0)
            {
                carouselPattern.SelectedIndex = topTransitionIndex;
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error,
                    $"{nameof(topTransitionIndex)} = {topTransitionIndex} wordt niet ondersteund.");
            }

            // Pixel buttons are painted here and after each HideColorPicker; the parameterless
            // constructor alone never paints them.
            SetTopPixelBackgroundColor();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Controllers.Gfp.Instance != null)
            {
                // Raised on every appearance and cleared in OnDisappearing, so the flag is true
                // only while this page is shown.
                Middleware.Interfaces.Effect.IsBelevingEdit.Value = true;
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "DE GFP-INSTANTIE IS NULL");
            }
        }
        protected override void OnDisappearing()
        {
            if (Controllers.Gfp.Instance != null)
            {
                // The flag is cleared before base.OnDisappearing runs.
                Middleware.Interfaces.Effect.IsBelevingEdit.Value = false;
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "DE GFP-INSTANTIE IS NULL");
            }

            base.OnDisappearing();
        }

        void SetCarousel(object sender, EventArgs e)
        {
            ((SfCarousel)sender).SelectedItemOffset = (int)Math.Round((Device.RuntimePlatform == Device.Android ? 90 : 30) * ((SfCarousel)sender).Width / ((SfCarousel)sender).Height);
            // Half of the page width left after the horizontal padding and one carousel height.
            // For example, page width 400, padding 20 and height 200 give (400 − 20 − 200) / 2 =
            // 90.
            vm.CarouselTransparencyWidth = (Width - vm.LayoutPadding.HorizontalThickness - ((SfCarousel)sender).Height) / 2;
        }
        void SetTopTransition(object sender, SelectionChangedEventArgs e)
        {
            // Rejects any index outside the array, including -1 for no selection, so the mood is
            // written only with a listed transition.
            if (e.SelectedIndex >= 0 && e.SelectedIndex < NorvaTro.Gfp.Hmi.ViewModels.MoodEditLightTop.MoodEditTransitionTop.Length)
            {
                MoodEditTransition selectedTransition = NorvaTro.Gfp.Hmi.ViewModels.MoodEditLightTop.MoodEditTransitionTop[e.SelectedIndex];

                Middleware.Interfaces.Effect.SetMyMoodTopTransition(myMood, selectedTransition);
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error,
                    $"{nameof(e.SelectedIndex)} = {e.SelectedIndex} wordt niet ondersteund.");
            }
        }

        /// <summary>
        /// Shows only the even indices 0 to 10, which is why at least 11 colours are required. A
        /// black entry is drawn as a transparent button with a 2.5 border, and any other colour
        /// fills the button with no border. For example, { Red, x, Black, … } makes topPixel0 red
        /// and borderless and topPixel2 transparent and outlined.
        /// </summary>
        internal void SetTopPixelBackgroundColor()
        {
            Color[] topPixel = Middleware.Interfaces.Effect.GetMyMoodTopPixel(myMood);

            if (topPixel.Length >= 11)
            {
                if (topPixel[0] == Color.Black)
                {
                    topPixel0.BackgroundColor = Color.Transparent;
                    topPixel0.BorderWidth = 2.5;
                }
                else
                {
                    topPixel0.BackgroundColor = topPixel[0];
                    topPixel0.BorderWidth = 0;
                }

                if (topPixel[2] == Color.Black)
                {
                    topPixel2.BackgroundColor = Color.Transparent;
                    topPixel2.BorderWidth = 2.5;
                }
                else
                {
                    topPixel2.BackgroundColor = topPixel[2];
                    topPixel2.BorderWidth = 0;
                }

                if (topPixel[4] == Color.Black)
                {
                    topPixel4.BackgroundColor = Color.Transparent;
                    topPixel4.BorderWidth = 2.5;
                }
                else
                {
                    topPixel4.BackgroundColor = topPixel[4];
                    topPixel4.BorderWidth = 0;
                }

                if (topPixel[6] == Color.Black)
                {
                    topPixel6.BackgroundColor = Color.Transparent;
                    topPixel6.BorderWidth = 2.5;
                }
                else
                {
                    topPixel6.BackgroundColor = topPixel[6];
                    topPixel6.BorderWidth = 0;
                }

                if (topPixel[8] == Color.Black)
                {
                    topPixel8.BackgroundColor = Color.Transparent;
                    topPixel8.BorderWidth = 2.5;
                }
                else
                {
                    topPixel8.BackgroundColor = topPixel[8];
                    topPixel8.BorderWidth = 0;
                }

                if (topPixel[10] == Color.Black)
                {
                    topPixel10.BackgroundColor = Color.Transparent;
                    topPixel10.BorderWidth = 2.5;
                }
                else
                {
                    topPixel10.BackgroundColor = topPixel[10];
                    topPixel10.BorderWidth = 0;
                }
            }
            else
            {
                // Shorter arrays leave every pixel button unchanged.
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error,
                    $"{nameof(topPixel)} {nameof(topPixel.Length)} = {topPixel.Length} wordt niet ondersteund.");
            }
        }

        void ShowColorPicker(object sender, EventArgs e)
        {
            if (sender is Button button)
            {
                // CommandParameter must be a string holding an integer; otherwise the cast or
                // int.Parse throws.
                int index = int.Parse((string)button.CommandParameter);
                vm.ShowColorPicker(index);
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error,
                    $"{nameof(sender)} '{sender.GetType()}' dient '{nameof(Button)}' te zijn.");
            }
        }
        void HideColorPicker(object sender, EventArgs e)
        {
            if (sender is Button button)
            {
                Color buttonColor = button.BackgroundColor;

                // Reverses the mapping in SetTopPixelBackgroundColor, so a transparent button is
                // stored as black.
                if (buttonColor == Color.Transparent)
                {
                    buttonColor = Color.Black;
                }

                vm.HideColorPicker(myMood, buttonColor);
                // Repaints after the view model has stored the colour, so the buttons show the
                // mood's saved pixels.
                SetTopPixelBackgroundColor();
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error,
                    $"{nameof(sender)} '{sender.GetType()}' dient '{nameof(Button)}' te zijn.");
            }
        }
        void UpdateMoodEdit(object sender, EventArgs e)
        {
            // Forwards the event to the effect without using the sender or arguments.
            Middleware.Interfaces.Effect.UpdateMoodEdit();
        }
    }
}
