// Stand-in for Syncfusion.SfCarousel.XForms (not served; licence-bound): the carousel as the HMI's
// XAML and code use it, a plain bindable view that draws nothing.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfCarousel.XForms
{
	/// <summary>A row of items of which one is selected; a change of SelectedIndex raises SelectionChanged.</summary>
	public class SfCarousel : View
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfCarousel));
		public static readonly BindableProperty ItemWidthProperty = BindableProperty.Create(nameof(ItemWidth), typeof(double), typeof(SfCarousel), 150d);
		public static readonly BindableProperty SelectedItemOffsetProperty = BindableProperty.Create(nameof(SelectedItemOffset), typeof(int), typeof(SfCarousel), 60);
		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfCarousel), 0, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SfCarousel)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs((int)n)));

		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

		public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

		public double ItemWidth { get => (double)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }

		public int SelectedItemOffset { get => (int)GetValue(SelectedItemOffsetProperty); set => SetValue(SelectedItemOffsetProperty, value); }

		public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
	}

	/// <summary>The newly selected position of a carousel.</summary>
	public class SelectionChangedEventArgs : EventArgs
	{
		public SelectionChangedEventArgs(int selectedIndex) => SelectedIndex = selectedIndex;

		public int SelectedIndex { get; }
	}
}
