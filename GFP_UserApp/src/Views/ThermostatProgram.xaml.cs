/*
 * Builds the thermostat program view model for a given day, binds it to the page, and links its
 * InvalidateSurface event to the canvas. Each repaint request then ends in vm.Paint on the canvas
 * surface.
 */
using System;
using NorvaTro.Gfp.Hmi.ViewModels;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThermostatProgram
    {

        private readonly ViewModels.ThermostatProgram vm = null;

        public ThermostatProgram(DayOfWeek dayOfWeek)
        {
            InitializeComponent();
            vm = new ViewModels.ThermostatProgram(dayOfWeek);
            BindingContext = vm;
        }

        #region Overrides

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Handlers are attached only while the page is visible and removed in OnDisappearing,
            // so reappearing does not stack duplicate handlers.
            vm.InvalidateSurface += OnInvalidateSurface;
            canvas.PaintSurface += OnPaintSurface;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            vm.InvalidateSurface -= OnInvalidateSurface;
            canvas.PaintSurface -= OnPaintSurface;
        }

        private void OnInvalidateSurface(object sender, EventArgs e) => canvas.InvalidateSurface();

        private void OnPaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e) => vm.Paint(e.Surface.Canvas);

        #endregion

    }
}
