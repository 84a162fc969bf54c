/*
 * Closes the app for the shared code by finishing the current activity together with the
 * activities below it that share its affinity.
 */
using NorvaTro.Gfp.Services;
using Android.Runtime;
using Plugin.CurrentActivity;
using Xamarin.Forms;

[assembly: Dependency(typeof(NorvaTro.Gfp.Droid.DependencyServices.Stop))]
namespace NorvaTro.Gfp.Droid.DependencyServices
{
    internal class Stop : IStop
    {
        #region IStop Members

        public void CloseApplication()
        {
            CrossCurrentActivity.Current.Activity.FinishAffinity();
        }

        #endregion IStop Members
    }
}
