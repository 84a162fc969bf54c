/*
 * Flyout page whose menu can be closed from code: the flyout is hidden, then the given type goes
 * to Application.MenuClosed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Main : FlyoutPage
    {
        public Main()
        {
            InitializeComponent();
        }

        internal void CloseMenu(Type type)
        {
            IsPresented = false;
            // Runs only after the flyout is hidden.
            Application.MenuClosed(type);
        }
    }
}
