using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FireplaceStatusReports : ContentPage
    {
        #region Private constants
        /// <summary>
        /// The app name is passed untranslated into the same confirmation and error texts that use
        /// Translations.Email for mail, so it reads the same in every language and matches the
        /// literal "Whatsapp" label in the XAML.
        /// </summary>
        private const string APP_WHATSAPP = "Whatsapp";
        #endregion

        #region Constructor's
        /// <summary>
        /// Default constructor
        /// </summary>
        public FireplaceStatusReports()
        {
            // Loads the compiled XAML and hooks the two Tapped handlers by method name, so
            // renaming SendStatusToEmailApp or SendStatusToWhatsappApp means changing the XAML
            // too. This page defines no resources, so the CreateImageReferenceFromResourceName
            // converter must be found higher up, or loading fails here.
            InitializeComponent();
        }
        #endregion


        /// <summary>
        /// send the fireplace status report by email
        /// </summary>
        /// <param name="sender">pointer to this object</param>
        /// <param name="e">nof</param>
        async void SendStatusToEmailApp(object sender, EventArgs e)
        {
            // ask first if user wants to do this export
            if (await DisplayAlert(Translations.Info, 
                                    string.Format(Translations.InfoTransferringStatusReport, Translations.Email), 
                                    Translations.Ok, Translations.Cancel))
            {
                // check serial number if user wants to do this export
                if (!Controllers.Gfp.Instance.FenveDex.OemSerialNr.Available ||
                    string.IsNullOrEmpty(Controllers.Gfp.Instance.FenveDex.OemSerialNr.Value))
                {
                    // Warning only
                    await DisplayAlert(Translations.DiagnosticWarning, 
                                        Translations.WarningNoValidFireplaceSerialNumberAvailable, 
                                        Translations.Ok);
                }

                // send fireplace status report by email app
                if (await ViewModels.StatusReport.SendFireplaceStatusReportToEmailApp() < 0)
                {
                    // error
                    await DisplayAlert(Translations.DiagnosticError, 
                                        string.Format(Translations.ErrorTransferringStatusReport,
                                                        Translations.Email), 
                                        Translations.Ok);
                }
            }
        }



        /// <summary>
        /// send the fireplace status report by whatsapp
        /// </summary>
        /// <param name="sender">pointer to this object</param>
        /// <param name="e">nof</param>
        async void SendStatusToWhatsappApp(object sender, EventArgs e)
        {
            // ask first if user wants to do this export
            if (await DisplayAlert(Translations.Info, 
                                    string.Format(Translations.InfoTransferringStatusReport, APP_WHATSAPP), 
                                    Translations.Ok, Translations.Cancel))
            {
                // check serial number if user wants to do this export
                if (!Controllers.Gfp.Instance.FenveDex.OemSerialNr.Available ||
                    string.IsNullOrEmpty(Controllers.Gfp.Instance.FenveDex.OemSerialNr.Value))
                {
                    // Warning only
                    await DisplayAlert(Translations.DiagnosticWarning, 
                                        Translations.WarningNoValidFireplaceSerialNumberAvailable, 
                                        Translations.Ok);
                }

                // send fireplace status report by whatsapp app
                if (await ViewModels.StatusReport.SendFireplaceStatusReportToWhatsappAppAsync() < 0)
                {
                    // error
                    await DisplayAlert(Translations.DiagnosticError, 
                                        string.Format(Translations.ErrorTransferringStatusReport,
                                                        APP_WHATSAPP), 
                                        Translations.Ok);
                }
            }
        }
    }
}
