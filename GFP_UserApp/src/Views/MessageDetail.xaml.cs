using System;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Model;
using NorvaTro.Gfp.Hmi.ViewModels;

namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// A page that displays a diagnostic message of a GFP container.
    /// </summary>
    public partial class MessageDetail : ContentPage
    {
        /// <summary>
        /// Kept after construction so a failed dealer call can be logged against this error.
        /// </summary>
        readonly GfpError gfpError;

        /// <summary>
        /// Constructs the page.
        /// </summary>
        /// <param name="gfpError">The diagnostic GFP error.</param>
        /// <param name="footer">The footer of the page.</param>
        /// <param name="isInformationOnly">Gets or sets if the dealer information should be hidden.</param>
        public MessageDetail(GfpError gfpError, string footer, bool isInformationOnly = false)
        {
            // Must run before BindingContext is set, so the XAML bindings exist when the view
            // model arrives.
            InitializeComponent();

            this.gfpError = gfpError;
            // Only the parsed message is shown. The parsed type and beep are discarded here.
            Shared.ParseDiagnosticCode(this.gfpError, out DiagnosticMessage diagnosticMessage, out DiagnosticType diagnosticType, out string beep);
            BindingContext = new ViewModels.MessageDetail
            {
                DiagnosticCode = diagnosticMessage,
                Footer = footer,
                IsInformationOnly = isInformationOnly,
            };
        }

        private void CallDealer(object sender, EventArgs e)
        {
            // Only a known phone number leads to a call. With no number the tap has no visible
            // effect and only writes a trace log entry, tagged with this page's error code.
            if(Application.Gfp.Dealer.Phone.HasValue)
            {
                Application.Call(Application.Gfp.Dealer.Phone.Value);
            }
            else
            {
                Logging.Log(gfpError.ErrorCode, 2u, 0u, $"{Component.Onbekend}", LogLevel.Info_4, "Het telefoonnummer van de dealer is onbekend.");
            }
        }
    }
}
