// Stand-in for Syncfusion.SfTabView.XForms (not served; licence-bound): the tab view as the HMI
// uses it. The tabs are its children, so their contents take part in layout and bindings; only the
// selected tab is visible. It draws no tab strip.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
	/// <summary>Tabs of which the one at SelectedIndex is shown.</summary>
	[ContentProperty(nameof(Items))]
	public class SfTabView : Layout<SfTabItem>
	{
		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SfTabView)b).ShowSelected());

		public IList<SfTabItem> Items => Children;

		public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

		protected override void OnAdded(SfTabItem view)
		{
			base.OnAdded(view);
			ShowSelected();
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			foreach (var item in Children)
			{
				LayoutChildIntoBoundingRegion(item, new Rectangle(x, y, width, height));
			}
		}

		void ShowSelected()
		{
			for (int i = 0; i < Children.Count; i++)
			{
				Children[i].IsVisible = i == SelectedIndex;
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
