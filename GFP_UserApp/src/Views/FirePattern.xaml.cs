/*
 * Shows a drawing surface whose painting and touch input are handled by a view model, and returns
 * to the root page once the fireplace flame turns on. OnAppearing attaches the handlers and
 * OnDisappearing detaches them, so paint, touch and flame events reach the page only while it is
 * shown. The same pair also sets IsBelevingEdit and switches AutoUpdateElektrischeHaardFirePattern
 * on, then off again.
 */
using System;
using System.ComponentModel;

using SkiaSharp;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Controllers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirePattern
        : ContentPage
    {
        /// <summary>
        /// Created once per page and shared by the binding context and the paint and touch
        /// handlers.
        /// </summary>
        readonly ViewModels.FirePattern vm;

        public FirePattern()
        {
            InitializeComponent();

            vm = new ViewModels.FirePattern();

            // Without this the Touch handler attached in OnAppearing would receive no events.
            canvas.EnableTouchEvents = true;
            BindingContext = vm; 
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Controllers.Gfp.Instance.Fireplace.PropertyChanged += ShowControlWhenFireplaceIsStarting;

            vm.InvalidateSurface += OnInvalidateSurface;
            canvas.PaintSurface += OnPaintSurface;
            canvas.Touch += OnCanvasTouch;
            Middleware.Interfaces.Effect.IsBelevingEdit.Value = true;
            Middleware.Interfaces.Fire.AutoUpdateElektrischeHaardFirePattern(true);
        }

        protected override void OnDisappearing() 
        {
            Middleware.Interfaces.Effect.IsBelevingEdit.Value = false;
            Middleware.Interfaces.Fire.AutoUpdateElektrischeHaardFirePattern(false);

            Controllers.Gfp.Instance.Fireplace.PropertyChanged -= ShowControlWhenFireplaceIsStarting;

            vm.InvalidateSurface -= OnInvalidateSurface;
            canvas.PaintSurface -= OnPaintSurface;
            canvas.Touch -= OnCanvasTouch;

            base.OnDisappearing();
        }

        private async void ShowControlWhenFireplaceIsStarting(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property are only logged and ignored.
            if (e.PropertyName != nameof(Controllers.Gfp.Instance.Fireplace.FlameState))
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Info, "PropertyName '" + e.PropertyName + "' wordt niet ondersteund.");
                return;
            }

            var state = Controllers.Gfp.Instance.Fireplace.FlameState.Value;

            if(state == FlameState.On)
            {
                // Pops the whole navigation stack, not just this page.
                await Navigation.PopToRootAsync();
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Info, "De haard dient te starten.");
            }
        }


        void OnInvalidateSurface(object sender, EventArgs e)
        {
            // Redraws are requested by the view model; the canvas then raises PaintSurface, which
            // hands the canvas to vm.Paint.
            canvas.InvalidateSurface();
        }

        void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            vm.Paint(e.Surface.Canvas);
        }

        private void OnCanvasTouch(object sender, SKTouchEventArgs e)
        {
            vm.Click(e.Location, e.ActionType, e.DeviceType);
            // Marking the event handled lets the canvas keep delivering the later move and release
            // events of the same gesture.
            e.Handled = true;
        }

    }
}
