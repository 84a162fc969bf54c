/*
 * Code-behind for a page that edits the bottom part of one custom mood: a carousel picks the
 * bottom transition and a row of swatches shows and changes bottom pixel colours. The mood
 * constructor reads the stored transition from Middleware.Interfaces.Effect, finds its position in
 * the view model's MoodEditTransitionBottom array to preselect the carousel, and paints the
 * swatches. Carousel selection, colour picks and the update handler all write back through Effect
 * or the view model under the same myMood value. Black is shown as a transparent swatch with a
 * border, and a transparent pick is stored as black. While the page is visible, the Effect
 * IsBelevingEdit flag is held true.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Interfaces;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoodEditLightBottom : ContentPage
    {
        /// <summary>
        /// Taken from the XAML-created BindingContext; every handler that calls the view model
        /// relies on it being set by the parameterless constructor.
        /// </summary>
        private readonly ViewModels.MoodEditLightBottom vm;
        /// <summary>
        /// Stays CustomMood.Undefined when the parameterless constructor is used, so every handler
        /// then reads and writes the mood Undefined.
        /// </summary>
        private readonly Interfaces.CustomMood myMood = Interfaces.CustomMood.Undefined;

        public MoodEditLightBottom()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the binding context set up by the XAML is
            // available; the explicit cast throws if it is some other type.
            vm = (ViewModels.MoodEditLightBottom)BindingContext;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls and vm exist before the
        /// carousel and swatches are touched here.
        /// </summary>
        public MoodEditLightBottom(Interfaces.CustomMood myMood)
        : this()
        {
            // de index van het bottom transition effect.
            var bottomTransition = Middleware.Interfaces.Effect.GetMyMoodBottomTransition(myMood); 
            // Array.IndexOf returns -1 when the stored transition is not in the array, which the
            // check below logs while leaving the carousel on its default selection.
            var bottomTransitionIndex = Array.IndexOf(ViewModels.MoodEditLightBottom.MoodEditTransitionBottom, bottomTransition);
            // Setting SelectedIndex can raise SelectionChanged, whose handler writes to myMood, so
            // myMood is assigned first.
            this.myMood = myMood;
            // A valid index, e.g. 2, selects the third carousel item, and the SelectionChanged
            // handler then writes that same transition back for myMood.
            if (bottomTransitionIndex >= 0) carouselPattern.SelectedIndex = bottomTransitionIndex;
            else Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(bottomTransitionIndex)} = {bottomTransitionIndex} wordt niet ondersteund.");
            
            // Paints the swatches once at construction; later repaints happen only after a colour
            // is picked.
            SetBottomPixelBackgroundColor();
        }

        /// <summary>
        /// Sets the edit flag on each appearance so it pairs with the reset in OnDisappearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag is only touched when Gfp.Instance is a non-null Gfp; otherwise the state is
            // logged and the flag stays as it was.
            if (Controllers.Gfp.Instance is Controllers.Gfp gfp)
                Middleware.Interfaces.Effect.IsBelevingEdit.Value = true;
            else Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"DE GFP-INSTANTIE IS NULL");
        }

        /// <summary>
        /// Clears the edit flag before base.OnDisappearing, so the flag is true only between
        /// appearing and disappearing.
        /// </summary>
        protected override void OnDisappearing()
        {
            if (Controllers.Gfp.Instance is Controllers.Gfp gfp)
                Middleware.Interfaces.Effect.IsBelevingEdit.Value = false;
            else Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"DE GFP-INSTANTIE IS NULL");
           
            base.OnDisappearing();
        }

        /// <summary>
        /// Sizes the carousel from its own measured width and height, so it must run after layout
        /// has given the carousel a size.
        /// </summary>
        private void SetCarousel(object sender, EventArgs e)
        {
            var carousel = (Syncfusion.SfCarousel.XForms.SfCarousel)sender;
            // Offset scales with the aspect ratio, e.g. width 300 and height 100 give 90 × 3 = 270
            // on Android and 30 × 3 = 90 elsewhere.
            carousel.SelectedItemOffset =
                (int)Math.Round((Device.RuntimePlatform == Device.Android ? 90.0 : 30.0) * carousel.Width / carousel.Height);
                
            // Splits the width left over after padding and the carousel height over two sides,
            // e.g. page width 400, padding 20, height 100 give (400 − 20 − 100) / 2 = 140.
            vm.CarouselTransparencyWidth = (Width - vm.LayoutPadding.HorizontalThickness - carousel.Height) / 2d;
        }

        private void SetBottomTransition(object sender, Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs e)
        {
            // Guards the array read; an index of -1 or one past the array end is logged instead of
            // throwing.
            if (e.SelectedIndex >= 0 && e.SelectedIndex < ViewModels.MoodEditLightBottom.MoodEditTransitionBottom.Length) 
            {
                var moodTransition = ViewModels.MoodEditLightBottom.MoodEditTransitionBottom[e.SelectedIndex];
                // Stores the chosen transition under myMood, which is Undefined if the
                // parameterless constructor was used.
                Middleware.Interfaces.Effect.SetMyMoodBottomTransition(myMood, moodTransition);
            }
            else Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(e.SelectedIndex)} = {e.SelectedIndex} wordt niet ondersteund.");
        }

        /// <summary>
        /// Internal so code outside this page can request a repaint after the mood's pixels change.
        /// </summary>
        internal void SetBottomPixelBackgroundColor()
        {
            // Only even indices 0 to 22 are drawn, twelve swatches in all; odd entries are read
            // but never shown here.
            Xamarin.Forms.Color [] moodBottomPixel = Middleware.Interfaces.Effect.GetMyMoodBottomPixel(myMood);

            // Index 22 is the highest one read, so at least 23 entries are needed; a shorter array
            // logs its length and leaves every swatch unchanged.
            if (moodBottomPixel.Length >= 23)
            {
                // A black pixel is drawn transparent with a 2.5 border so it remains visible as an
                // outline; any other colour fills the swatch with no border.
                if (moodBottomPixel[0] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel0.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel0.BorderWidth = 2.5;
                    // Pixel 0 also drives the random-spots base colour; pixels 4, 8, 12, 16 and 20
                    // drive mix colours 1 to 5 in the same way.
                    transitionRandomspotsBaseColor.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    transitionRandomspotsBaseColor.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel0.BackgroundColor = moodBottomPixel[0];
                    bottomPixel0.BorderWidth = 0;
                    transitionRandomspotsBaseColor.BackgroundColor = moodBottomPixel[0];
                    transitionRandomspotsBaseColor.BorderWidth = 0;
                }

                // Odd-looking gaps in the sequence are deliberate in effect: swatches exist only
                // for even pixel positions.
                if (moodBottomPixel[2] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel2.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel2.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel2.BackgroundColor = moodBottomPixel[2];
                    bottomPixel2.BorderWidth = 0;
                }

                if (moodBottomPixel[4] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel4.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel4.BorderWidth = 2.5;
                    transitionRandomspotsMixColor1.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    transitionRandomspotsMixColor1.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel4.BackgroundColor = moodBottomPixel[4];
                    bottomPixel4.BorderWidth = 0;
                    transitionRandomspotsMixColor1.BackgroundColor = moodBottomPixel[4];
                    transitionRandomspotsMixColor1.BorderWidth = 0;
                }

                if (moodBottomPixel[6] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel6.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel6.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel6.BackgroundColor = moodBottomPixel[6];
                    bottomPixel6.BorderWidth = 0;
                }
                    
                if (moodBottomPixel[8] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel8.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel8.BorderWidth = 2.5;
                    transitionRandomspotsMixColor2.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    transitionRandomspotsMixColor2.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel8.BackgroundColor = moodBottomPixel[8];
                    bottomPixel8.BorderWidth = 0;
                    transitionRandomspotsMixColor2.BackgroundColor = moodBottomPixel[8];
                    transitionRandomspotsMixColor2.BorderWidth = 0;
                }

                if (moodBottomPixel[10] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel10.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel10.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel10.BackgroundColor = moodBottomPixel[10];
                    bottomPixel10.BorderWidth = 0;
                }


                if (moodBottomPixel[12] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel12.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel12.BorderWidth = 2.5;
                    transitionRandomspotsMixColor3.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    transitionRandomspotsMixColor3.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel12.BackgroundColor = moodBottomPixel[12];
                    bottomPixel12.BorderWidth = 0;
                    transitionRandomspotsMixColor3.BackgroundColor = moodBottomPixel[12];
                    transitionRandomspotsMixColor3.BorderWidth = 0;
                }

                if (moodBottomPixel[14] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel14.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel14.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel14.BackgroundColor = moodBottomPixel[14];
                    bottomPixel14.BorderWidth = 0;
                }
                    
                if (moodBottomPixel[16] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel16.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel16.BorderWidth = 2.5;
                    transitionRandomspotsMixColor4.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    transitionRandomspotsMixColor4.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel16.BackgroundColor = moodBottomPixel[16];
                    bottomPixel16.BorderWidth = 0;
                    transitionRandomspotsMixColor4.BackgroundColor = moodBottomPixel[16];
                    transitionRandomspotsMixColor4.BorderWidth = 0;
                }

                if (moodBottomPixel[18] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel18.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel18.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel18.BackgroundColor = moodBottomPixel[18];
                    bottomPixel18.BorderWidth = 0;
                }

                if (moodBottomPixel[20] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel20.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel20.BorderWidth = 2.5;
                    transitionRandomspotsMixColor5.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    transitionRandomspotsMixColor5.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel20.BackgroundColor = moodBottomPixel[20];
                    bottomPixel20.BorderWidth = 0;
                    transitionRandomspotsMixColor5.BackgroundColor = moodBottomPixel[20];
                    transitionRandomspotsMixColor5.BorderWidth = 0;
                }

                // Last swatch; a 23-entry array is the smallest one that reaches this branch.
                if (moodBottomPixel[22] == Xamarin.Forms.Color.Black)
                {
                    bottomPixel22.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    bottomPixel22.BorderWidth = 2.5;
                }
                else
                {
                    bottomPixel22.BackgroundColor = moodBottomPixel[22];
                    bottomPixel22.BorderWidth = 0;
                }
            }
            else Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"bottomPixel {nameof(moodBottomPixel.Length)} = {moodBottomPixel.Length} wordt niet ondersteund.");
        }

        /// <summary>
        /// The button's CommandParameter must be a string holding an integer; that integer is the
        /// pixel index passed to the view model.
        /// </summary>
        private void ShowColorPicker(object sender, EventArgs e)
        {
            if (sender is Xamarin.Forms.Button button)
            {
                // int.Parse throws on a non-numeric string, and the string cast throws if the
                // parameter is some other type.
                int bottomPixel = int.Parse((string)button.CommandParameter);
                vm.ShowColorPicker(bottomPixel);
            }
            else Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(sender)} '{sender.GetType()}' dient '{nameof(Xamarin.Forms.Button)}' te zijn.");
        }

        private void HideColorPicker(object sender, EventArgs e)
        {
            if (sender is Xamarin.Forms.Button button)
            {
                // The tapped button's own background colour is the colour being picked.
                var color = ((Xamarin.Forms.Button)sender).BackgroundColor;
                // Reverses the display rule in SetBottomPixelBackgroundColor: a transparent swatch
                // stands for black, so black is what gets stored.
                if (color == Xamarin.Forms.Color.Transparent) color = Xamarin.Forms.Color.Black;
                // The view model stores the colour for myMood, presumably at the index given to
                // ShowColorPicker, before the repaint reads it back.
                vm.HideColorPicker(myMood, color);

                // Repaints from the stored mood, so the swatches show what Effect now returns
                // rather than the button colour directly.
                SetBottomPixelBackgroundColor();
            }
            else Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(sender)} '{sender.GetType()}' dient '{nameof(Xamarin.Forms.Button)}' te zijn.");
        }

        private void UpdateMoodEdit(object sender, EventArgs e)
        {
            // Takes no mood argument, so the update is not tied to myMood from this page.
            Middleware.Interfaces.Effect.UpdateMoodEdit();
        }
    }
}
