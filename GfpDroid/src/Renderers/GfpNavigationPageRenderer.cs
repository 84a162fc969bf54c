/*
 * Replaces the renderer for every Xamarin.Forms NavigationPage in the app and turns off animation
 * for push, pop and pop-to-root, regardless of what the caller asks for.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using NorvaTro.Gfp.Droid.Renderers;
using System.Threading.Tasks;
using Android.Content;

[assembly: ExportRenderer(typeof(NavigationPage), typeof(GfpNavigationPageRenderer))]
namespace NorvaTro.Gfp.Droid.Renderers
{
    public class GfpNavigationPageRenderer : NavigationPageRenderer
    {
        public GfpNavigationPageRenderer(Context context)
            : base(context)
        {
        }

        protected override Task<bool> OnPopToRootAsync(Page page, bool animated)
        {
            // The animated argument is ignored in all three overrides; false is always passed to
            // the base renderer.
            return base.OnPopToRootAsync(page, false);
        }

        protected override Task<bool> OnPopViewAsync(Page page, bool animated)
        {
            return base.OnPopViewAsync(page, false);
        }

        protected override Task<bool> OnPushAsync(Page view, bool animated)
        {
            return base.OnPushAsync(view, false);
        }
    }
}
