using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    ///     Class SettingsEffect.
    /// </summary>
    public partial class SettingsEffect
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SettingsEffect" /> class.
        /// </summary>
        public SettingsEffect()
        {
            InitializeComponent();

            // The intensity screens open through commands bound in XAML. The other screens below
            // open through event handlers wired by name, so renaming either kind breaks the XAML
            // link without a compile error here.
            RotaryIntensityCommand = new Command(() =>
            {
                Application.ShowView<SettingsRotaryIntensity>();
            });

            ToggleIntensityCommand = new Command(() =>
            {
                Application.ShowView<SettingsToggleIntensity>();
            });

            // Binding to this page itself lets the XAML reach RotaryIntensityCommand and
            // ToggleIntensityCommand. Both are get-only and assigned above, so they must be set
            // before this line, since a getter-only property raises no change notice later.
            BindingContext = this;

            // The request goes out on every construction, so each new instance of this page asks
            // the device again for its current settings. It is sent after the view and bindings
            // are ready, and it runs in the constructor without awaiting a reply, so the page
            // shows before any answer arrives.
            Middleware.Interfaces.Fire.RequestElektrischeHaardSettings();
        }

        /// <summary>
        ///     Gets the rotary intensity command.
        /// </summary>
        /// <value>The rotary intensity command.</value>
        public ICommand RotaryIntensityCommand { get; }

        /// <summary>
        ///     Gets the toggle intensity command.
        /// </summary>
        /// <value>The toggle intensity command.</value>
        public ICommand ToggleIntensityCommand { get; }

        /// <summary>
        ///     Show settings fog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ShowSettingsFog(object sender, EventArgs e)
        {
            // Each handler only switches the view. It passes no state, so the target screen has to
            // read the fireplace settings on its own.
            Application.ShowView<SettingsFog>();
        }

        /// <summary>
        ///     Show settings heating.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ShowSettingsToggleHeating(object sender, EventArgs e)
        {
            Application.ShowView<SettingsToggleHeating>();
        }

        /// <summary>
        ///     Show settings RC.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ShowSettingsToggleRcHeat(object sender, EventArgs e)
        {
            Application.ShowView<SettingsToggleRcHeat>();
        }

        /// <summary>
        ///     Show settings freeze-protection.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ShowSettingsToggleFp(object sender, EventArgs e)
        {
            Application.ShowView<SettingsToggleFp>();
        }

        /// <summary>
        ///     Show settings toggle strip 2.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ShowSettingsToggleStrip2(object sender, EventArgs e)
        {
            Application.ShowView<SettingsToggleStrip2>();
        }

        /// <summary>
        ///     Show settings toggle strip 1.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ShowSettingsToggleStrip1(object sender, EventArgs e)
        {
            // Strip handlers are not in numeric order in this file; match them by name, not
            // position.
            Application.ShowView<SettingsToggleStrip1>();
        }

        /// <summary>
        ///     Show settings toggle strip 3.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ShowSettingsToggleStrip3(object sender, EventArgs e)
        {
            Application.ShowView<SettingsToggleStrip3>();
        }

        /// <summary>
        ///     Show settings toggle strip 4.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ShowSettingsToggleStrip4(object sender, EventArgs e)
        {
            Application.ShowView<SettingsToggleStrip4>();
        }

        /// <summary>
        ///     Show settings toggle audio.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ShowSettingsToggleAudio(object sender, EventArgs e)
        {
            Application.ShowView<SettingsToggleAudio>();
        }
    }
}
