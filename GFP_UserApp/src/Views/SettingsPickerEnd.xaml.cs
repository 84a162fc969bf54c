/*
 * Keeps the shared controller's fireplace EndWidth in step with the pickerEndDuo control while the
 * page is visible. The page attaches its handler and starts the picker when it appears, and stops
 * and detaches when it disappears, so only a visible page writes the value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Controllers;
using gc=NorvaTro.Gfp.Controllers.Gfp;

using SkiaSharp.Views.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPickerEnd : ContentPage
    {
        public SettingsPickerEnd()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is attached before Start, so values raised once the picker runs reach
            // SetEndWidth.
            pickerEndDuo.StepValueChanged += SetEndWidth;
            pickerEndDuo.Start();
        }

        protected override void OnDisappearing()
        {
            pickerEndDuo.Stop();
            pickerEndDuo.StepValueChanged -= SetEndWidth;
            base.OnDisappearing();
        }

        /// <summary>
        /// Hands the surface canvas to the sending control's own Paint method.
        /// </summary>
        void DrawBackground(object sender, SKPaintSurfaceEventArgs e)
        {
            (sender as SKControl).Paint(e.Surface.Canvas);
        }

        private void SetEndWidth (object sender, uint e)
        {
            // Each picker step value is written unchanged to the controller singleton's EndWidth.
            gc.Instance.Fireplace.EndWidth.Value = e;
        }
    }
}
