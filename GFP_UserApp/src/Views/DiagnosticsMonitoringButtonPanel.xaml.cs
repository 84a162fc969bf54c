using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views;

/// <summary>
/// View for monitoring the ButtonPanel.<br/>
/// This view can display actual measurement data of the ButtonPanel by setting FenveDex.IsButtonPanelMeasureAutoUpdate = true.<br/>
/// Set it to false if this page is no longer visible.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DiagnosticsMonitoringButtonPanel : ContentPage
{
    /// <summary>
    /// Create the view and loads the xaml-file.
    /// </summary>
    public DiagnosticsMonitoringButtonPanel()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Called when the page is appearing.<br/>
    /// Activates auto update of measurement values.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Must stay paired with the reset in OnDisappearing; otherwise measurement updates keep
        // running after this page is hidden.
        Middleware.Interfaces.FenveDex.IsButtonPanelMeasureAutoUpdate = true;
    }

    /// <summary>
    /// Called when the page is disappearing.<br/>
    /// Deactivates auto update of measurement values.
    /// </summary>
    protected override void OnDisappearing()
    {
        // Reset before the base call, the reverse of OnAppearing. Value labels enable only while
        // connected and IsButtonPanelMeasureActual is true.
        Middleware.Interfaces.FenveDex.IsButtonPanelMeasureAutoUpdate = false;
        base.OnDisappearing();
    }
}
