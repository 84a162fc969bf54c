/*
 * Hosts a SkiaSharp canvas whose drawing and touch handling are passed to a view model, which asks
 * for redraws through its InvalidateSurface event. Handlers are attached when the page appears and
 * detached when it disappears, so the view model drives this canvas only while the page is shown.
 */
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsRotaryMaxTemperature : ContentPage
	{
		private readonly ViewModels.SettingsRotaryMaxTemperature vm;

		public SettingsRotaryMaxTemperature ()
		{
			InitializeComponent ();

			this.vm = new ViewModels.SettingsRotaryMaxTemperature ();
			// Without this, the canvas never raises Touch.
			this.canvas.EnableTouchEvents = true;

			this.BindingContext = vm;
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			vm.InvalidateSurface += OnInvalidateSurface;
			canvas.PaintSurface += OnPaintSurface;
			canvas.Touch += OnCanvasTouch;
		}

		protected override void OnDisappearing ()
		{
			base.OnDisappearing ();
			vm.InvalidateSurface -= OnInvalidateSurface;
			canvas.PaintSurface -= OnPaintSurface;
			canvas.Touch -= OnCanvasTouch;
		}

		private void OnCanvasTouch (object sender, SKTouchEventArgs e)
		{
			vm.Click (e.Location, e.ActionType, e.DeviceType);
			// Marking the touch handled lets the canvas keep sending the later move and release
			// actions of the same gesture.
			e.Handled = true;
		}

		private void OnInvalidateSurface (object sender, System.EventArgs e)
		{
			// Schedules a repaint, which raises PaintSurface and calls the view model's Paint.
			this.canvas.InvalidateSurface ();
		}

		private void OnPaintSurface (object sender, SKPaintSurfaceEventArgs e)
		{
			vm.Paint (e.Surface.Canvas);
		}
	}
}
