/*
 * Page code-behind that gives each page its own view model, starts that model when the page
 * appears and stops it when the page disappears. It also routes UI events to the application.
 * Tapping a stored fireplace in the list starts a Gfp instance for it, and the other two handlers
 * open the warnings view or the manual Wi-Fi view.
 */
using System;
using System.ComponentModel;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Component = NorvaTro.Gfp.Design.Component;

namespace NorvaTro.Gfp.Hmi.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PairingFound : ContentPage
  {
    public PairingFound()
    {
      InitializeComponent ();
      BindingContext = new ViewModels.PairingFound ();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();

      // Start and Stop run only while BindingContext is still this view-model type. If the context
      // is replaced with another type, both calls are skipped silently.
      if (BindingContext is ViewModels.PairingFound viewModel)
        viewModel.Start();
    }

    protected override void OnDisappearing()
    {
      if (BindingContext is ViewModels.PairingFound viewModel)
        viewModel.Stop();

      base.OnDisappearing();
    }

    private void ShowControl(object sender, ItemTappedEventArgs e)
    {
      // A tapped item that is not an IStoredFp is logged as a warning and ignored, so the list
      // selection stays as it was.
      if (!(e.Item is IStoredFp selectedFireplace))
      {
        Logging.Log(string.Empty, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Warn, $"De Item dient IStoredFp te zijn.");
        return;
      }

      ((ListView)sender).SelectedItem = null;

      // The selection was cleared just above, so it is cleared even when StartGfp fails. Any
      // negative result counts as failure and is only logged.
      if (Application.StartGfp(selectedFireplace) < 0)
      {
        Logging.Log(string.Empty, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Error, $"De Gfp-instantie kan niet gestart worden.");
      }
    }

    private void ShowWarning(object sender, EventArgs e)
    {
      Application.ShowView<Warnings>();
    }

    private void ShowViewManualConnectWiFi(object sender, EventArgs e)
    {
      Application.ShowView<ManualConnectWiFi>();
    }
  }
}
