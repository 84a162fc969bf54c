/*
 * Ties a picker control to the fireplace's ignite width: while the page is visible, each step
 * value the picker reports is written straight to Gfp.Instance.Fireplace.IgniteWidth.
 */
namespace NorvaTro.Gfp.Hmi.Views
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using SkiaSharp.Views.Forms;
	using NorvaTro.Gfp.Controllers;
	using NorvaTro.Gfp.Hmi.Controls;

	public partial class SettingsPickerIgnite : ContentPage
	{
		public SettingsPickerIgnite() : base()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The handler is attached here rather than in the constructor, so it exists only while
			// the page is shown.
			this.pickerIgniteDuo.StepValueChanged += this.SetIgniteWidth;
			this.pickerIgniteDuo.Start();
		}

		protected override void OnDisappearing()
		{
			// This undoes OnAppearing in reverse order: the picker stops, then the handler is
			// detached.
			this.pickerIgniteDuo.Stop();
			this.pickerIgniteDuo.StepValueChanged -= this.SetIgniteWidth;
			base.OnDisappearing();
		}

		private void DrawBackground(object sender, SKPaintSurfaceEventArgs e)
		{
			((SKControl)sender).Paint(e.Surface.Canvas);
		}

		private void SetIgniteWidth(object sender, uint e)
		{
			Gfp.Instance.Fireplace.IgniteWidth.Value = e;
		}
	}
}
