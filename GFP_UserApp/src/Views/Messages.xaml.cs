using System;

using Xamarin.Forms;

using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;


namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// Class om de berichten te tonen
    /// </summary>
    public partial class Messages : ContentPage
    {
        /// <summary>
        /// Construstor
        /// </summary>
        public Messages()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Informatie tonen van geselecteerd actief bericht
        /// </summary>
        /// <param name="sender">Lijst met actieve berichten</param>
        /// <param name="e">Parameters</param>
        private void ShowActiveMessageDetail(object sender, ItemTappedEventArgs e)
        {
            GfpError item = e.Item as GfpError;
            // Items that are not a GfpError are logged and ignored, so no detail page opens.
            if (item == null)
            {
                Logging.Log("", $"{Component.Onbekend}", LogLevel.Warn, "De Item dient GfpError te zijn.");
                return;
            }

            // de selection opheffen
            ListView listView = (sender as ListView);
            // Clearing the selection removes the row highlight, so the list looks unselected when
            // the user comes back from the detail page.
            listView.SelectedItem = null;

            // The detail page gets the active-messages title. The historic handler passes its own
            // title instead.
            Application.ShowView(new Views.MessageDetail(item, Translations.ActiveMessages, false));
        }

        /// <summary>
        /// Informatie tonen van geselecteerd historisch bericht
        /// </summary>
        /// <param name="sender">Lijst met historische berichten</param>
        /// <param name="e">Parameters</param>
        private void ShowHistoricMessageDetail(object sender, ItemTappedEventArgs e)
        {
            GfpError item = e.Item as GfpError;
            if (item == null)
            {
                Logging.Log("", $"{Component.Onbekend}", LogLevel.Warn, "De Item dient GfpError te zijn.");
                return;
            }
            // de selection opheffen
            ListView listView = (sender as ListView);
            listView.SelectedItem = null;

            Application.ShowView(new Views.MessageDetail(item, Translations.HistoricMessages, false));
        }

        /// <summary>
        /// Clear de historische gebeurtenissen
        /// </summary>
        /// <param name="sender">Reset button</param>
        /// <param name="e">Eventargumenten</param>
        private void ClearGfpErrorHistory(object sender, EventArgs e)
        {
            // The button that calls this is shown only while the history has messages, and enabled
            // only while the device is connected.
            Controllers.Gfp.Instance.FenveDex.ClearGfpErrorHistory();
        }
    }
}
