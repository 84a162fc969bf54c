using System;
using Xamarin.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Valbetra.Controllers;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleFp : ContentPage
    {
        public SettingsToggleFp()
        {
            // Builds the page from its compiled XAML; its controls are not usable until this has
            // run.
            InitializeComponent();
        }

        /// <summary>
        /// Each of the three selection handlers sets its own flag true and the other two false, so
        /// after any one runs exactly one of the IsFpType flags is true.
        /// </summary>
        void SetFireIsFpType800(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.IsFpType800.Value = true;
            Middleware.Interfaces.Fire.IsFpType1050.Value = false;
            Middleware.Interfaces.Fire.IsFpType1300.Value = false;
        }

        void SetFireIsFpType1050(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.IsFpType800.Value = false;
            Middleware.Interfaces.Fire.IsFpType1050.Value = true;
            Middleware.Interfaces.Fire.IsFpType1300.Value = false;
        }

        /// <summary>
        /// Same rule as the handlers above, with the 1300 flag as the one set true.
        /// </summary>
        void SetFireIsFpType1300(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.IsFpType800.Value = false;
            Middleware.Interfaces.Fire.IsFpType1050.Value = false;
            Middleware.Interfaces.Fire.IsFpType1300.Value = true;
        }

        /// <summary>
        /// The sender is cast to SKControl, so this handler must be attached only to an SKControl;
        /// any other sender throws InvalidCastException. It draws onto the canvas of the surface
        /// being painted.
        /// </summary>
        void PaintBackgroundIcon(object sender, SKPaintSurfaceEventArgs e)
        {
            ((SKControl)sender).Paint(e.Surface.Canvas);
        }

    }

}
