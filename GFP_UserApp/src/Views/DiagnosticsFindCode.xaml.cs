/*
 * Page for looking up a diagnostic code: each edit of the entry text goes to the view model for
 * parsing, and a tap opens a detail page for the parsed error. The XAML bindings and the handlers
 * share one view model instance.
 */
using System;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticsFindCode : ContentPage
    {
        private readonly ViewModels.DiagnosticsFindCode vm;
        public DiagnosticsFindCode()
        {
            InitializeComponent();
            // Assigning the one instance to both keeps the handlers working on the same model the
            // XAML binds to.
            BindingContext = vm = new ViewModels.DiagnosticsFindCode();
        }
        private void OnDiagnosticCodeChanged(object sender, TextChangedEventArgs e)
        {
            // Receives the entry's whole new text on every change, not just the edited characters.
            vm.ParseGfpError(e.NewTextValue);
        }

        private void ShowDiagnosticMessageDetailView(object sender, EventArgs e)
        {
            // If the parsed code is not marked implemented, the tap does nothing.
            if (vm.IsGfpErrorImplemented)
            {
                // The breadcrumb title is built from translated strings, so it follows the current
                // language.
                string pageTitle = Translations.Menu + " > " +
                        Translations.MenuDiagnostics + " > " +
                        Translations.DiagnosticCode;
                Application.ShowView(new MessageDetail(vm.GfpError, pageTitle, true));
            }
        }
    }
}
