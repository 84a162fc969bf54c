/*
 * Displays a page whose bindings read the given view model, and hands each OnButtonClicked event
 * to the action the creator supplied, so the caller decides what happens next.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Valbetra.Languages;
namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Warning : ContentPage
    {
        private readonly Action action;
        public Warning(ViewModels.Warning vm, Action action)
        {
            InitializeComponent();
            this.action = action;
            // The context is set after InitializeComponent, so the bindings built from the XAML
            // pick up this view model.
            BindingContext = vm;
        }

        void OnButtonClicked(object sender, EventArgs e)
        {
            action();
        }
    }
}
