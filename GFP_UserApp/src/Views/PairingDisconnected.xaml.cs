/*
 * Hosts a SkiaSharp canvas whose painting and touch input are handed to the view model, which can
 * ask for a redraw by raising InvalidateSurface. Handlers are attached in OnAppearing and removed
 * in OnDisappearing, so the page reacts only while shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PairingDisconnected : ContentPage
    {
        ViewModels.PairingDisconnected vm;

        public PairingDisconnected()
        {
            InitializeComponent();
            vm = new ViewModels.PairingDisconnected();
            // Without this the canvas raises no Touch events for OnCanvasTouch.
            canvas.EnableTouchEvents = true;
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Pairs with the removals in OnDisappearing, so repeated appearances never stack
            // duplicate handlers.
            vm.InvalidateSurface += OnInvalidateSurface;
            canvas.PaintSurface += OnPaintSurface;
            canvas.Touch += OnCanvasTouch;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so this page cannot be left that way.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            vm.InvalidateSurface -= OnInvalidateSurface;
            canvas.PaintSurface -= OnPaintSurface;
            canvas.Touch -= OnCanvasTouch;
        }

        void OnInvalidateSurface(object sender, EventArgs e)
        {
            canvas.InvalidateSurface();
        }

        void OnPaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            vm.Paint(e.Surface.Canvas);
        }

        void OnCanvasTouch(object sender, SkiaSharp.Views.Forms.SKTouchEventArgs e)
        {
            vm.Click(e.Location, e.ActionType, e.DeviceType);
            // Marking the event handled keeps later touch actions of the gesture coming to this
            // canvas.
            e.Handled = true;
        }
    }
}
