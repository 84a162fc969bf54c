using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using Xamarin.Forms;

using SKCanvasView = SkiaSharp.Views.Forms.SKCanvasView;
using SKPaintSurfaceEventArgs = SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs;
using SKTouchEventArgs = SkiaSharp.Views.Forms.SKTouchEventArgs;
using SkiaSharp;

using Translations = NorvaTro.Gfp.Languages.Translations;

namespace NorvaTro.Gfp.Hmi.Views
{
	/// <summary>Page to set the Controller maximum Temperature.</summary>
	public partial class SettingsRotaryControllerTemperature : ContentPage
	{
		/// <summary>Initializes the controller temperature image.</summary>
		private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Thermometer.svg", 0, false) { State = ControlState.Disabled };

		/// <summary>Initializes the controller temperature rotary.</summary>
		private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false) { HasGap = true, State = ControlState.Normal };

		/// <summary>Initializes the text field for the controller temperature.</summary>
		private readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };

		/// <summary>Initializes the controller temperature rotary controller page.</summary>
		public SettingsRotaryControllerTemperature()
		{
			InitializeComponent();
		}

		/// <summary>Runs when the canvas is launched and before a paint event.  Prepares the canvas.</summary>
		/// <param name="sender">The sender object that triggered this method.</param>
		/// <param name="e">The event arguments.</param>
		private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
		{
			SKCanvas canvas = e.Surface.Canvas;
			new SKBackground().Paint(canvas);

			// The stored limits and value are Celsius and are converted to the display unit here,
			// so the dial and the label work in the unit the operator sees.
			double? min = Shared.ToFahrenheit(Application.Gfp.FenveDex.MaxControllerTemperature.Min, false);
			double? max = Shared.ToFahrenheit(Application.Gfp.FenveDex.MaxControllerTemperature.Max, false);
			double? value = Shared.ToFahrenheit(Application.Gfp.FenveDex.MaxControllerTemperature.Value, false);

			// A missing min, max or value falls back to 0 instead of stopping the paint.
			rotary.CalculateAngle(min.GetValueOrDefault(), max.GetValueOrDefault(), value.GetValueOrDefault());
			rotary.Paint(canvas);
			image.Paint(canvas);

			int digits = Application.Gfp.FenveDex.MaxControllerTemperature.Presizion;
			text.Text = Shared.ParseString(value.GetValueOrDefault(), digits);
			text.Paint(canvas);
		}

		/// <summary>For the rotary button control of the controller temperature.</summary>
		/// <param name="sender">The object sending this method.</param>
		/// <param name="e">The event arguments.</param>
		private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
		{
			// Touches outside the dial are ignored, but for the end of a touch.
			if (rotary.Click(e.Location) || e.ActionType == SkiaSharp.Views.Forms.SKTouchAction.Released || e.ActionType == SkiaSharp.Views.Forms.SKTouchAction.Cancelled)
			{
				var s = (SKCanvasView)sender;

				switch (e.ActionType)
				{
					case SkiaSharp.Views.Forms.SKTouchAction.Pressed:
					case SkiaSharp.Views.Forms.SKTouchAction.Entered:
						{
							// Only a dial in Normal state takes focus, so a disabled dial never
							// reacts to a drag.
							if (rotary.State == ControlState.Normal)
							{
								rotary.UpdateColors(false, ControlState.Focused);
								s.InvalidateSurface();
							}
							break;
						}
					case SkiaSharp.Views.Forms.SKTouchAction.Moved:
						{
							if (rotary.State == ControlState.Focused)
							{
								// The dial value is in the display unit used by CalculateAngle, so
								// it must be converted back before storing.
								object currentValue = rotary.BindingContext;
								if (currentValue is double)
								{
									double value = (double)currentValue;
									value = Shared.ToCelsius(value, false).GetValueOrDefault();
									// Rounding after conversion keeps Presizion digits in Celsius,
									// e.g. 150 °F gives 65.56 °C, stored as 65.6 with one digit.
									value = Math.Round(value, Application.Gfp.FenveDex.MaxControllerTemperature.Presizion);
									Application.Gfp.FenveDex.MaxControllerTemperature.Value = value;
									s.InvalidateSurface();
								}
							}
							break;
						}
					case SkiaSharp.Views.Forms.SKTouchAction.Exited:
					case SkiaSharp.Views.Forms.SKTouchAction.Released:
					case SkiaSharp.Views.Forms.SKTouchAction.Cancelled:
						{
							if (rotary.State == ControlState.Focused)
							{
								// Returns the dial to the state it had before focus.
								rotary.UpdateColors(false, rotary.PreviousState);
								s.InvalidateSurface();
							}
							break;
						}
				}
			}
			// Marking every touch handled keeps the canvas receiving the Moved and Released events
			// of the gesture.
			e.Handled = true;
		}
	}
}
