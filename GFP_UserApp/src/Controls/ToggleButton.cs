/*
 * A Xamarin.Forms button whose colours swap between the app resources ColorBase and ColorEnabled.
 * When it is enabled and toggled, the background is ColorBase and the text is ColorEnabled. In
 * every other case, including when it is disabled, the two are reversed.
 */
namespace NorvaTro.Gfp.Hmi.Controls
{
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;

    internal class ToggleButton : Button
    {
        /// <summary>
        /// Nullable and one-way bound; null counts as not toggled.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(ToggleButton.IsToggled), typeof(bool?), typeof(ToggleButton), null, BindingMode.OneWay);

        public bool? IsToggled
        {
            get => (bool?)GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            base.OnPropertyChanged(propertyName);

            // Colours are set only here, so they change only when IsEnabled or IsToggled changes.
            if (propertyName == nameof(IsEnabled) || propertyName == nameof(IsToggled))
            {
                BackgroundColor = IsEnabled && (IsToggled ?? false) ? (Color)Application.Current.Resources["ColorBase"] : (Color)Application.Current.Resources["ColorEnabled"];
                TextColor = IsEnabled && (IsToggled ?? false) ? (Color)Application.Current.Resources["ColorEnabled"] : (Color)Application.Current.Resources["ColorBase"];
            }
        }
    }
}
