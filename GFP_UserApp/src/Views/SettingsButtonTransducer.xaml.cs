/*
 * Swaps the active transducer when the page's handler runs, flipping the master and slave
 * selections in the shared Middleware state between Transducer1 and Transducer2. Any other value
 * is logged as an error and left unchanged.
 */
using System;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsButtonTransducer : ContentPage
	{
		public SettingsButtonTransducer()
		{
			// Builds the controls declared in the page's XAML. This must run before anything on
			// the page is used.
			InitializeComponent();
		}

        void SwitchTransducerUsed(object sender, EventArgs e)
        {
            // Each press flips the master selection: Transducer1 becomes Transducer2 and back
            // again.
            switch (Middleware.Interfaces.Fire.TransducerUsedMaster.Value)
            {
                case NorvaTro.Gfp.Interfaces.ActiveTransducer.Transducer1:
                    Middleware.Interfaces.Fire.TransducerUsedMaster.Value = NorvaTro.Gfp.Interfaces.ActiveTransducer.Transducer2;
                    break;
                case NorvaTro.Gfp.Interfaces.ActiveTransducer.Transducer2:
                    Middleware.Interfaces.Fire.TransducerUsedMaster.Value = NorvaTro.Gfp.Interfaces.ActiveTransducer.Transducer1;
                    break;
                // Any value other than the two transducers is left as it is, and the property name
                // and value are logged.
                default:
                    Logging.Log(this, 2, 0, $"{ NorvaTro.Gfp.Design.Component.Onbekend }", LogLevel.Error, $"{ nameof(Middleware.Interfaces.Fire.TransducerUsedMaster) } '{ Middleware.Interfaces.Fire.TransducerUsedMaster.Value }' wordt niet ondersteund.");
                    break;
            }
            // The slave is flipped on its own, whatever happened to the master, so a mismatch
            // stays a mismatch. For example, master Transducer1 with slave Transducer2 becomes
            // master Transducer2 with slave Transducer1.
            switch (Middleware.Interfaces.Fire.TransducerUsedSlave.Value)
            {
                case NorvaTro.Gfp.Interfaces.ActiveTransducer.Transducer1:
                    Middleware.Interfaces.Fire.TransducerUsedSlave.Value = NorvaTro.Gfp.Interfaces.ActiveTransducer.Transducer2;
                    break;
                case NorvaTro.Gfp.Interfaces.ActiveTransducer.Transducer2:
                    Middleware.Interfaces.Fire.TransducerUsedSlave.Value = NorvaTro.Gfp.Interfaces.ActiveTransducer.Transducer1;
                    break;
                default:
                    Logging.Log(this, 2, 0, $"{ NorvaTro.Gfp.Design.Component.Onbekend }", LogLevel.Error, $"{ nameof(Middleware.Interfaces.Fire.TransducerUsedSlave) } '{ Middleware.Interfaces.Fire.TransducerUsedSlave.Value }' wordt niet ondersteund.");
                    break;
            }
        }
	}
}
