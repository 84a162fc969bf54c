/*
 * Page that shows diagnostic messages for one product and sub-id: constructing it with those ids
 * asks FenveDex for the messages, tapping a GfpError opens its detail view, and the clear action
 * resets data for the same ids after the user confirms.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Services;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Hmi.Model;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticMessages : ContentPage
    {
        readonly SysDiagnoseSubId subId;
        /// <summary>
        /// The parameterless constructor keeps productId at EFire and subId at its default, and
        /// requests nothing.
        /// </summary>
        readonly SysDiagnoseProductId productId = SysDiagnoseProductId.EFire;

        public DiagnosticMessages()
        {
            InitializeComponent();
        }

        public DiagnosticMessages(SysDiagnoseProductId productId, SysDiagnoseSubId subId) : this()
        {
            this.productId = productId;
            this.subId = subId;
            Middleware.Interfaces.FenveDex.RequestEFireDiagnosticMessages(productId, subId, false);
        }	


        void ShowMessageDetail(object sender, ItemTappedEventArgs e)
        {
            if (!(e.Item is GfpError gfpError))
            {
                Logging.Log<string>(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_4, "De Item dient GfpError te zijn.");
                return;
            }

            (sender as ListView).SelectedItem = null;
            // The row's selection is cleared before navigating so it is not left highlighted on
            // return.
            Application.ShowView(new MessageDetail(gfpError, Translations.DiagnosticMessage, false));
        }

        void ClearDiagnosticData(object sender, EventArgs e)
        {
            // Clearing runs only inside the confirm callback, using the ids fixed at construction;
            // the callback's arguments are ignored.
            Application.ConfirmHandler(string.Format(Translations.ConfirmResetData, Translations.MenuDiagnosticMessages),
                                    (_,__) => Controllers.Gfp.Instance.FenveDex.ClearDiagnosticData(productId, subId));
        }
    }
}
