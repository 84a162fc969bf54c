// Stand-in for Syncfusion.SfTabView.XForms (not served; licence-bound): the tab view as the HMI
// uses it. The tabs are its children, so their contents take part in layout and bindings; only the
// selected tab is visible. Above them a strip holds each tab's title, which a tap selects.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
	/// <summary>Tabs of which the one at SelectedIndex is shown, under a strip of their titles.</summary>
	[ContentProperty(nameof(Items))]
	public class SfTabView : Layout<View>
	{
		const double StripHeight = 48;

		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SfTabView)b).ShowSelected());

		readonly ObservableCollection<SfTabItem> items = new ObservableCollection<SfTabItem>();
		readonly StackLayout strip = new StackLayout { Orientation = StackOrientation.Horizontal };

		public SfTabView()
		{
			Children.Add(strip);
			items.CollectionChanged += (s, e) =>
			{
				foreach (SfTabItem item in e.NewItems)
				{
					Add(item);
				}
			};
		}

		public IList<SfTabItem> Items => items;

		public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

		void Add(SfTabItem item)
		{
			var title = new Label();
			title.SetBinding(Label.TextProperty, new Binding(nameof(SfTabItem.Title), source: item));
			title.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedIndex = items.IndexOf(item)) });
			strip.Children.Add(title);
			Children.Add(item);
			ShowSelected();
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			LayoutChildIntoBoundingRegion(strip, new Rectangle(x, y, width, StripHeight));
			foreach (var item in items)
			{
				LayoutChildIntoBoundingRegion(item, new Rectangle(x, y + StripHeight, width, height - StripHeight));
			}
		}

		void ShowSelected()
		{
			for (int i = 0; i < items.Count; i++)
			{
				items[i].IsVisible = i == SelectedIndex;
			}
		}
	}

	/// <summary>One tab: its title and its content.</summary>
	public class SfTabItem : ContentView
	{
		public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SfTabItem), string.Empty);

		public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
	}
}
