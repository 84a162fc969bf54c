/*
 * Page whose three commands pass translated manufacturer mail, phone and URL values to Application
 * helpers; the page binds to itself so its XAML can reach them.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Manufacturer : ContentPage
    {
        public ICommand MailCommand { get; }
        public ICommand PhoneCommand { get; }
        public ICommand UrlCommand { get; }

        public Manufacturer()
        {
            InitializeComponent();

            // The lambdas read each translation when run, not when built.
            MailCommand = new Command(() => Application.Mail(Languages.Translations.ManufacturerMail));
            PhoneCommand = new Command(() => Application.Call(Languages.Translations.ManufacturerPhone));
            UrlCommand= new Command(() => Application.Surf(Languages.Translations.ManufacturerUrl));

            // Set after the commands are assigned, since these properties raise no change
            // notifications.
            this.BindingContext = this;
        }
    }
}
