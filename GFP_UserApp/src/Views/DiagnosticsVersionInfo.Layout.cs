/*
 * Builds the version-info diagnostics page in code: a scrolling list of tappable rows, one per
 * module, above a breadcrumb footer. Each row holds a connection icon, an uppercase translated
 * label and a selection arrow, and tapping it calls that row's handler. Row visibility and
 * enablement, label enablement and icon choice are bound to the controller singleton or to
 * Middleware.Interfaces, so they update as connection flags change. Both converter keys must be
 * registered in application resources when the page is built.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Languages;
using NorvaTro.Valbetra.Controllers;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class DiagnosticsVersionInfo : ContentPage
    {
        /// <summary>
        /// Resource keys that GetConverter looks up for every icon and every label, so each row
        /// build depends on both entries.
        /// </summary>
        private const string ImageConverterKey = "CreateImageReferenceFromResourceName";
        private const string UppercaseConverterKey = "TextUppercase";

        /// <summary>
        /// Typed as object because it serves only as a binding source; IsConnected and
        /// IsConnectionActive are resolved on it by name at runtime.
        /// </summary>
        private static object Controller => global::NorvaTro.Gfp.Controllers.Gfp.Instance;

        /// <summary>
        /// In each CreateRowLabel call, the bool makes the label follow the controller's
        /// IsConnected or start disabled, and the path adds the availability trigger. For example,
        /// the communication label stays disabled until IsConnected and IsCommunicationAvailable
        /// are both true.
        /// </summary>
        private void InitializeComponent()
        {
            var section = new StackLayout { StyleClass = new List<string> { "LayoutSection" } };

            section.Children.Add(CreateRow(ShowDiagnosticsVersionInfoController, null, "SquareRoundedOutline",
                CreateRowLabel(Translations.CommController, true, null)));
            section.Children.Add(CreateRow(ShowDiagnosticsVersionInfoCommunication, "FenveDex.IsCommunicationConnected", "SquareRoundedOutline",
                CreateRowLabel(Translations.CommunicationModule, false, "FenveDex.IsCommunicationAvailable")));
            section.Children.Add(CreateRow(ShowDiagnosticsVersionInfoAshbed, "Effect.IsGlowledModuleConnected", "Aan_uit_gloeibed",
                CreateRowLabel(Translations.Effects, true, null)));
            section.Children.Add(CreateRow(ShowDiagnosticsVersionInfoBelevingsModule, "Effect.IsExternalBelevingConnected", "Aan_uit_gloeibed",
                CreateRowLabel(Translations.ExperienceModule, true, null)));
            section.Children.Add(CreateRow(ShowDiagnosticsVersionInfoActiveFlue, "Fire.IsActiveFlueConnected.Value", "Fan",
                CreateRowLabel(Translations.ActiveFlue, true, null)));
            section.Children.Add(CreateRow(ShowDiagnosticsVersionInfoRoomSensor, "RoomSensor.IsConnected", "SquareRoundedOutline",
                CreateRowLabel(Translations.RoomSensor, false, "RoomSensor.IsAvailable")));
            section.Children.Add(CreateRow(ShowDiagnosticsVersionInfoDomotics, "FenveDex.IsDomoticsConnected", "SquareRoundedOutline",
                CreateRowLabel(Translations.Domotics, false, "FenveDex.IsDomoticsAvailable")));
            section.Children.Add(CreateRow(ShowDiagnosticsVersionInfoButtonPanel, "FenveDex.IsButtonPanelConnected", "SquareRoundedOutline",
                CreateRowLabel(Translations.WallPanelButton, true, "FenveDex.IsButtonPanelAvailable")));
            section.Children.Add(CreateRow(ShowDiagnosticsVersionInfoDisplayPanel, "FenveDex.IsDisplayPanelConnected", "SquareRoundedOutline",
                CreateRowLabel(Translations.WallPanelDisplay, true, "FenveDex.IsDisplayPanelAvailable")));

            var scrollView = new ScrollView { Content = section };

            var footer = new Label
            {
                StyleClass = new List<string> { "TextFooter" },
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = Translations.MenuDiagnostics },
                        new Span { Text = " > " },
                        new Span { Text = Translations.MenuVersionInfo }
                    }
                }
            };

            var layout = new RelativeLayout();
            layout.Children.Add(scrollView, (Constraint)null);
            layout.Children.Add(footer, (Constraint)null);

            Content = layout;
        }

        private static IValueConverter GetConverter(string key)
        {
            // Throws if the key is missing from application resources or the resource is not a
            // value converter.
            return (IValueConverter)Xamarin.Forms.Application.Current.Resources[key];
        }

        private StackLayout CreateRow(EventHandler tapped, string visiblePath, string iconName, Label label)
        {
            var row = new StackLayout { StyleClass = new List<string> { "LayoutPropertyRow" } };
            if (visiblePath != null)
            {
                // Row enablement follows the controller's connection activity, while visibility
                // follows the module-specific path; rows without a path, such as the controller
                // row, are always shown and enabled.
                row.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsConnectionActive", source: Controller));
                row.SetBinding(VisualElement.IsVisibleProperty, new Binding(visiblePath, source: Middleware.Interfaces));
            }

            // A new recognizer for each row makes the whole row tappable, not only its label.
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            row.GestureRecognizers.Add(tap);

            row.Children.Add(CreateConnectionImage("Icon", iconName));
            row.Children.Add(label);
            // The arrow uses the same IsConnected-bound converter as the module icon, so it
            // changes with the connection state too.
            row.Children.Add(CreateConnectionImage("IconSelect", "Selectiepijl"));
            return row;
        }

        private static Image CreateConnectionImage(string styleClass, string imageName)
        {
            var image = new Image { StyleClass = new List<string> { styleClass } };
            // The icon source depends on the controller's connection state, with the image name
            // passed to the converter as parameter.
            image.SetBinding(Image.SourceProperty, new Binding("IsConnected",
                converter: GetConverter(ImageConverterKey),
                converterParameter: imageName,
                source: Controller));
            return image;
        }

        /// <summary>
        /// Row order in InitializeComponent sets display order; this only styles and binds one
        /// label.
        /// </summary>
        private static Label CreateRowLabel(string text, bool enabledWhenConnected, string availablePath)
        {
            var label = new Label { StyleClass = new List<string> { "Text" } };
            // Labels without this flag start disabled and can only be enabled by the availability
            // trigger.
            if (enabledWhenConnected)
                label.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsConnected", source: Controller));
            else
                label.IsEnabled = false;

            // The text is bound to itself as source so the uppercase converter from application
            // resources runs on the translated string.
            label.SetBinding(Label.TextProperty, new Binding(".", converter: GetConverter(UppercaseConverterKey), source: text));

            if (availablePath != null)
            {
                // The label stays disabled unless both the controller reports connected and the
                // module's availability flag is true; the setter only applies while both
                // conditions hold, so a disabled base state is required.
                var trigger = new MultiTrigger(typeof(Label));
                trigger.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding("IsConnected", source: Controller),
                    Value = "True"
                });
                trigger.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding(availablePath, source: Middleware.Interfaces),
                    Value = "True"
                });
                trigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
                label.Triggers.Add(trigger);
            }

            return label;
        }
    }
}
