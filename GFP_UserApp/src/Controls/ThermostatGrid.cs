/*
 * Builds one program row as a four-column grid whose cells bind to the grid's own bindable
 * properties through source: this, so a page sets Index, Hour, Minute, SetPoint and EndImage on
 * the row itself, not on a binding context. The time and setpoint labels read through the
 * GfpProperty wrappers' Value. Day is stored with a Monday default, but no cell shows it.
 */
using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Converters;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// One row of a day's thermostat program: the point's number, its time, its setpoint and an
    /// end image.
    /// </summary>
    internal class ThermostatGrid : Grid
    {
        /// <summary>
        /// Each property is registered on ThermostatGrid; Day defaults to Monday, Index to 0, and
        /// the image and GfpProperty ones to null.
        /// </summary>
        public static readonly BindableProperty DayProperty = BindableProperty.Create(nameof(Day), typeof(DayOfWeek), typeof(ThermostatGrid), DayOfWeek.Monday);

        public static readonly BindableProperty EndImageProperty = BindableProperty.Create(nameof(EndImage), typeof(ImageSource), typeof(ThermostatGrid));

        public static readonly BindableProperty HourProperty = BindableProperty.Create(nameof(Hour), typeof(GfpProperty<int?>), typeof(ThermostatGrid));

        public static readonly BindableProperty IndexProperty = BindableProperty.Create(nameof(Index), typeof(int), typeof(ThermostatGrid), 0);

        public static readonly BindableProperty MinuteProperty = BindableProperty.Create(nameof(Minute), typeof(GfpProperty<int?>), typeof(ThermostatGrid));

        public static readonly BindableProperty SetPointProperty = BindableProperty.Create(nameof(SetPoint), typeof(GfpProperty<double?>), typeof(ThermostatGrid));

        public ThermostatGrid()
        {
            // The number and image columns size to their content; the two plain definitions take
            // the default star width and split the rest equally between time and setpoint.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var index = new Label();
            // Index 3 shows as "3."; the default 0 shows as "0.".
            index.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(Index), source: this, stringFormat: "{0}."));

            var time = new Label();
            // Both values are padded to two digits, so Hour.Value 7 and Minute.Value 5 show as
            // "07:05".
            time.SetBinding(Xamarin.Forms.Label.TextProperty, new MultiBinding
            {
                Bindings = { new Binding("Hour.Value", source: this), new Binding("Minute.Value", source: this) },
                StringFormat = "{0:00}:{1:00}"
            });

            var setPoint = new Label();
            // The Temperature converter runs first with parameter 1, and its result is then
            // formatted with a degree sign appended.
            setPoint.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("SetPoint.Value", converter: new Temperature<double>(), converterParameter: 1, source: this, stringFormat: "{0}°"));

            var end = new Image();
            end.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding(nameof(EndImage), source: this));

            // Children.Add takes column then row, so all four views sit side by side in row 0, in
            // the order of the column definitions.
            Children.Add(index, 0, 0);
            Children.Add(time, 1, 0);
            Children.Add(setPoint, 2, 0);
            Children.Add(end, 3, 0);
        }

        public DayOfWeek Day
        {
            get => (DayOfWeek)GetValue(DayProperty);
            set => SetValue(DayProperty, value);
        }

        public ImageSource EndImage
        {
            get => (ImageSource)GetValue(EndImageProperty);
            set => SetValue(EndImageProperty, value);
        }

        public GfpProperty<int?> Hour
        {
            get => (GfpProperty<int?>)GetValue(HourProperty);
            set => SetValue(HourProperty, value);
        }

        public int Index
        {
            get => (int)GetValue(IndexProperty);
            set => SetValue(IndexProperty, value);
        }

        public GfpProperty<int?> Minute
        {
            get => (GfpProperty<int?>)GetValue(MinuteProperty);
            set => SetValue(MinuteProperty, value);
        }

        public GfpProperty<double?> SetPoint
        {
            get => (GfpProperty<double?>)GetValue(SetPointProperty);
            set => SetValue(SetPointProperty, value);
        }
    }
}
