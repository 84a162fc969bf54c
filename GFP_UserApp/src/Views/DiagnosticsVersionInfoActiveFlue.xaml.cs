/*
 * A Xamarin.Forms page that builds its XAML layout, then calls
 * FenveDex.RequestExternalDeviceInfoActiveFlue each time it appears.
 */
namespace NorvaTro.Gfp.Hmi.Views
{
  public partial class DiagnosticsVersionInfoActiveFlue : Xamarin.Forms.ContentPage
  {
    public DiagnosticsVersionInfoActiveFlue() => InitializeComponent();
    protected override void OnAppearing()
    {
      base.OnAppearing();
      // Xamarin.Forms raises OnAppearing on every showing of the page, so this call repeats on
      // each return to it.
      Middleware.Interfaces.FenveDex.RequestExternalDeviceInfoActiveFlue();
    }
  }
}
