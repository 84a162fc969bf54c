using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class Maintenance : ContentPage
    {
    }
}
