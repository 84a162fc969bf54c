/*
 * Settings page that binds its own commands as navigation actions: three commands always open a
 * fixed rotary view, while the two toggle commands read Middleware.Interfaces.Fire.StepType each
 * time they run and open the Toggle or Picker variant.
 */
using System;
using System.Windows.Input;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
	public partial class SettingsIgnition : ContentPage
	{
		/// <summary>
		/// Get-only and assigned once in the constructor, before BindingContext is set.
		/// </summary>
		public ICommand RotaryEndCommand { get; }
		public ICommand RotaryIgniteCommand { get; }
		public ICommand RotaryRunCommand { get; }
		public ICommand ToggleEndCommand { get; }
		public ICommand ToggleIgniteCommand { get; }

		public SettingsIgnition()
		{
			InitializeComponent();
			
			RotaryEndCommand = new Command(() =>
			{
					Application.ShowView<SettingsRotaryEnd>();
			});

			RotaryIgniteCommand = new Command(() =>
			{
					Application.ShowView<SettingsRotaryIgnite>();
			});

			RotaryRunCommand = new Command(() =>
			{
					Application.ShowView<SettingsRotaryRun>();
			});

			ToggleEndCommand = new Command(() =>
			{
				// Read on every execution, so a StepType change takes effect on the next tap.
				switch (Middleware.Interfaces.Fire.StepType)
				{
					case StepType.Toggle:
						Application.ShowView<SettingsToggleEnd>();
						break;
					case StepType.Picker:
						Application.ShowView<SettingsPickerEnd>();
						break;
					// For Rotary the command does nothing, with no view shown and nothing logged.
					case StepType.Rotary:
						break;
					default:
						// Any other StepType logs an error naming the value and leaves the current
						// view open.
						Logging.Log(string.Empty, 2, 0, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, $"{nameof(Middleware.Interfaces.Fire.StepType)} {Middleware.Interfaces.Fire.StepType} wordt niet ondersteund.");
						break;
				}
			});

			ToggleIgniteCommand = new Command(() =>
			{
				switch (Middleware.Interfaces.Fire.StepType)
				{
					case StepType.Toggle:
						Application.ShowView<SettingsToggleIgnite>();
						break;
					case StepType.Picker:
						Application.ShowView<SettingsPickerIgnite>();
						break;
					case StepType.Rotary:
						break;
					default:
						Logging.Log(string.Empty, 2, 0, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, $"{nameof(Middleware.Interfaces.Fire.StepType)} {Middleware.Interfaces.Fire.StepType} wordt niet ondersteund.");
						break;
				}
			});

			// Must follow the command assignments so bindings resolve to non-null commands.
			BindingContext = this;
		}

		void ShowSettingsRotaryFlush(object sender, EventArgs e)
		{
			Application.ShowView<SettingsRotaryFlush>();
		}
	}
}
