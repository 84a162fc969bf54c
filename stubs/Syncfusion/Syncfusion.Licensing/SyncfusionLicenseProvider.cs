// Stand-in for Syncfusion.Licensing (not served; licence-bound): the licence registration the app
// calls at start. It only keeps the key: it grants nothing and checks nothing.
namespace Syncfusion.Licensing
{
	/// <summary>Keeps the licence key the app registers.</summary>
	public static class SyncfusionLicenseProvider
	{
		static string licenseKey;

		public static void RegisterLicense(string licenseKey) => SyncfusionLicenseProvider.licenseKey = licenseKey;
	}
}
