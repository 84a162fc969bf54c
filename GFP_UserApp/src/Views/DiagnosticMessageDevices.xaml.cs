/*
 * Code-behind for a page whose click handlers each open a diagnostic message view for one kind of
 * device. The EFire handler passes only a page type to ShowView, with no instance. The other seven
 * build a DiagnosticMessages page from a product id and a default sub id, and show it typed as
 * Page.
 */
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Valbetra.Controllers.Honeywell;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views {
  public partial class DiagnosticMessageDevices: ContentPage {
    public DiagnosticMessageDevices() {
      // Builds the controls declared in the page's XAML, so it must run before the page is used.
      InitializeComponent();
    }

    void ShowDiagnosticMessagesEFire(object sender, System.EventArgs e) {
      // Unlike every other handler here, no page object is created or passed, only the type
      // argument.
      Application.ShowView<DiagnosticMessagesEFire>();
    }

    void ShowDiagnosticMessagesBeleving(object sender, System.EventArgs e) {
      // Each device handler differs only in its SysDiagnoseProductId, and none of them sets a sub
      // id.
      Application.ShowView<Page>(new DiagnosticMessages(SysDiagnoseProductId.Beleving, default(SysDiagnoseSubId)));
    }

    void ShowDiagnosticMessagesGateway(object sender, System.EventArgs e) {
      Application.ShowView<Page>(new DiagnosticMessages(SysDiagnoseProductId.Gateway, default(SysDiagnoseSubId)));
    }

    void ShowDiagnosticMessagesCommunication(object sender, System.EventArgs e) {
      Application.ShowView<Page>(new DiagnosticMessages(SysDiagnoseProductId.Communication, default(SysDiagnoseSubId)));
    }

    void ShowDiagnosticMessagesRoomSensor(object sender, System.EventArgs e) {
      Application.ShowView<Page>(new DiagnosticMessages(SysDiagnoseProductId.RoomSensor, default(SysDiagnoseSubId)));
    }

    void ShowDiagnosticMessagesDomotics(object sender, System.EventArgs e) {
      Application.ShowView<Page>(new DiagnosticMessages(SysDiagnoseProductId.Domotics, default(SysDiagnoseSubId)));
    }

    void ShowDiagnosticMessagesButtonPanel(object sender, System.EventArgs e) {
      Application.ShowView<Page>(new DiagnosticMessages(SysDiagnoseProductId.ButtonPanel, default(SysDiagnoseSubId)));
    }

    void ShowDiagnosticMessagesDisplayPanel(object sender, System.EventArgs e) {
      Application.ShowView<Page>(new DiagnosticMessages(SysDiagnoseProductId.DisplayPanel, default(SysDiagnoseSubId)));
    }
  }
}
