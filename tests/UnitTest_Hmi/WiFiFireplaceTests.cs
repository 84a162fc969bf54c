using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Services;
using NorvaTro.Stubs;
using Xunit;
using static NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCCONFIGITEMID;
using IOTCM_ITCCONFIGITEMID = NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCCONFIGITEMID;
using Gfp = NorvaTro.Gfp.Controllers.Gfp;

namespace UnitTest_Hmi
{
    /// <summary>The project's WiFi controllers against the fireplace stand-in on loopback.</summary>
    public class WiFiFireplaceTests : IDisposable
    {
        static readonly WiFiFireplace Fp = Begin();

        static WiFiFireplace Begin()
        {
            Host.Start();
            GfpStorage.Init(null);
            FpScan.Instance.Init();
            FpScan.Instance.Start();
            return new WiFiFireplace { Name = "Lounge", SerialNumber = 4242, RoomTemperature = 18.5 };
        }

        // Discovery and the stand-in run only during this class's tests: the adapter tests use the same ports.
        public WiFiFireplaceTests()
        {
            Fp.Start(IPAddress.Parse("127.0.0.3"));
            FpScan.Instance.OnResume();
        }

        static void Until(Func<bool> done, int ms = 5000)
        {
            for (var watch = Stopwatch.StartNew(); !done(); Thread.Sleep(20))
                Assert.True(watch.ElapsedMilliseconds < ms, "timed out");
        }

        static Gfp Connect(byte last = 3, int timeOut = 2000)
        {
            Middleware.Init();
            Gfp.Produce(new StoredFp { FpType = FpType.WiFi, SerialNr = Fp.SerialNumber, FireplaceName = Fp.Name, IpAddress = new byte[] { 127, 0, 0, last } });
            NorvaTro.Gfp.Controllers.Gartavan.Gfp.ITCConnection.TimeOutReceive = timeOut;
            Middleware.Start();
            return Gfp.Instance;
        }

        static Gfp Connected()
        {
            var gfp = Connect();
            Until(() => gfp.GfpState == GfpState.Connected && gfp.Fireplace.FireplaceMode.HasValue && gfp.FenveDex.SoftwareId.Value != 0);
            return gfp;
        }

        static uint Number(IOTCM_ITCCONFIGITEMID id) => Fp.Numbers.TryGetValue(id, out var value) ? value : 0;

        public void Dispose()
        {
            Middleware.CleanUp();
            Fp.Stop();
            FpScan.Instance.OnSleep();
        }

        [Fact]
        public void ScanFindsTheAnnouncedFireplace()
        {
            FpScan.Instance.StartScan(5);
            IStoredFp found = null;
            Until(() => (found = FpScan.Instance.DiscoveredFireplaces.Concat(FpScan.Instance.KnownFireplaces).FirstOrDefault(f => f.SerialNr == Fp.SerialNumber && f.IsNearby)) != null, 3000);
            Assert.Equal((FpType.WiFi, Fp.Name, true), (found.FpType, found.FireplaceName, found.IsNearby));
            Assert.Equal(new byte[] { 127, 0, 0, 3 }, found.IpAddress);
        }

        [Fact]
        public void ConnectsValidatesAndReadsStatus()
        {
            var gfp = Connected();
            Until(() => gfp.Room.Temperature.Value == 18.5);
            Assert.Equal(FireplaceMode.Off, gfp.Fireplace.FireplaceMode.Value);
            Assert.Equal(1203u, gfp.FenveDex.SoftwareId.Value);
        }

        [Fact]
        public void UserRequestsSwitchTheFire()
        {
            var fire = Connected().Fireplace;
            fire.FireplaceMode.Value = FireplaceMode.Manual;
            Until(() => Fp.Mode == FireMode.Manual);
            fire.Volume.Value = 50;
            Until(() => Fp.FlameHeight == 50);
            fire.ThermostatSetpoint.Value = 22.5;
            Until(() => Fp.Mode == FireMode.Thermostat && Fp.Setpoint == 22.5);
            fire.PatternId.Value = 2;
            Until(() => Fp.Mode == FireMode.Eco);
            fire.FireplaceMode.Value = FireplaceMode.Off;
            Until(() => Fp.Mode == FireMode.Off);
        }

        [Fact]
        public void ConfigurationItemsReachTheFireplace()
        {
            var gfp = Connected();
            GfpStorage.Settings.SetSuperUserPasswords("d", "dp", "o");
            GfpStorage.Settings.Code = "d";
            gfp.Fireplace.InteractionTimeout.Value = 4;
            gfp.Fireplace.FireplaceName.Value = "Den";
            gfp.Fireplace.NominalPower.Value = 8.5;
            gfp.Fireplace.Logburner.Value = true;
            gfp.Room.MaxRoomTemperature.Value = 35;
            gfp.FenveDex.MaxControllerTemperature.Value = 70;
            Until(() => Fp.Name == "Den" && Fp.NominalPower == 85 && Number(ITCCFG_FPCNTTYPE) == 0x18 && Number(ITCCFG_AUTOSWOFF) == 4
                && Number(ITCCFG_MAXROOMTMP) == 35 && Number(ITCCFG_MAXCNTRTMP) == 70);
        }

        [Fact]
        public void UnreachableFireplaceEndsDisconnected()
        {
            var gfp = Connect(2, 300);
            Until(() => gfp.GfpState == GfpState.Disconnected && !gfp.IsConnected, 3000);
        }
    }
}
