/*
 * Connects a SkiaSharp canvas to its view model. Canvas touches go to the view model, the view
 * model's InvalidateSurface event triggers a redraw, and each redraw has the view model paint onto
 * the canvas. These handlers are attached only while the page is showing.
 */
using System;
using SkiaSharp.Views.Forms;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.ViewModels;


namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsRotaryIntensity
    {
        private readonly ViewModels.SettingsRotaryIntensity vm;

        public SettingsRotaryIntensity()
        {
            InitializeComponent();

            vm = new ViewModels.SettingsRotaryIntensity();

            // Without this the canvas raises no Touch events, so OnCanvasTouch would never run.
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

            // Detaching here mirrors OnAppearing, so a hidden page neither repaints nor reacts to
            // touches.
            vm.InvalidateSurface -= OnInvalidateSurface;

            canvas.PaintSurface -= OnPaintSurface;
            canvas.Touch -= OnCanvasTouch;
        }


        private void OnCanvasTouch(object sender, SKTouchEventArgs e)
        {
            vm.Click(e.Location, e.ActionType, e.DeviceType);

            // Marking the event handled lets the canvas keep sending the later move and release
            // events of the same gesture.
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
