/*
 * Runs a Xamarin.Forms mood-settings page that, only while visible, forwards six sliders to the
 * middleware effect interface and watches the fireplace for state changes. Each of the three
 * settings has an iOS and a Base slider sharing one handler. OnAppearing subscribes everything and
 * then enables auto-update of the effect settings, and OnDisappearing undoes those steps in
 * reverse order.
 */
using System;
using System.ComponentModel;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using Xamarin.Forms;
using Component = NorvaTro.Gfp.Design.Component;
using static NorvaTro.Gfp.Logging;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class MoodSetting : ContentPage
    {
        #region Construction
        public MoodSetting() { InitializeComponent(); }
        #endregion

        #region IEvents<ContentPage>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (Controllers.Gfp.Instance.Fireplace as INotifyPropertyChanged).PropertyChanged += ShowControlWhenFireplaceIsStarting;
            sliderMoodVelocityiOS.ValueChanged += SetMoodVelocity;
            sliderMoodVelocityBase.ValueChanged += SetMoodVelocity;
            sliderSpotBasicIntensityiOS.ValueChanged += SetSpotBasicIntensity;
            sliderSpotBasicIntensityBase.ValueChanged += SetSpotBasicIntensity;
            sliderBedBasicIntensityiOS.ValueChanged += SetBedBasicIntensity;
            sliderBedBasicIntensityBase.ValueChanged += SetBedBasicIntensity;
            // Enabled only after all handlers are attached, and disabled again before any are
            // removed.
            Middleware.Interfaces.Effect.IsBelevingsModuleSettingsAutoUpdate = true;
        }

        protected override void OnDisappearing()
        {
            Middleware.Interfaces.Effect.IsBelevingsModuleSettingsAutoUpdate = false;
            (Controllers.Gfp.Instance.Fireplace as INotifyPropertyChanged).PropertyChanged -= ShowControlWhenFireplaceIsStarting;
            // Every subscription made in OnAppearing must be removed here, or the shared Fireplace
            // instance keeps this page referenced and its handlers keep firing after the page is
            // gone.
            sliderMoodVelocityiOS.ValueChanged -= SetMoodVelocity;
            sliderMoodVelocityBase.ValueChanged -= SetMoodVelocity;
            sliderSpotBasicIntensityiOS.ValueChanged -= SetSpotBasicIntensity;
            sliderSpotBasicIntensityBase.ValueChanged -= SetSpotBasicIntensity;
            sliderBedBasicIntensityiOS.ValueChanged -= SetBedBasicIntensity;
            sliderBedBasicIntensityBase.ValueChanged -= SetBedBasicIntensity;
            base.OnDisappearing();
        }

        private async void ShowControlWhenFireplaceIsStarting(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Controllers.Gfp.Instance.Fireplace.FlameState))
            {
                // Only Off triggers navigation back to the root page; any other flame state is
                // only logged.
                switch (Controllers.Gfp.Instance.Fireplace.FlameState.Value)
                {
                    case FlameState.Off: await Navigation.PopToRootAsync(); break;
                    default: Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Info, $"De haard dient te starten."); break;
                }
            }
            else { Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Info, $"{nameof(e.PropertyName)} '{e.PropertyName}' wordt niet ondersteund."); }
        }
        #endregion

        #region Eventhandlers
        private void ShowMoodSettingIntensityPage(object sender, EventArgs e)
        { Application.ShowView<MoodSettingIntensityPage>(); }

        /// <summary>
        /// NewValue is a double, so the cast truncates, e.g. 42.9 becomes 42.
        /// </summary>
        private void SetMoodVelocity(object sender, ValueChangedEventArgs e) { Middleware.Interfaces.Effect.MoodIntensity((int)e.NewValue); }

        /// <summary>
        /// Truncated to an unsigned integer before being assigned to the spot intensity.
        /// </summary>
        private void SetSpotBasicIntensity(object sender, ValueChangedEventArgs e) { Middleware.Interfaces.Effect.SpotBasicIntensity.Value = (uint)e.NewValue; }

        private void SetBedBasicIntensity(object sender, ValueChangedEventArgs e) { Middleware.Interfaces.Effect.BedBasicIntensity.Value = (uint)e.NewValue; }
        #endregion
    }
}
