/*
 * Code-behind for a page that edits the ground layer of a custom mood: a carousel picks the ground
 * transition, and six color swatches show and change the ground pixel colors. The mood-taking
 * constructor reads the mood's current transition and pixels from the static
 * Middleware.Interfaces.Effect, selects the matching carousel item and paints the swatches.
 * Carousel selection changes write the transition back through SetTransition. Swatch buttons open
 * the view model's color picker by index, and closing it hands the chosen color back for myMood
 * and repaints. While the page is visible, Effect.IsBelevingEdit is held true.
 */
using System;
using Syncfusion.SfCarousel.XForms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoodEditLightGround
    {
        /// <summary>
        /// Taken from the BindingContext that InitializeComponent sets up from the XAML; the cast
        /// throws InvalidCastException if that context is another type.
        /// </summary>
        private readonly ViewModels.MoodEditLightGround vm;

        /// <summary>
        /// Stays CustomMood.Undefined when the page is built with the parameterless constructor, so
        /// SetTransition and HideColorPicker then act on Undefined.
        /// </summary>
        private readonly CustomMood myMood = CustomMood.Undefined;

        public MoodEditLightGround()
        {
            InitializeComponent();
            this.vm = (ViewModels.MoodEditLightGround)BindingContext;
        }

        /// <summary>
        /// Chains to this() so vm and the named controls exist before the carousel index and
        /// swatches are set.
        /// </summary>
        public MoodEditLightGround(CustomMood myMood) : this()
        {
            var groundTransition = Middleware.Interfaces.Effect.GetMyMoodGroundTransition(myMood);
            // IndexOf yields -1 when no entry matches. MoodEditTransition is the same array
            // SetTransition indexes, so carousel position and transition map one-to-one.
            var groundTransitionIndex = ViewModels.MoodEditLightGround.MoodEditTransition.IndexOf(t => t == groundTransition);
            // Setting SelectedIndex below can raise SelectionChanged, which runs SetTransition on
            // myMood, so myMood is assigned first.
            this.myMood = myMood;
            // On -1 the carousel keeps its default selection and only an error is logged.
            if (groundTransitionIndex >= 0)
            {
                carouselPattern.SelectedIndex = groundTransitionIndex;
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(groundTransitionIndex)} = {groundTransitionIndex} wordt niet ondersteund.");
            }

            // Runs after myMood is assigned so the swatches reflect this mood's pixels.
            SetPixelBackgroundColor();
        }

        /// <summary>
        /// Called before the page becomes visible
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The static Effect flag is only touched when the controller singleton exists.
            if (Controllers.Gfp.Instance != null)
            {
                Middleware.Interfaces.Effect.IsBelevingEdit.Value = true;
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "DE GFP-INSTANTIE IS NULL");
            }
        }

        /// <summary>
        /// Called before the page is no longer visible.
        /// </summary>
        protected override void OnDisappearing()
        {
            // Clears the edit flag before base.OnDisappearing, mirroring OnAppearing.
            if (Controllers.Gfp.Instance != null)
            {
                Middleware.Interfaces.Effect.IsBelevingEdit.Value = false;
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "DE GFP-INSTANTIE IS NULL");
            }

            base.OnDisappearing();
        }

        private void SetCarousel(object sender, EventArgs e)
        {
            SfCarousel sfCarousel = ((SfCarousel)sender);
            // The offset scales with the carousel's aspect ratio, using factor 90 on Android and
            // 30 elsewhere. Example: width 300, height 100 gives 90*3 = 270 on Android and 30*3 =
            // 90 otherwise.
            sfCarousel.SelectedItemOffset = (int)Math.Round(((Device.RuntimePlatform == Device.Android ? 90 : 30) * (sfCarousel.Width) / (sfCarousel.Height)));
            // Side width left over beside a square of the carousel's height. Example: page width
            // 400, horizontal padding 20, carousel height 100 gives (400-20-100)/2 = 140.
            vm.CarouselTransparencyWidth = (this.Width - vm.LayoutPadding.HorizontalThickness - sfCarousel.Height) / 2;
        }

        private void SetTransition(object sender, Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs e)
        {
            // Rejects indexes outside the transition array, including negative ones, by logging
            // instead of writing a transition.
            if (e.SelectedIndex >= 0 && e.SelectedIndex < ViewModels.MoodEditLightGround.MoodEditTransition.Length)
            {
                var groundTransition = ViewModels.MoodEditLightGround.MoodEditTransition[e.SelectedIndex];
                Middleware.Interfaces.Effect.SetMyMoodGroundTransition(myMood, groundTransition);
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(e.SelectedIndex)} = {e.SelectedIndex} wordt niet ondersteund.");
            }
        }

        /// <summary>
        /// 6OCT2021 Dit mag niet in viewmodel omdat Effect een static is en Mood 64x.
        /// </summary>
        internal void SetPixelBackgroundColor()
        {
            // Only the even entries 0, 2, 4, 6, 8 and 10 are read, so at least 11 entries are
            // required. Each entry styles a pixelN swatch and its matching transitionRandomspots
            // control identically. Black is drawn as a transparent swatch with a 2.5 border rather
            // than a filled one; any other color fills it with no border.
            var pixel = Middleware.Interfaces.Effect.GetMyMoodGroundPixel(myMood);
            if (pixel.Length >= 11)
            {
                //Left > Right
                if (pixel[0] == Color.Black)
                {
                    pixel0.BackgroundColor = Color.Transparent;
                    pixel0.BorderWidth = 2.5;

                    transitionRandomspotsBaseColor.BackgroundColor = Color.Transparent;
                    transitionRandomspotsBaseColor.BorderWidth = 2.5;
                }
                else
                {
                    pixel0.BackgroundColor = pixel[0];
                    pixel0.BorderWidth = 0;

                    transitionRandomspotsBaseColor.BackgroundColor = pixel[0];
                    transitionRandomspotsBaseColor.BorderWidth = 0;
                }

                if (pixel[2] == Color.Black)
                {
                    pixel2.BackgroundColor = Color.Transparent;
                    pixel2.BorderWidth = 2.5;

                    transitionRandomspotsMixColor1.BackgroundColor = Color.Transparent;
                    transitionRandomspotsMixColor1.BorderWidth = 2.5;
                }
                else
                {
                    pixel2.BackgroundColor = pixel[2];
                    pixel2.BorderWidth = 0;

                    transitionRandomspotsMixColor1.BackgroundColor = pixel[2];
                    transitionRandomspotsMixColor1.BorderWidth = 0;
                }

                if (pixel[4] == Color.Black)
                {
                    pixel4.BackgroundColor = Color.Transparent;
                    pixel4.BorderWidth = 2.5;

                    transitionRandomspotsMixColor2.BackgroundColor = Color.Transparent;
                    transitionRandomspotsMixColor2.BorderWidth = 2.5;
                }
                else
                {
                    pixel4.BackgroundColor = pixel[4];
                    pixel4.BorderWidth = 0;

                    transitionRandomspotsMixColor2.BackgroundColor = pixel[4];
                    transitionRandomspotsMixColor2.BorderWidth = 0;
                }

                if (pixel[6] == Color.Black)
                {
                    pixel6.BackgroundColor = Color.Transparent;
                    pixel6.BorderWidth = 2.5;

                    transitionRandomspotsMixColor3.BackgroundColor = Color.Transparent;
                    transitionRandomspotsMixColor3.BorderWidth = 2.5;
                }
                else
                {
                    pixel6.BackgroundColor = pixel[6];
                    pixel6.BorderWidth = 0;

                    transitionRandomspotsMixColor3.BackgroundColor = pixel[6];
                    transitionRandomspotsMixColor3.BorderWidth = 0;
                }

                if (pixel[8] == Color.Black)
                {
                    pixel8.BackgroundColor = Color.Transparent;
                    pixel8.BorderWidth = 2.5;

                    transitionRandomspotsMixColor4.BackgroundColor = Color.Transparent;
                    transitionRandomspotsMixColor4.BorderWidth = 2.5;
                }
                else
                {
                    pixel8.BackgroundColor = pixel[8];
                    pixel8.BorderWidth = 0;

                    transitionRandomspotsMixColor4.BackgroundColor = pixel[8];
                    transitionRandomspotsMixColor4.BorderWidth = 0;
                }

                if (pixel[10] == Color.Black)
                {
                    pixel10.BackgroundColor = Color.Transparent;
                    pixel10.BorderWidth = 2.5;

                    transitionRandomspotsMixColor5.BackgroundColor = Color.Transparent;
                    transitionRandomspotsMixColor5.BorderWidth = 2.5;
                }
                else
                {
                    pixel10.BackgroundColor = pixel[10];
                    pixel10.BorderWidth = 0;

                    transitionRandomspotsMixColor5.BackgroundColor = pixel[10];
                    transitionRandomspotsMixColor5.BorderWidth = 0;
                }
            }
            else
            {
                // A shorter array leaves every swatch as it was.
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(pixel)} {nameof(pixel.Length)} = {pixel.Length} wordt niet ondersteund.");
            }
        }

        private void ShowColorPicker(object sender, EventArgs e)
        {
            if (sender is Button button)
            {
                // CommandParameter must be a string holding an integer; any other type or text
                // throws from the cast or from int.Parse.
                var index = int.Parse((string)button.CommandParameter);
                vm.ShowColorPicker(index);
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(sender)} '{sender.GetType()}' dient '{nameof(Button)}' te zijn.");
            }
        }

        private void HideColorPicker(object sender, EventArgs e)
        {
            if (sender is Button button)
            {
                // The tapped button's own background is the color chosen.
                var color = button.BackgroundColor;

                //De Transparent kleur komt van het hulp kleurtje op het scherm
                if (color == Color.Transparent)
                {
                    // Reverses the display rule in SetPixelBackgroundColor, so a black pixel shown
                    // as transparent is stored as black again.
                    color = Color.Black;
                }

                vm.HideColorPicker(myMood, color);
                // Repaints after the view model has received the color so the swatches match the
                // pixels Effect now reports.
                SetPixelBackgroundColor();
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(sender)} '{sender.GetType()}' dient '{nameof(Button)}' te zijn.");
            }
        }
    }
}
