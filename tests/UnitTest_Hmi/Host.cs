using System;
using System.Collections.Generic;
using System.Linq;
using Xunit.Abstractions;
using System.IO;
using NorvaTro.Gfp.Services;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using NorvaTro.NetworkDrivers.BleAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using IAdapter = NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IAdapter;
using NorvaTro.Stubs;
using NorvaTro.Stubs.Forms;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("UnitTest_Hmi.AppTestsLast", "UnitTest_Hmi")]

namespace UnitTest_Hmi
{
    /// <summary>
    /// The example's host set-up (the platform stand-in, this machine's drivers), with a data
    /// folder of the tests' own.
    /// </summary>
    internal static class Host
    {
        static bool started;

        /// <summary>This machine's Bluetooth LE stack: the stand-in radio, with no fireplace in reach until a test puts one there.</summary>
        internal static BleRadio Radio => NorvaTro.Example.Host.Radio;

        internal static void Start()
        {
            if (started) return;
            started = true;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("gfp").FullName);
            NorvaTro.Example.Host.Start();
        }

        /// <summary>
        /// Waits (a few seconds at most) until the network scheduler runs no task, so that a test
        /// does not release the fireplace under a request still in flight.
        /// </summary>
        internal static void Idle()
        {
            const System.Reflection.BindingFlags Static = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            var current = typeof(NetworkScheduler).GetField("currentCallback", Static);
            var queue = (System.Collections.ICollection)typeof(NetworkScheduler).GetField("scheduler", Static).GetValue(null);
            for (var watch = System.Diagnostics.Stopwatch.StartNew(); (current.GetValue(null) != null || queue.Count > 0) && watch.ElapsedMilliseconds < 5000; )
                System.Threading.Thread.Sleep(20);
        }
    }

    /// <summary>
    /// The app's tests run after the controllers' own: once the app has started, it owns every
    /// fireplace controller that stops, as on a phone.
    /// </summary>
    public class AppTestsLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections) =>
            testCollections.OrderBy(collection => collection.DisplayName.Contains(nameof(AppTests)));
    }
}
