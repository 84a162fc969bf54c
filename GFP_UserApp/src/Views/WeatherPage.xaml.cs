/*
 * Builds the weather screen in code: a carousel bound to the view model's WeatherModel collection,
 * with a dot indicator beneath it. LoadDataTemplate builds each carousel item.
 */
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
		/// Chains to the parameterless constructor, so the layout and its bindings exist before the
		/// view model is set as their source.
		/// </summary>
		public WeatherPage(WeatherViewModel weatherViewModel) : this()
		{
			BindingContext = weatherViewModel;
		}

		private void InitializeComponent()
		{
			BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorBaseDark"];

			indicator = new IndicatorView
			{
				StyleId = "indicator",
				Margin = new Thickness(0, 0, 0, 40),
				HorizontalOptions = LayoutOptions.Center,
				IndicatorColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorDisabled"],
				IndicatorsShape = IndicatorShape.Circle,
				SelectedIndicatorColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorEnabled"]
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

		/// <summary>
		/// Builds one carousel item: the picture of the item's weather icon and its temperature.
		/// </summary>
		private object LoadDataTemplate()
		{
			var image = new Image();
			image.SetBinding(Image.SourceProperty, nameof(Model.WeatherModel.Icon), converter: new Converters.Weather.VisualCrossing.IconBase<Model.WeatherModel>());

			var temperature = new Label { HorizontalOptions = LayoutOptions.Center };
			// Shows at most one decimal, so 21.46 gives "21.5°" and 20 gives "20°".
			temperature.SetBinding(Label.TextProperty, nameof(Model.WeatherModel.Temp), stringFormat: "{0:0.#}°");

			return new StackLayout { Children = { image, temperature } };
		}
	}
}
