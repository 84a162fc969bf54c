/*
 * Lets the user edit one custom mood: its fire pattern, its flame-LED transition and its LED pixel
 * colours. The mood constructor reads the current values from Middleware.Interfaces.Fire and
 * Effect and shows them on two carousels and two sets of colour swatches. Carousel selection
 * handlers and the colour picker handlers write changes back. While the page is shown it listens
 * to the fireplace's PropertyChanged and returns to the root page when the flame state becomes
 * Starting. Black stored colours are drawn as transparent outlined swatches, and a transparent
 * swatch is turned back into Black when a colour is saved.
 */
using System;
using System.ComponentModel;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class FirePatternBlocks : ContentPage
    {
        /// <summary>
        /// Taken from BindingContext, so the explicit cast throws if the binding context holds any
        /// other type.
        /// </summary>
        private readonly NorvaTro.Gfp.Hmi.ViewModels.FirePatternBlocks vm;
        /// <summary>
        /// Stays at -1 cast to CustomMood when the parameterless constructor is used, and is then
        /// passed as-is to every middleware call below.
        /// </summary>
        private readonly CustomMood myMood = (CustomMood)(-1);

        public FirePatternBlocks()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it reads whatever binding context exists
            // once the markup has loaded.
            vm = (NorvaTro.Gfp.Hmi.ViewModels.FirePatternBlocks)BindingContext;
        }

        /// <summary>
        /// Chaining to this() ensures vm and the named controls exist before the three Set methods
        /// use them.
        /// </summary>
        public FirePatternBlocks(CustomMood myMood) : this()
        {
            this.myMood = myMood;
            SetFlameLedTransitionIndex();
            SetTransitionIndex();
            SetLedPixelBackgroundColor();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (NorvaTro.Gfp.Controllers.Gfp.Instance != null)
            {
                // Paired with the unsubscribe in OnDisappearing, so repeated appearances do not
                // stack handlers on the long-lived fireplace object.
                NorvaTro.Gfp.Controllers.Gfp.Instance.Fireplace.PropertyChanged += ShowControlWhenFireplaceIsStarting;

                if (Middleware.Interfaces.Effect.IsFireLedRgbConnected == true)
                {
                    // The edit flag is raised only when the RGB LED is connected; OnDisappearing
                    // clears it under the same condition.
                    Middleware.Interfaces.Effect.IsBelevingEdit.Value = true;
                }
            }
            else
            {
                Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, "DE GFP-INSTANTIE IS NULL");
            }
        }

        protected override void OnDisappearing()
        {
            if (NorvaTro.Gfp.Controllers.Gfp.Instance != null)
            {
                if (Middleware.Interfaces.Effect.IsFireLedRgbConnected == true)
                {
                    Middleware.Interfaces.Effect.IsBelevingEdit.Value = false;
                }
                NorvaTro.Gfp.Controllers.Gfp.Instance.Fireplace.PropertyChanged -= ShowControlWhenFireplaceIsStarting;
            }
            else
            {
                Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, "DE GFP-INSTANTIE IS NULL");
            }
            // Called after cleanup, so the handler is detached before the base page finishes
            // disappearing.
            base.OnDisappearing();
        }

        /// <summary>
        /// The handler is async void because it is an event handler and must await the navigation
        /// call. Every fireplace property other than FlameState is logged as a warning. A
        /// FlameState change to any value other than Starting is also logged.
        /// </summary>
        private async void ShowControlWhenFireplaceIsStarting(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FlameState")
            {
                if (NorvaTro.Gfp.Controllers.Gfp.Instance.Fireplace.FlameState.Value == FlameState.Starting)
                {
                    await Navigation.PopToRootAsync();
                }
                else
                {
                    Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Warn, "De haard dient te starten.");
                }
            }
            else
            {
                Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Warn, "PropertyName '" + e.PropertyName + "' wordt niet ondersteund.");   
            }
        }

        /// <summary>
        /// The selected item offset is round(k × width / height), with k = 90 on Android and 30
        /// otherwise. For example, a 600×200 carousel on Android gives 90 × 600 / 200 = 270. The
        /// transparency width is half of the page width, minus the horizontal padding, minus the
        /// carousel height. For example, (800 − 40 − 200) / 2 = 280.
        /// </summary>
        private void SetCarousel(object sender, EventArgs e)
        {
            ((Syncfusion.SfCarousel.XForms.SfCarousel)sender).SelectedItemOffset = (int)Math.Round((Device.RuntimePlatform == "Android" ? 90 : 30) * ((Syncfusion.SfCarousel.XForms.SfCarousel)sender).Width / ((Syncfusion.SfCarousel.XForms.SfCarousel)sender).Height);
            vm.CarouselTransparencyWidth = ((Width - vm.LayoutPadding.HorizontalThickness) - ((Syncfusion.SfCarousel.XForms.SfCarousel)sender).Height) / 2;    
        }

        private void SetFlameLedTransition(object sender, Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs e)
        {
            // The carousel position is used directly as an index into the view model's transition
            // array, so positions outside the array are logged and not applied.
            if(e.SelectedIndex >= 0 && e.SelectedIndex < NorvaTro.Gfp.Hmi.ViewModels.FirePatternBlocks.MoodEditFlameLedTransition.Length)
            {
                Middleware.Interfaces.Fire.SetFlameLedTransition(myMood, NorvaTro.Gfp.Hmi.ViewModels.FirePatternBlocks.MoodEditFlameLedTransition[e.SelectedIndex]);
            }
            else
            {
                Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, $"{nameof(e.SelectedIndex)} = {e.SelectedIndex} wordt niet ondersteund.");
            }
        }

        private void SetFlameTransition(object sender, Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs e)
        {
            // The bound is inclusive and the position is sent unchanged as the pattern number, so
            // carousel items must be ordered by pattern ID. For example, with Max 5, positions 0
            // to 5 are accepted.
            if (e.SelectedIndex >= 0 && e.SelectedIndex <= NorvaTro.Gfp.Controllers.Gfp.Instance.Fireplace.PatternId.Max)
            {
                Middleware.Interfaces.Fire.SetMyMoodFirePattern(myMood, e.SelectedIndex);
            }
            else
            {
                Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, $"{nameof(e.SelectedIndex)} = {e.SelectedIndex} wordt niet ondersteund.");
            }
        }

        internal void SetFlameLedTransitionIndex()
        {
            MoodEditTransition flameLedTransition = Middleware.Interfaces.Fire.GetFlameLedTransition(myMood);
            // Reverse of SetFlameLedTransition: Array.IndexOf returns -1 when the stored
            // transition is not in the array, which leaves the carousel selection unchanged and
            // logs an error.
            int flameLedTransitionIndex = Array.IndexOf(NorvaTro.Gfp.Hmi.ViewModels.FirePatternBlocks.MoodEditFlameLedTransition, flameLedTransition);

            if (flameLedTransitionIndex >= 0)
            {
                carouselFlameLedTransition.SelectedIndex = flameLedTransitionIndex;
            }
            else
            {
                Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, $"{nameof(flameLedTransitionIndex)} = {flameLedTransitionIndex} wordt niet ondersteund.");
            }
        }

        internal void SetTransitionIndex()
        {
            // Stored on the view model before the check, so vm.FirePattern keeps a negative value
            // even when the carousel is not moved.
            vm.FirePattern = Middleware.Interfaces.Fire.GetMyMoodFirePattern(myMood);

            if (vm.FirePattern >= 0)
            {
                // Assumes the carousel position equals the pattern number, the same mapping that
                // SetFlameTransition uses in the other direction.
                carouselPattern.SelectedIndex = vm.FirePattern;
            }
            else
            {
                Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, $"{nameof(vm.FirePattern)} = {vm.FirePattern} wordt niet ondersteund.");
            }
        }

        internal void SetLedPixelBackgroundColor()
        {
            Xamarin.Forms.Color[] ledPixel = Middleware.Interfaces.Effect.GetMyMoodLedPixel(myMood);

            // Index 10 is the highest read, so at least 11 entries are required. Only the even
            // entries 0, 2, 4, 6, 8 and 10 are shown, and each appears on both swatch sets. Black
            // means off and is drawn as a transparent swatch with a 2.5 border. Any other colour
            // fills the swatch with no border.
            if (ledPixel.Length >= 11)
            {
                if (ledPixel[0] == Xamarin.Forms.Color.Black)
                {
                    ledPixel0.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixel0.BorderWidth = 2.5;
                }
                else
                {
                    ledPixel0.BackgroundColor = ledPixel[0];
                    ledPixel0.BorderWidth = 0;
                }

                if (ledPixel[2] == Xamarin.Forms.Color.Black)
                {
                    ledPixel2.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixel2.BorderWidth = 2.5;
                }
                else
                {
                    ledPixel2.BackgroundColor = ledPixel[2];
                    ledPixel2.BorderWidth = 0;
                }

                if (ledPixel[4] == Xamarin.Forms.Color.Black)
                {
                    ledPixel4.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixel4.BorderWidth = 2.5;
                }
                else
                {
                    ledPixel4.BackgroundColor = ledPixel[4];
                    ledPixel4.BorderWidth = 0;
                }

                if (ledPixel[6] == Xamarin.Forms.Color.Black)
                {
                    ledPixel6.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixel6.BorderWidth = 2.5;
                }
                else
                {
                    ledPixel6.BackgroundColor = ledPixel[6];
                    ledPixel6.BorderWidth = 0;
                }

                if (ledPixel[8] == Xamarin.Forms.Color.Black)
                {
                    ledPixel8.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixel8.BorderWidth = 2.5;
                }
                else
                {
                    ledPixel8.BackgroundColor = ledPixel[8];
                    ledPixel8.BorderWidth = 0;
                }

                if (ledPixel[10] == Xamarin.Forms.Color.Black)
                {
                    ledPixel10.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixel10.BorderWidth = 2.5;
                }
                else
                {
                    ledPixel10.BackgroundColor = ledPixel[10];
                    ledPixel10.BorderWidth = 0;
                }

                // The random-spots swatches apply the same rule with the condition inverted, so
                // they end up identical to the first set.
                if (ledPixel[0] != Xamarin.Forms.Color.Black)
                {
                    ledPixelRandomspots0.BackgroundColor = ledPixel[0];
                    ledPixelRandomspots0.BorderWidth = 0;
                }
                else
                {
                    ledPixelRandomspots0.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixelRandomspots0.BorderWidth = 2.5;
                }

                if (ledPixel[2] != Xamarin.Forms.Color.Black)
                {
                    ledPixelRandomspots2.BackgroundColor = ledPixel[2];
                    ledPixelRandomspots2.BorderWidth = 0;
                }
                else
                {
                    ledPixelRandomspots2.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixelRandomspots2.BorderWidth = 2.5;
                }

                if (ledPixel[4] != Xamarin.Forms.Color.Black)
                {
                    ledPixelRandomspots4.BackgroundColor = ledPixel[4];
                    ledPixelRandomspots4.BorderWidth = 0;
                }
                else
                {
                    ledPixelRandomspots4.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixelRandomspots4.BorderWidth = 2.5;
                }

                if (ledPixel[6] != Xamarin.Forms.Color.Black)
                {
                    ledPixelRandomspots6.BackgroundColor = ledPixel[6];
                    ledPixelRandomspots6.BorderWidth = 0;
                }
                else
                {
                    ledPixelRandomspots6.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixelRandomspots6.BorderWidth = 2.5;
                }

                if (ledPixel[8] != Xamarin.Forms.Color.Black)
                {
                    ledPixelRandomspots8.BackgroundColor = ledPixel[8];
                    ledPixelRandomspots8.BorderWidth = 0;
                }
                else
                {
                    ledPixelRandomspots8.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixelRandomspots8.BorderWidth = 2.5;
                }

                if (ledPixel[10] != Xamarin.Forms.Color.Black)
                {
                    ledPixelRandomspots10.BackgroundColor = ledPixel[10];
                    ledPixelRandomspots10.BorderWidth = 0;
                }
                else
                {
                    ledPixelRandomspots10.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    ledPixelRandomspots10.BorderWidth = 2.5;
                }
            }
            else
            {
                Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, $"ledPixel {nameof(ledPixel.Length)} = {ledPixel.Length} wordt niet ondersteund.");
            }
        }

        private void ShowColorPicker(object sender, EventArgs e)
        {
            if (sender is Xamarin.Forms.Button)
            {
                // CommandParameter must be a string holding an integer. A non-string value makes
                // the cast throw, null makes int.Parse throw ArgumentNullException, and other text
                // makes it throw FormatException.
                int index = int.Parse((string)(((Xamarin.Forms.Button)sender).CommandParameter));
                vm.ShowColorPicker(index);
            }
            else
            {
                Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, $"{nameof(sender)} '{sender.GetType()}' dient '{nameof(Xamarin.Forms.Button)}' te zijn.");
            }
        }

        private void HideColorPicker(object sender, EventArgs e)
        {
            if (sender is Xamarin.Forms.Button)
            {
                Xamarin.Forms.Color senderBackgroundColor = ((Xamarin.Forms.Button)sender).BackgroundColor;

                // Inverse of the swatch drawing: a transparent swatch stands for Black, so
                // choosing it stores Black rather than Transparent.
                if (senderBackgroundColor == Xamarin.Forms.Color.Transparent)
                {
                    senderBackgroundColor = Xamarin.Forms.Color.Black;
                }
                vm.HideColorPicker(myMood, senderBackgroundColor);
                // Redraws both swatch sets from Effect.GetMyMoodLedPixel after the view model has
                // handled the chosen colour.
                SetLedPixelBackgroundColor();
            }
            else
            {
                Logging.Log(this, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, $"{nameof(sender)} '{sender.GetType()}' dient '{nameof(Xamarin.Forms.Button)}' te zijn.");
            }
        }
    }
}
