using Xamarin.Forms;
using Xamarin.Forms.Xaml;


[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace NorvaTro.Gfp
{
    public partial class App : Application
    {
		/// <summary/>
		void InitializeComponent()
		{
			this.LoadFromXaml(typeof(App));
		}

		private DataTemplate CreateImageTemplate()
		{
			// The factory runs once per item, so each cell gets its own Image.
			return new DataTemplate(() =>
			{
				var image = new Image();
				image.SetBinding(Image.SourceProperty, "ImageName");
				return image;
			});
		}
    }
}
