/*
 * Connects a SkiaSharp canvas to its view model: touches go to vm.Click, the view model's
 * InvalidateSurface event asks for a redraw, and each PaintSurface hands the canvas to vm.Paint.
 * Handlers are attached in OnAppearing and removed in OnDisappearing, so the page reacts only
 * while shown.
 */
using System;
using Xamarin.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Hmi.ViewModels;
using Xamarin.Essentials;
using SkiaSharp.Extended.Svg;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryTemperature : ContentPage
    {
        private readonly ViewModels.SettingsRotaryTemperature vm;
        public SettingsRotaryTemperature()
        {
            InitializeComponent();
            vm = new ViewModels.SettingsRotaryTemperature();

            // Without this the canvas raises no Touch events and OnCanvasTouch never runs.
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
            // Removing handlers here keeps each appearance from adding duplicate subscriptions.
            vm.InvalidateSurface -= OnInvalidateSurface;

            canvas.PaintSurface -= OnPaintSurface;
            canvas.Touch -= OnCanvasTouch;
        }

        private void OnCanvasTouch(object sender, SKTouchEventArgs e)
        {
            vm.Click(e.Location, e.ActionType, e.DeviceType);
            // Marking the press handled lets the canvas keep sending later actions such as moves
            // and releases.
            e.Handled = true;
        }

        private void OnInvalidateSurface(object sender, EventArgs e)
        {
            // This only schedules a redraw; the drawing itself happens later in OnPaintSurface.
            canvas.InvalidateSurface();
        }
        void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            vm.Paint(e.Surface.Canvas);
        }
    }
}
