// Stand-in for Syncfusion.SfPicker.XForms (not served; licence-bound): the date picker as the
// HMI's XAML and code use it, a plain bindable view that draws nothing.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Pickers
{
	/// <summary>Picks a date between MinimumDate and MaximumDate; IsOpen shows it as a pop-up.</summary>
	public class SfDatePicker : View
	{
		public static readonly BindableProperty DateProperty = Create(nameof(Date), DateTime.Today, BindingMode.TwoWay);
		public static readonly BindableProperty MinimumDateProperty = Create(nameof(MinimumDate), new DateTime(1900, 1, 1));
		public static readonly BindableProperty MaximumDateProperty = Create(nameof(MaximumDate), new DateTime(2100, 12, 31));
		public static readonly BindableProperty FormatProperty = Create(nameof(Format), DateFormat.dd_MM_yyyy);
		public static readonly BindableProperty DayHeaderTextProperty = Create(nameof(DayHeaderText), "Day");
		public static readonly BindableProperty MonthHeaderTextProperty = Create(nameof(MonthHeaderText), "Month");
		public static readonly BindableProperty YearHeaderTextProperty = Create(nameof(YearHeaderText), "Year");
		public static readonly BindableProperty ShowHeaderProperty = Create(nameof(ShowHeader), true);
		public static readonly BindableProperty IsOpenProperty = Create(nameof(IsOpen), false, BindingMode.TwoWay);

		public DateTime Date { get => (DateTime)GetValue(DateProperty); set => SetValue(DateProperty, value); }

		public DateTime MinimumDate { get => (DateTime)GetValue(MinimumDateProperty); set => SetValue(MinimumDateProperty, value); }

		public DateTime MaximumDate { get => (DateTime)GetValue(MaximumDateProperty); set => SetValue(MaximumDateProperty, value); }

		public DateFormat Format { get => (DateFormat)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }

		public string DayHeaderText { get => (string)GetValue(DayHeaderTextProperty); set => SetValue(DayHeaderTextProperty, value); }

		public string MonthHeaderText { get => (string)GetValue(MonthHeaderTextProperty); set => SetValue(MonthHeaderTextProperty, value); }

		public string YearHeaderText { get => (string)GetValue(YearHeaderTextProperty); set => SetValue(YearHeaderTextProperty, value); }

		public bool ShowHeader { get => (bool)GetValue(ShowHeaderProperty); set => SetValue(ShowHeaderProperty, value); }

		/// <summary>
		/// In this stub IsOpen only stores the value and nothing pops up, where Syncfusion's picker
		/// opens its dialog.
		/// </summary>
		public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }

		static BindableProperty Create<T>(string name, T fallback, BindingMode mode = BindingMode.OneWay)
			=> BindableProperty.Create(name, typeof(T), typeof(SfDatePicker), fallback, mode);
	}

	/// <summary>Order of the day, month and year columns.</summary>
	public enum DateFormat
	{
		dd_MM_yyyy,
		MM_dd_yyyy,
		yyyy_MM_dd,
	}
}
