/*
 * Shows diagnostic messages for one product and sub id: the second constructor stores both ids and
 * requests the messages through the middleware, tapping a list item opens a detail page, and a
 * separate handler clears the error history.
 */
using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Valbetra.Controllers.Honeywell;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Model;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views;

public partial class MessageDevice : ContentPage
{
    /// <summary>
    /// The parameterless constructor keeps EFire and a default sub id, and sends no request.
    /// </summary>
    private readonly SysDiagnoseProductId productId = SysDiagnoseProductId.EFire;
    private readonly SysDiagnoseSubId subId;

    public MessageDevice()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Chaining to this() builds the page first; only then are the readonly ids overwritten and the
    /// messages requested.
    /// </summary>
    public MessageDevice(SysDiagnoseProductId productId, SysDiagnoseSubId subId = default)
        :this()
    {
        this.productId = productId;
        this.subId = subId;

        // Vraag gegevens op
        Middleware.Interfaces.FenveDex.RequestEFireDiagnosticMessages(productId, subId, true);
    }

    /// <summary>
    /// Methode om tonen van gegevens van geselecteerde foutmelding.
    /// </summary>
    private void ShowMessageDetail(object sender, ItemTappedEventArgs e)
    {
        GfpError? sysDiagnoseMessage = e.Item as GfpError;
        // A tapped item of any other type is logged and ignored.
        if (sysDiagnoseMessage is null)
        {
            Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De Item dient GfpError te zijn.");
            return;
        }

        ((ListView)sender).SelectedItem = null;

        // Toon detailscherm.
        Application.ShowView<MessageDetail>(new(sysDiagnoseMessage, Translations.Diagnostic, isInformationOnly:false));
    }

    /// <summary>
    /// Methode om foutmelding te verwijderen.
    /// </summary>
    private void ClearGfpErrorHistory(object sender, EventArgs e)
    {
        // Clears through the controller singleton rather than the middleware interface used for
        // the request.
        Controllers.Gfp.Instance.FenveDex.ClearGfpErrorHistory();
    }
}
