/*
 * A Xamarin.Forms entry that puts the caret after the last character whenever it gains focus. On
 * UWP it also keeps its requested height at twice its font size.
 */
namespace NorvaTro.Gfp.Hmi.Controls
{
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;

    public class Entry : Xamarin.Forms.Entry
    {
        public Entry()
        {
            Focused += (s, e) =>
            {
                if (!string.IsNullOrEmpty(Text))
                {
                    CursorPosition = Text.Length;
                }
            };

            // Raising FontSize once here applies the UWP height rule at construction, before any
            // later font size change.
            OnPropertyChanged(nameof(FontSize));
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            base.OnPropertyChanged(propertyName);

            if (Device.RuntimePlatform == Device.UWP)
            {
                if (propertyName == nameof(FontSize))
                {
                    HeightRequest = 2 * FontSize;
                }
            }
        }
    }
}
