/*
 * Settings page code-behind whose two event handlers turn effect auto-start off or on through the
 * shared Application.Gfp.Effect.AutoStart value.
 */
using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
	public partial class SettingsToggleIntensity : ContentPage
	{
		public SettingsToggleIntensity()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The handler ignores its arguments and only sets the value, so repeated events change
		/// nothing.
		/// </summary>
		private void DisableEffectAutoStart(object sender, EventArgs e)
		{
			Application.Gfp.Effect.AutoStart.Value = false;
		}

		private void EnableEffectAutoStart(object sender, EventArgs e)
		{
			Application.Gfp.Effect.AutoStart.Value = true;
		}
	}
}
