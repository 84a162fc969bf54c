/*
 * Code-behind for a settings page whose two handlers write the shared Fire.IsRcHeatMax flag and
 * whose paint handler draws each icon control onto its own canvas.
 */
using System;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
  public partial class SettingsToggleRcHeat : ContentPage
  {
    public SettingsToggleRcHeat()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Writes false into the shared flag.
    /// </summary>
    void SetFireRcHeatMin(Object sender, EventArgs e)
    {
      Middleware.Interfaces.Fire.IsRcHeatMax.Value = false;
    }

    void SetFireRcHeatMax(Object sender, EventArgs e)
    {
      Middleware.Interfaces.Fire.IsRcHeatMax.Value = true;
    }

    /// <summary>
    /// Works only when the sender is an SKControl; the cast throws otherwise.
    /// </summary>
    void PaintBackgroundIcon(Object sender, SKPaintSurfaceEventArgs e)
    {
      ((SKControl)sender).Paint(e.Surface.Canvas);
    }
  }
}
