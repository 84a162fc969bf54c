/*
 * Xamarin.Forms content page whose layout comes wholly from its XAML, compiled at build time.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Version : ContentPage
    {
        public Version()
        {
            // Builds the controls declared in the paired XAML before the page is shown.
            InitializeComponent();
        }
    }
}
