// Stand-in for Syncfusion.SfChart.XForms (not served; licence-bound): the chart, its axes, series,
// legend and tooltip as the HMI's XAML and code use them. Plain bindable objects that draw nothing;
// the chart hands its binding context on to its parts, so their bindings resolve.
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
	/// <summary>A chart of series over a primary (x) axis, with a legend and behaviours.</summary>
	public class SfChart : View
	{
		public static readonly BindableProperty LegendProperty = Parts.Create<SfChart, ChartLegend>(nameof(Legend));
		public static readonly BindableProperty PrimaryAxisProperty = Parts.Create<SfChart, ChartAxis>(nameof(PrimaryAxis));

		public SfChart()
		{
			Series.CollectionChanged += (s, e) => Parts.Inherit(BindingContext, e.NewItems);
			ChartBehaviors.CollectionChanged += (s, e) => Parts.Inherit(BindingContext, e.NewItems);
		}

		public ObservableCollection<ChartSeriesBase> Series { get; } = new ObservableCollection<ChartSeriesBase>();

		public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();

		public ChartLegend Legend { get => (ChartLegend)GetValue(LegendProperty); set => SetValue(LegendProperty, value); }

		public ChartAxis PrimaryAxis { get => (ChartAxis)GetValue(PrimaryAxisProperty); set => SetValue(PrimaryAxisProperty, value); }

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			Parts.Inherit(BindingContext, new object[] { Legend, PrimaryAxis });
			Parts.Inherit(BindingContext, Series);
			Parts.Inherit(BindingContext, ChartBehaviors);
		}
	}

	/// <summary>Base of the series: the data (ItemsSource with the x and y member paths), its look and its y axis.</summary>
	public abstract class ChartSeriesBase : BindableObject
	{
		public static readonly BindableProperty ItemsSourceProperty = Parts.Create<ChartSeriesBase, object>(nameof(ItemsSource));
		public static readonly BindableProperty XBindingPathProperty = Parts.Create<ChartSeriesBase, string>(nameof(XBindingPath));
		public static readonly BindableProperty YBindingPathProperty = Parts.Create<ChartSeriesBase, string>(nameof(YBindingPath));
		public static readonly BindableProperty LabelProperty = Parts.Create<ChartSeriesBase, string>(nameof(Label));
		public static readonly BindableProperty ColorProperty = Parts.Create(nameof(Color), typeof(ChartSeriesBase), Color.Default);
		public static readonly BindableProperty EnableTooltipProperty = Parts.Create(nameof(EnableTooltip), typeof(ChartSeriesBase), true);
		public static readonly BindableProperty IsVisibleProperty = Parts.Create(nameof(IsVisible), typeof(ChartSeriesBase), true);
		public static readonly BindableProperty IsVisibleOnLegendProperty = Parts.Create(nameof(IsVisibleOnLegend), typeof(ChartSeriesBase), true);
		public static readonly BindableProperty YAxisProperty = Parts.Create<ChartSeriesBase, ChartAxis>(nameof(YAxis));

		public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

		public string XBindingPath { get => (string)GetValue(XBindingPathProperty); set => SetValue(XBindingPathProperty, value); }

		public string YBindingPath { get => (string)GetValue(YBindingPathProperty); set => SetValue(YBindingPathProperty, value); }

		public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }

		public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

		public bool EnableTooltip { get => (bool)GetValue(EnableTooltipProperty); set => SetValue(EnableTooltipProperty, value); }

		public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }

		public bool IsVisibleOnLegend { get => (bool)GetValue(IsVisibleOnLegendProperty); set => SetValue(IsVisibleOnLegendProperty, value); }

		public ChartAxis YAxis { get => (ChartAxis)GetValue(YAxisProperty); set => SetValue(YAxisProperty, value); }

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			Parts.Inherit(BindingContext, new object[] { YAxis });
		}
	}

	/// <summary>A series drawn as columns.</summary>
	public class ColumnSeries : ChartSeriesBase { }

	/// <summary>A series drawn as a line.</summary>
	public class LineSeries : ChartSeriesBase { }

	/// <summary>Base of the axes: title, label style, visibility and side.</summary>
	public abstract class ChartAxis : BindableObject
	{
		public static readonly BindableProperty TitleProperty = Parts.Create<ChartAxis, ChartAxisTitle>(nameof(Title));
		public static readonly BindableProperty LabelStyleProperty = Parts.Create<ChartAxis, ChartAxisLabelStyle>(nameof(LabelStyle));
		public static readonly BindableProperty IsVisibleProperty = Parts.Create(nameof(IsVisible), typeof(ChartAxis), true);
		public static readonly BindableProperty ShowMajorGridLinesProperty = Parts.Create(nameof(ShowMajorGridLines), typeof(ChartAxis), true);
		public static readonly BindableProperty OpposedPositionProperty = Parts.Create(nameof(OpposedPosition), typeof(ChartAxis), false);

		public ChartAxisTitle Title { get => (ChartAxisTitle)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

		public ChartAxisLabelStyle LabelStyle { get => (ChartAxisLabelStyle)GetValue(LabelStyleProperty); set => SetValue(LabelStyleProperty, value); }

		public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }

		public bool ShowMajorGridLines { get => (bool)GetValue(ShowMajorGridLinesProperty); set => SetValue(ShowMajorGridLinesProperty, value); }

		public bool OpposedPosition { get => (bool)GetValue(OpposedPositionProperty); set => SetValue(OpposedPositionProperty, value); }

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			Parts.Inherit(BindingContext, new object[] { Title, LabelStyle });
		}
	}

	/// <summary>An axis of categories (the x values as they come).</summary>
	public class CategoryAxis : ChartAxis { }

	/// <summary>A numeric axis; NaN for Minimum or Maximum means the data's own range.</summary>
	public class NumericalAxis : ChartAxis
	{
		public static readonly BindableProperty MinimumProperty = Parts.Create(nameof(Minimum), typeof(NumericalAxis), double.NaN);
		public static readonly BindableProperty MaximumProperty = Parts.Create(nameof(Maximum), typeof(NumericalAxis), double.NaN);
		public static readonly BindableProperty IntervalProperty = Parts.Create(nameof(Interval), typeof(NumericalAxis), double.NaN);

		public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

		public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

		public double Interval { get => (double)GetValue(IntervalProperty); set => SetValue(IntervalProperty, value); }
	}

	/// <summary>The title of an axis.</summary>
	public class ChartAxisTitle : BindableObject
	{
		public static readonly BindableProperty TextProperty = Parts.Create<ChartAxisTitle, string>(nameof(Text));
		public static readonly BindableProperty TextColorProperty = Parts.Create(nameof(TextColor), typeof(ChartAxisTitle), Color.Default);

		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
	}

	/// <summary>How an axis writes its labels (LabelFormat as in a format string, e.g. "%H").</summary>
	public class ChartAxisLabelStyle : BindableObject
	{
		public static readonly BindableProperty LabelFormatProperty = Parts.Create<ChartAxisLabelStyle, string>(nameof(LabelFormat));
		public static readonly BindableProperty TextColorProperty = Parts.Create(nameof(TextColor), typeof(ChartAxisLabelStyle), Color.Default);

		public string LabelFormat { get => (string)GetValue(LabelFormatProperty); set => SetValue(LabelFormatProperty, value); }

		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
	}

	/// <summary>The chart's legend of series labels.</summary>
	public class ChartLegend : BindableObject { }

	/// <summary>Base of the chart's interaction behaviours.</summary>
	public abstract class ChartBehavior : BindableObject { }

	/// <summary>Shows a tooltip for a touched data point.</summary>
	public class ChartTooltipBehavior : ChartBehavior { }

	/// <summary>Creates the chart's bindable properties and hands a binding context on to the parts.</summary>
	static class Parts
	{
		internal static BindableProperty Create<TOwner, T>(string name) => Create(name, typeof(TOwner), default(T), typeof(T));

		internal static BindableProperty Create(string name, System.Type owner, object fallback, System.Type type = null)
			=> BindableProperty.Create(name, type ?? fallback.GetType(), owner, fallback,
				propertyChanged: (b, o, n) => Inherit(b.BindingContext, new[] { n }));

		internal static void Inherit(object context, IEnumerable parts)
		{
			foreach (var part in parts ?? new object[0])
			{
				if (part is BindableObject bindable)
				{
					BindableObject.SetInheritedBindingContext(bindable, context);
				}
			}
		}
	}
}
