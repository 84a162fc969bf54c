using NorvaTro.Gfp.Hmi.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WeatherPage : ContentPage
	{
		private IndicatorView indicator;

		public WeatherPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the parameterless constructor so the layout exists before binding.
		/// </summary>
		public WeatherPage(WeatherViewModel weatherViewModel) : this()
		{
			BindingContext = weatherViewModel;
		}

		/// <summary>
		/// Builds the page in code; each resource key must exist in the application resources or
		/// lookup throws.
		/// </summary>
		private void InitializeComponent()
		{
			BackgroundColor = (Color)Application.Current.Resources["ColorBaseDark"];

			indicator = new IndicatorView
			{
				StyleId = "indicator",
				Margin = new Thickness(0, 0, 0, 40),
				HorizontalOptions = LayoutOptions.Center,
				IndicatorColor = (Color)Application.Current.Resources["ColorDisabled"],
				IndicatorsShape = IndicatorShape.Circle,
				SelectedIndicatorColor = (Color)Application.Current.Resources["ColorEnabled"]
			};

			var carouselView = new CarouselView
			{
				IndicatorView = indicator,
				ItemTemplate = new DataTemplate(LoadDataTemplate)
			};
			carouselView.SetBinding(ItemsView.ItemsSourceProperty, nameof(WeatherViewModel.WeatherModel));

			var layout = new StackLayout();
			layout.Children.Add(carouselView);
			layout.Children.Add(indicator);

			Content = layout;
		}
	}
}
