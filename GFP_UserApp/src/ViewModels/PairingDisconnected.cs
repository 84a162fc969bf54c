/*
 * Shows a disconnected-pairing screen made of a status rotary and an image button, with a footer
 * text. Releasing a touch on the image button leaves this screen and opens the Pairing view on top
 * of the Fireplaces view.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Hmi.Views;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    internal class PairingDisconnected : SKModel
    {
        public string Footer { get; private set; }

        private readonly SKImageButton image = new SKImageButton(Alignment.BigButton, "Connectie_verbroken_zonder_vuur.svg", imageAlpha: 0);
        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big);

        internal PairingDisconnected()
        {
            // The fireplace name is read only here, at construction, so the footer keeps that name
            // even if it later changes; Application.Gfp must already be set.
            Footer = string.Format(Translations.PairingDisconnectedFooter, Application.Gfp.Fireplace.FireplaceName.Value);
            AddControls(rotary, image);
        }

        public override void Start()
        {
        }

        public override void Stop()
        {
        }

        protected override bool Click(SKControl control, SKPoint location, SKTouchAction action)
        {
            // Press and move events, and any touch the base class rejects, return false and never
            // navigate.
            if (!base.Click(control, location, action) || action != SKTouchAction.Released)
            {
                return false;
            }

            if (control == image)
            {
                // The current view is replaced by Fireplaces first, so Pairing is shown above it.
                Application.ReplaceView<Views.Fireplaces>();
                Application.ShowView<Pairing>();
            }

            return true;
        }
    }
}
