/*
 * Page whose two event handlers switch the shared GfpStorage.Settings.Power value between Volume
 * and Energy.
 */
using NorvaTro.Gfp.Services;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.CodeDom.Compiler;
using Xamarin.Forms.Internals;
using System;
using System.Xml.XPath;
namespace NorvaTro.Gfp.Hmi.Views {
    public partial class SettingsToggleConsumption : ContentPage {
        public SettingsToggleConsumption() {
            // Builds the controls declared in the page's XAML, so it must run before any of them
            // are used.
            this.InitializeComponent();
        }
        void SetSettingsPowerToVolume(object sender, global::System.EventArgs e) {
            GfpStorage.Settings.Power = Services.Power.Volume;
        }
        void SetSettingsPowerToEnergy(object sender, global::System.EventArgs e) {
            // Overwrites any earlier choice, and repeated calls just leave Energy set.
            GfpStorage.Settings.Power = Services.Power.Energy;
        }
    }
}
