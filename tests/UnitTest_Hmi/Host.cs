using System;
using System.IO;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using NorvaTro.Stubs.Forms;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnitTest_Hmi
{
    /// <summary>
    /// The host's part for the tests: the platform stand-in, this machine's drivers, and a data
    /// folder of the tests' own.
    /// </summary>
    internal static class Host
    {
        static bool started;

        internal static void Start()
        {
            if (started) return;
            started = true;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("gfp").FullName);
            ConsolePlatform.Init();
            DependencyService.RegisterSingleton<IWiFiDriver>(new LocalWiFiDriver());
        }

        class LocalAdapter : AdapterBase
        {
            public override void OpenSettings() { }
        }

        class LocalWiFiDriver : IWiFiDriver
        {
            public IAdapter Adapter { get; } = new LocalAdapter();

            public bool RequestEnableAdapter() => Adapter.Start() == 0;
        }
    }
}
