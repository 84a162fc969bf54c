/*
 * Hosts a SkiaSharp canvas whose drawing and touch handling are delegated to a view model created
 * in the constructor. Handlers are attached in OnAppearing and detached in OnDisappearing, so
 * input and repaints flow only while the page is shown. The view model raises InvalidateSurface to
 * ask for a redraw, and the canvas then calls back into its Paint.
 */
using System;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Hmi.ViewModels;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsRotaryTimeout : ContentPage
    {
        private readonly global::NorvaTro.Gfp.Hmi.ViewModels.SettingsRotaryTimeout vm;

        public SettingsRotaryTimeout()
        {
            InitializeComponent();
            vm = new global::NorvaTro.Gfp.Hmi.ViewModels.SettingsRotaryTimeout();
            // Without this the canvas never raises Touch.
            canvas.EnableTouchEvents = true;
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.InvalidateSurface += OnInvalidateSurface;
            canvas.PaintSurface += OnPaintSurface;
            canvas.Touch += OnCanvasTouch;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Detaching here keeps repeated appearances from stacking duplicate handlers.
            vm.InvalidateSurface -= OnInvalidateSurface;
            canvas.PaintSurface -= OnPaintSurface;
            canvas.Touch -= OnCanvasTouch;
        }

        private void OnCanvasTouch(object sender, SKTouchEventArgs e)
        {
            vm.Click(e.Location, e.ActionType, e.DeviceType);
            // Marking the event handled keeps SkiaSharp delivering the later moves and release of
            // the same touch.
            e.Handled = true;
        }

        private void OnInvalidateSurface(object sender, EventArgs e)
        {
            canvas.InvalidateSurface();
        }

        private void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            vm.Paint(e.Surface.Canvas);
        }
    }
}
