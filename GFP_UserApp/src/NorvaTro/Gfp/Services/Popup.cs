/*
 * Shows choice lists and alerts through the main control, with the translated cancel text as each
 * dialog's dismiss button.
 */
using System.Threading.Tasks;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Services
{
    public class Popup : IPopup
    {
        /// <summary>
        /// The empty string goes in as the destruction button label.
        /// </summary>
        public async Task<string> ShowAsync(string title, params string[] buttons) => await Application.MainControl?.DisplayActionSheet(title, Translations.ActionSheetCancel, string.Empty, buttons);

        public async Task ShowAsync(string title, string content) => await Application.MainControl?.DisplayAlert(title, content, Translations.ActionSheetCancel);
    }
}
