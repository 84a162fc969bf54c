/*
 * A page showing a thermostat settings graph that its view model draws onto a SkiaSharp canvas.
 * Canvas touches go to the view model, and the view model's requests for a redraw invalidate the
 * canvas. Handlers are attached in OnAppearing and detached in OnDisappearing. A day click from
 * the view model opens a ThermostatProgram page for that day, guarded by the Busy flag.
 */
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorvaTro.Gfp.Hmi.Views
{
  public partial class SettingsGraphThermostat : ContentPage
  {
    private readonly ViewModels.SettingsGraphThermostat vm;

    public SettingsGraphThermostat ()
    {
      InitializeComponent ();

      vm = new ViewModels.SettingsGraphThermostat ();

      // Without this the canvas raises no Touch events, so OnCanvasTouch would never run.
      canvas.EnableTouchEvents = true;

      BindingContext = vm;
    }


    protected override void OnAppearing ()
    {
      base.OnAppearing ();

      vm.DayClicked      += OnDayClicked;
      vm.InvalidateSurface += OnInvalidateSurface;

      canvas.PaintSurface += OnPaintSurface;
      canvas.Touch        += OnCanvasTouch;
    }

    protected override void OnDisappearing ()
    {
      base.OnDisappearing ();

      // Detaching mirrors OnAppearing so a page that appears again does not get each handler
      // twice.
      vm.DayClicked      -= OnDayClicked;
      vm.InvalidateSurface -= OnInvalidateSurface;

      canvas.PaintSurface -= OnPaintSurface;
      canvas.Touch        -= OnCanvasTouch;
    }

    private void OnCanvasTouch (object sender, SKTouchEventArgs e)
    {
      vm.Click (e.Location, e.ActionType, e.DeviceType);
      // Marking the touch handled lets the canvas keep delivering the later move and release
      // events of the same gesture.
      e.Handled = true;
    }


    private void OnDayClicked (
      object  sender,
      DayOfWeek e)
    {
      // While Busy is set, further day clicks are ignored, so rapid taps open only one program
      // page.
      if (vm.Busy)
        return;
      

      vm.Busy = true;

      Application.ShowView<ThermostatProgram> (
        new ThermostatProgram (e));
    }


    private void OnInvalidateSurface (object sender, EventArgs e)
    {
      canvas.InvalidateSurface ();
    }


    private void OnPaintSurface (
      object                         sender,
      SKPaintSurfaceEventArgs e)
    {
      vm.Paint (
        e.Surface.Canvas);
    }

  }
}
