/*
 * Event handlers that pass the shared Application.Gfp.Dealer phone, mail and web address to
 * Application.Call, Mail and Surf, and one handler that overwrites those dealer fields with values
 * from GfpStorage.Settings.
 */
using System;
using Xamarin.Forms;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class Dealer : ContentPage
    {
        #region Constructor
        public Dealer()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
        #endregion Constructor

        #region Methodes
        void CallDealer(object sender, EventArgs e)
        {
            Application.Call(Application.Gfp.Dealer.Phone.Value);
        }

        void MailDealer(object sender, EventArgs e)
        {
            Application.Mail(Application.Gfp.Dealer.Mail.Value);
        }

        void SurfDealer(object sender, EventArgs e)
        {
            Application.Surf(Application.Gfp.Dealer.Url.Value);
        }

        void SetMeAsDealer(object sender, EventArgs e)
        {
            // A missing setting becomes an empty string, so each dealer field gets a string and
            // never null.
            Application.Gfp.Dealer.Mail.Value = GfpStorage.Settings.DealerMail ?? string.Empty;
            Application.Gfp.Dealer.Name.Value = GfpStorage.Settings.DealerName ?? string.Empty;
            Application.Gfp.Dealer.Phone.Value = GfpStorage.Settings.DealerPhone ?? string.Empty;
            Application.Gfp.Dealer.Url.Value = GfpStorage.Settings.DealerUrl ?? string.Empty;
        }
        #endregion Methodes
    }
}
