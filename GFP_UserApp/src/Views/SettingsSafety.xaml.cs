/*
 * Builds a settings page in code that lists safety-related controller properties as tappable rows,
 * each opening its own editing view. Triggers bound to the shared controller instance and to the
 * stored access level enable and show the rows as those values change. Each row's tap binds to a
 * command property of this page by name, which resolves through the page's binding context.
 */
using System.Collections.Generic;
using System.Windows.Input;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Gfp.Hmi.Converters;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;

using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
	public partial class SettingsSafety : ContentPage
	{
		/// <summary>
		/// Rows bind to these by name string, so renaming one silently breaks its row's tap.
		/// </summary>
		public ICommand RotaryControllerTemperatureCommand { get; }
		public ICommand RotaryFullPowerCommand { get; }
		public ICommand RotaryNoHeatCommand { get; }
		public ICommand ToggleHeatCommand { get; }
		public ICommand TogglePowerCommand { get; }
		public ICommand ToggleStartCommand { get; }

		public SettingsSafety()
		{
			InitializeComponent();

			RotaryControllerTemperatureCommand = new Command(() => Application.ShowView<SettingsRotaryControllerTemperature>());
			RotaryFullPowerCommand = new Command(() => Application.ShowView<SettingsRotaryFullPower>());
			RotaryNoHeatCommand = new Command(() => Application.ShowView<SettingsRotaryNoHeat>());
			ToggleHeatCommand = new Command(() => Application.ShowView<SettingsToggleHeat>());
			TogglePowerCommand = new Command(() => Application.ShowView<SettingsTogglePower>());
			ToggleStartCommand = new Command(() => Application.ShowView<SettingsToggleStart>());

			// Set after the commands are assigned, so the name-based tap bindings find them; these
			// properties raise no change notification.
			BindingContext = this;
		}

		#region Layout
		/// <summary>
		/// A row is enabled while connected and its property has a value. It is shown when the
		/// property is available and the access level is at least Dealer. The hour and day rows
		/// also need their feature's Enabled flag. The two-button start row is shown when the
		/// fireplace type equals ItcRemote, or when remote configuration is available and the
		/// software id is at least V0177, with no access-level check.
		/// </summary>
		private void InitializeComponent()
		{
			var gfp = NorvaTro.Gfp.Controllers.Gfp.Instance;

			var section = new StackLayout { StyleClass = new List<string> { "LayoutSection" } };

			// Maximum controller temperature
			var maxTemperatureRow = CreatePropertyRow("RotaryControllerTemperatureCommand");
			maxTemperatureRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsEnabledProperty,
				CreateCondition(gfp, "IsConnected"),
				CreateCondition(gfp, "FenveDex.MaxControllerTemperature.HasValue")));
			maxTemperatureRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsVisibleProperty,
				CreateCondition(gfp, "FenveDex.MaxControllerTemperature.Available"),
				CreateAccessLevelCondition()));
			maxTemperatureRow.Children.Add(CreateIcon("Thermometer.png"));
			maxTemperatureRow.Children.Add(CreateRowText(gfp, Translations.MaxControllerTemp,
				"FenveDex.MaxControllerTemperature.HasValue",
				new Binding("FenveDex.MaxControllerTemperature.Value", converter: new Temperature<double>(), converterParameter: 0, source: gfp)));
			maxTemperatureRow.Children.Add(CreateSelectArrow(gfp));
			section.Children.Add(maxTemperatureRow);

			// Thermostat full power enabled
			var fullPowerEnabledRow = CreatePropertyRow("TogglePowerCommand");
			fullPowerEnabledRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsEnabledProperty,
				CreateCondition(gfp, "IsConnected"),
				CreateCondition(gfp, "FenveDex.ThermostatHoursFullPower.HasValue")));
			fullPowerEnabledRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsVisibleProperty,
				CreateCondition(gfp, "FenveDex.ThermostatHoursFullPower.Available"),
				CreateAccessLevelCondition()));
			fullPowerEnabledRow.Children.Add(CreateIcon("info_outline.png"));
			fullPowerEnabledRow.Children.Add(CreateRowText(gfp, Translations.ThermostatFullPowerEnabled,
				"FenveDex.ThermostatHoursFullPower.HasValue",
				new Binding("FenveDex.ThermostatHoursFullPower.Enabled", converter: GetConverter("TextOnOff"), source: gfp)));
			fullPowerEnabledRow.Children.Add(CreateSelectArrow(gfp));
			section.Children.Add(fullPowerEnabledRow);

			// Thermostat full power hours
			var fullPowerRow = CreatePropertyRow("RotaryFullPowerCommand");
			fullPowerRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsEnabledProperty,
				CreateCondition(gfp, "IsConnected"),
				CreateCondition(gfp, "FenveDex.ThermostatHoursFullPower.HasValue")));
			fullPowerRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsVisibleProperty,
				CreateCondition(gfp, "FenveDex.ThermostatHoursFullPower.Available"),
				CreateCondition(gfp, "FenveDex.ThermostatHoursFullPower.Enabled"),
				CreateAccessLevelCondition()));
			fullPowerRow.Children.Add(CreateIcon("info_outline.png"));
			fullPowerRow.Children.Add(CreateRowText(gfp, Translations.ThermostatFullPower,
				"FenveDex.ThermostatHoursFullPower.HasValue",
				new Binding("FenveDex.ThermostatHoursFullPower.Value", source: gfp)));
			fullPowerRow.Children.Add(CreateSelectArrow(gfp));
			section.Children.Add(fullPowerRow);

			// Thermostat no heat demand enabled
			var noHeatEnabledRow = CreatePropertyRow("ToggleHeatCommand");
			noHeatEnabledRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsEnabledProperty,
				CreateCondition(gfp, "IsConnected"),
				CreateCondition(gfp, "FenveDex.ThermostatDaysNoHeat.HasValue")));
			noHeatEnabledRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsVisibleProperty,
				CreateCondition(gfp, "FenveDex.ThermostatDaysNoHeat.Available"),
				CreateAccessLevelCondition()));
			noHeatEnabledRow.Children.Add(CreateIcon("info_outline.png"));
			noHeatEnabledRow.Children.Add(CreateRowText(gfp, Translations.ThermostatNoHeatDemandEnabled,
				"FenveDex.ThermostatDaysNoHeat.HasValue",
				new Binding("FenveDex.ThermostatDaysNoHeat.Enabled", converter: GetConverter("TextOnOff"), source: gfp)));
			noHeatEnabledRow.Children.Add(CreateSelectArrow(gfp));
			section.Children.Add(noHeatEnabledRow);

			// Thermostat no heat demand days
			var noHeatRow = CreatePropertyRow("RotaryNoHeatCommand");
			noHeatRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsEnabledProperty,
				CreateCondition(gfp, "IsConnected"),
				CreateCondition(gfp, "FenveDex.ThermostatDaysNoHeat.HasValue")));
			noHeatRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsVisibleProperty,
				CreateCondition(gfp, "FenveDex.ThermostatDaysNoHeat.Available"),
				CreateCondition(gfp, "FenveDex.ThermostatDaysNoHeat.Enabled"),
				CreateAccessLevelCondition()));
			noHeatRow.Children.Add(CreateIcon("info_outline.png"));
			noHeatRow.Children.Add(CreateRowText(gfp, Translations.ThermostatNoHeatDemand,
				"FenveDex.ThermostatDaysNoHeat.HasValue",
				new Binding("FenveDex.ThermostatDaysNoHeat.Value", source: gfp)));
			noHeatRow.Children.Add(CreateSelectArrow(gfp));
			section.Children.Add(noHeatRow);

			// Two button start
			var twoButtonStartRow = CreatePropertyRow("ToggleStartCommand");
			twoButtonStartRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsEnabledProperty,
				CreateCondition(gfp, "IsConnected"),
				CreateCondition(gfp, "Fireplace.RemoteConfiguration.HasValue")));
			var fireplaceTypeTrigger = new DataTrigger(typeof(VisualElement))
			{
				Binding = new Binding("FireplaceType", converter: GetConverter("IsEnumEqual"), converterParameter: Services.FireplaceType.ItcRemote, source: gfp),
				Value = "True"
			};
			fireplaceTypeTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
			twoButtonStartRow.Triggers.Add(fireplaceTypeTrigger);
			twoButtonStartRow.Triggers.Add(CreateMultiTrigger(VisualElement.IsVisibleProperty,
				CreateCondition(gfp, "Fireplace.RemoteConfiguration.Available"),
				CreateCondition(gfp, "FenveDex.SoftwareId.Value", GetConverter("IsNumberGreaterThanOrEqualToParameter"), ItcControllerSoftwareVersion.V0177)));
			twoButtonStartRow.Children.Add(CreateIcon("info_outline.png"));
			twoButtonStartRow.Children.Add(CreateRowText(gfp, Translations.TwoButtonStart,
				"Fireplace.RemoteConfiguration.HasValue",
				new Binding("Fireplace.RemoteConfiguration.Value", converter: GetConverter("TextOnOff"), source: gfp)));
			twoButtonStartRow.Children.Add(CreateSelectArrow(gfp));
			section.Children.Add(twoButtonStartRow);

			var scrollView = new ScrollView { Content = section };

			var footer = new Label { StyleClass = new List<string> { "TextFooter" } };
			var breadcrumb = new FormattedString();
			breadcrumb.Spans.Add(new Span { Text = Translations.MenuSettings });
			breadcrumb.Spans.Add(new Span { Text = " > " });
			breadcrumb.Spans.Add(new Span { Text = Translations.Safety });
			footer.FormattedText = breadcrumb;

			var root = new RelativeLayout();
			root.Children.Add(scrollView, (Constraint)null);
			root.Children.Add(footer, (Constraint)null);

			Content = root;
		}

		private static IValueConverter GetConverter(string key)
		{
			return (IValueConverter)Xamarin.Forms.Application.Current.Resources[key];
		}

		private static StackLayout CreatePropertyRow(string tapCommand)
		{
			// A row stays disabled and hidden until a trigger fires, and returns to these values
			// when its conditions stop holding.
			var row = new StackLayout
			{
				IsEnabled = false,
				IsVisible = false,
				StyleClass = new List<string> { "LayoutPropertyRow" }
			};
			var tap = new TapGestureRecognizer();
			// No source is given, so the path resolves against the page's binding context.
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(tapCommand));
			row.GestureRecognizers.Add(tap);
			return row;
		}

		private static BindingCondition CreateCondition(object source, string path, IValueConverter converter = null, object converterParameter = null)
		{
			// Matches when the bound value, after the optional converter, equals True.
			return new BindingCondition
			{
				Binding = new Binding(path, converter: converter, converterParameter: converterParameter, source: source),
				Value = "True"
			};
		}

		private static BindingCondition CreateAccessLevelCondition()
		{
			return CreateCondition(GfpStorage.Settings, "AccessLevel", GetConverter("IsAccessLevelGreaterThanOrEqual"), AccessLevel.Dealer);
		}

		private static MultiTrigger CreateMultiTrigger(BindableProperty property, params Condition[] conditions)
		{
			var trigger = new MultiTrigger(typeof(VisualElement));
			foreach (var condition in conditions)
				trigger.Conditions.Add(condition);
			// A trigger only ever sets its property to true, so the false state always comes from
			// the row's defaults.
			trigger.Setters.Add(new Setter { Property = property, Value = true });
			return trigger;
		}

		private static Image CreateIcon(string file)
		{
			return new Image
			{
				Source = file,
				StyleClass = new List<string> { "Icon" }
			};
		}

		private static StackLayout CreateRowText(object source, string caption, string hasValuePath, BindingBase detailText)
		{
			var text = new StackLayout { StyleClass = new List<string> { "LayoutPropertyRowText" } };

			var captionLabel = new Label { StyleClass = new List<string> { "TextInsignificant" } };
			captionLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsConnected", source: source));
			captionLabel.Text = caption;
			text.Children.Add(captionLabel);

			var detailLabel = new Label();
			detailLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsConnected", source: source));
			// While the property has no value, the detail text is hidden and only the caption
			// shows.
			detailLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(hasValuePath, source: source));
			detailLabel.StyleClass = new List<string> { "TextDetail" };
			detailLabel.SetBinding(Label.TextProperty, detailText);
			text.Children.Add(detailLabel);

			return text;
		}

		private static Image CreateSelectArrow(object source)
		{
			var arrow = new Image();
			// The converter picks the arrow image from the connection state, so the image changes
			// on connect and disconnect.
			arrow.SetBinding(Image.SourceProperty, new Binding("IsConnected", converter: GetConverter("CreateImageReferenceFromResourceName"), converterParameter: "Selectiepijl", source: source));
			arrow.StyleClass = new List<string> { "IconSelect" };
			return arrow;
		}
		#endregion
	}
}
