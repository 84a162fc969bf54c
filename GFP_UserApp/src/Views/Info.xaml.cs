/*
 * A page whose three commands open the controller-selection view, pass the translated privacy text
 * to Application.Surf, or open the version view.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Info : ContentPage
	{
		public ICommand SelectControllerCommand { get; }
		public ICommand PrivacyCommand { get; }
		public ICommand VersionCommand { get; }

		public Info()
		{
			InitializeComponent();

			SelectControllerCommand = new Command(() =>
			{
                Application.ShowView<SelectController>();

            });

			PrivacyCommand = new Command(() =>
			{
				Application.Surf(Translations.PrivacyText);

			});

			VersionCommand = new Command(() =>
			{
                Application.ShowView<Version>();
            });

			// Set after the commands exist, because these get-only properties raise no change
			// notice and bindings would otherwise see null.
			BindingContext = this;
		}
	}
}
