/*
 * Stores an entry's text as the fireplace name when its focus changes, writing a default name
 * instead of blank input.
 */
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using NorvaTro.Gfp.Design;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsTextFireplaceName : ContentPage
    {
        public SettingsTextFireplaceName()
        {
            InitializeComponent();
        }

        private void SetFireplaceName(object sender, FocusEventArgs e)
        {
            // A null Text counts as empty, so the blank checks below cover it.
            var fireplaceName = (e.VisualElement as Entry).Text ?? string.Empty;
            // Whitespace-only input such as "  " is never stored; the default is written and a
            // warning logged.
            Application.Gfp.Fireplace.FireplaceName.Value = string.IsNullOrWhiteSpace(fireplaceName) ? "My Fireplace" : fireplaceName;

            if (string.IsNullOrWhiteSpace(fireplaceName))
            {
                Logging.Log(this, 2u, 0u, $"{Component.Onbekend}", LogLevel.Warn,
                    "fireplaceName dient NIET leeg te zijn.");
            }
        }
    }
}
