/*
 * Fog settings navigation: each handler opens another settings view by passing its type to
 * Application.ShowView, with no shared state.
 */
using NorvaTro.Gfp.Services;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    // Open SEttings fog
    public partial class SettingsFog
    {
        public SettingsFog()
        {
            // Builds the content declared in the matching markup before the view is used.
            InitializeComponent();            
        }

        // Open setting Rotary FanSpeed
        void ShowSettingsRotaryFanSpeed(object sender, System.EventArgs e)
        {
            // Only the view type is passed, so the target view gets no data from this one.
            Application.ShowView<SettingsRotaryFanSpeed>();
        }

        // Show settings Slider balance
        void ShowSettingsSliderBalance(object sender, System.EventArgs e)
        {
            Application.ShowView<SettingsSliderBalance>();
        }
        
        // Show settings toggle Transducers
        void ShowSettingsToggleTransducers(object sender, System.EventArgs e)
        {
            Application.ShowView<SettingsToggleTransducers>();
        }
    }
}
