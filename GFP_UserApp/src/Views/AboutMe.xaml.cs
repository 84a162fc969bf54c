/*
 * A page whose text entries copy dealer name, phone, mail, URL and a code into the shared
 * GfpStorage.Settings object when a focus event fires on each entry.
 */
using Xamarin.Forms;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class AboutMe : ContentPage
    {
        public AboutMe()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler reads the text from e.VisualElement, not sender, and stores an empty string
        /// in place of a null Text; the cast throws if the element is not an Entry.
        /// </summary>
        void SetDealerName(System.Object sender, FocusEventArgs e) => GfpStorage.Settings.DealerName = ((Entry)e.VisualElement).Text ?? string.Empty;
        void SetDealerPhone(System.Object sender, FocusEventArgs e) => GfpStorage.Settings.DealerPhone = ((Entry)e.VisualElement).Text ?? string.Empty;
        void SetDealerMail(System.Object sender, FocusEventArgs e) => GfpStorage.Settings.DealerMail = ((Entry)e.VisualElement).Text ?? string.Empty;
        void SetDealerUrl(System.Object sender, FocusEventArgs e) => GfpStorage.Settings.DealerUrl = ((Entry)e.VisualElement).Text ?? string.Empty;
        void SetCode(System.Object sender, FocusEventArgs e) => GfpStorage.Settings.Code = ((Entry)e.VisualElement).Text ?? string.Empty;
    }
}
