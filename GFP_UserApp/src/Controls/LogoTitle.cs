using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Title view of the pages: the logo, in the middle of the navigation bar.
    /// </summary>
    internal class LogoTitle : Image
    {
        internal LogoTitle()
        {
            HorizontalOptions = LayoutOptions.Center;
            Source = "Logo.png";
        }
    }
}
