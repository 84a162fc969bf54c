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

        /// <summary>
        /// Polls every 20 ms. The assert inside the loop fails with "timed out" once ms has passed,
        /// so a condition that never holds ends the test rather than hanging it.
        /// </summary>
        static void Until(Func<bool> done, int ms = 15000)
        {
            for (var watch = Stopwatch.StartNew(); !done(); Thread.Sleep(20))
                Assert.True(watch.ElapsedMilliseconds < ms, "timed out");
        }

        /// <summary>
        /// last picks the host 127.0.0.last. The receive time-out is a static set before
        /// Middleware.Start, and each call resets it, so the 300 ms one test uses does not carry
        /// into the next.
        /// </summary>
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
            // Connected waits until the state is Connected, a fire mode is known and a nonzero
            // software id has arrived, so tests can rely on the first status and identification
            // reads being done.
            Until(() => gfp.GfpState == GfpState.Connected && gfp.Fireplace.FireplaceMode.HasValue && gfp.FenveDex.SoftwareId.Value != 0);
            return gfp;
        }

        static uint Number(IOTCM_ITCCONFIGITEMID id) => Fp.Numbers.TryGetValue(id, out var value) ? value : 0;

        public void Dispose()
        {
            // Idle comes before CleanUp so the controller is not released under a request still in
            // flight.
            Host.Idle();
            Middleware.CleanUp();
            Fp.Stop();
            (Fp.DiscoveryAddress, Fp.ErrorFlags, Fp.WarningFlags, Fp.Mode) = (IPAddress.Loopback, 0, 0, FireMode.Off);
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
        public void MiddlewareFollowsTheFireplaceBothWays()
        {
            var gfp = Connected();
            // Keeps the StepValue object itself, so the test can check later that a reconnect
            // replaces it.
            var step = Middleware.Interfaces.Fire.StepValue;
            Fp.Mode = FireMode.Manual;
            step.Value = 1;
            Until(() => Fp.FlameWidth == 100);

            var changed = new System.Collections.Concurrent.ConcurrentQueue<string>();
            Middleware.Interfaces.Fire.PropertyChanged += (s, e) => changed.Enqueue(e.PropertyName);
            Fp.FlameWidth = 0;
            gfp.Fireplace.Refresh();
            Until(() => step.Value == 0 && changed.Contains(nameof(Middleware.Interfaces.Fire.StepValue)));

            Middleware.CleanUp();
            Assert.Null(Gfp.Instance);
            Connected();
            // After CleanUp and a new connection, the interface must hand out a new StepValue
            // object, not the one bound to the old controller.
            Assert.NotSame(step, Middleware.Interfaces.Fire.StepValue);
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
            // Logging in with the first super-user password raises the access level, so the
            // configuration writes below are not refused by the access check.
            GfpStorage.Settings.Code = "d";
            gfp.Fireplace.InteractionTimeout.Value = 4;
            gfp.Fireplace.FireplaceName.Value = "Den";
            gfp.Fireplace.NominalPower.Value = 8.5;
            gfp.Fireplace.Logburner.Value = true;
            gfp.Room.MaxRoomTemperature.Value = 35;
            gfp.FenveDex.MaxControllerTemperature.Value = 70;
            // A nominal power of 8.5 arrives as 85, so the value is sent in tenths. Logburner is
            // checked through the value of the controller-type item.
            Until(() => Fp.Name == "Den" && Fp.NominalPower == 85 && Number(ITCCFG_FPCNTTYPE) == 0x18 && Number(ITCCFG_AUTOSWOFF) == 4
                && Number(ITCCFG_MAXROOMTMP) == 35 && Number(ITCCFG_MAXCNTRTMP) == 70);
        }

        [Fact]
        public async System.Threading.Tasks.Task MaintenanceIsWrittenAndTheClockSynchronised()
        {
            var fire = Connected().Fireplace;
            // As on the maintenance page, set once the fireplace's schedule has been read (which sets Enabled too).
            Until(() => fire.MaintenanceRemainingBurningHours.HasValue);
            fire.MaintenanceDate.Enabled = fire.MaintenanceBurningHours.Enabled = true;
            fire.MaintenanceDate.Value = new DateTime(2031, 5, 6);
            fire.MaintenanceBurningHours.Value = 1500;
            Until(() => Fp.MaintenanceDate == new DateTime(2031, 5, 6) && Fp.MaintenanceHours == 1500 && fire.MaintenanceRemainingBurningHours.Value == 1500);
            // Set the stand-in's clock back to 2020, then let the app set it right.
            var skew = new NorvaTro.NetworkDrivers.WiFiIpAdapter.ITCMessage { CommandId = (uint)NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_COMMANDID.IOTCM_SETRTC, DataLength = 7, DataArray = new byte[] { 20, 1, 2, 0, 3, 4, 5 } };
            await Fp.Answer(skew);
            Assert.Equal(2020, Fp.Clock.Year);
            Gfp.Instance.FenveDex.SyncRealtimeClock();
            // Five seconds of slack covers the round trip and the polling interval.
            Until(() => Math.Abs((Fp.Clock - DateTime.Now).TotalSeconds) < 5);
        }

        [Fact]
        public void StatisticsOfTheWeekAreRead()
        {
            (Fp.FlameHeight, Fp.Mode) = (100, FireMode.Manual);
            Fp.Advance(TimeSpan.FromHours(5));
            Fp.Mode = FireMode.Off;
            Connected();
            var fenveDex = Middleware.Interfaces.FenveDex;
            fenveDex.RequestStatisticsData(NorvaTro.Gfp.Interfaces.StatisticsDetailLevel.Week, NorvaTro.Gfp.Interfaces.StatisticsDataElement.EnergyConsumption, DateTime.Today);
            // The test waits for loading to finish and for the first series to sum above zero.
            Until(() => fenveDex.StatisticsLoadingState == NorvaTro.Gfp.Interfaces.LoadingState.Loaded && fenveDex.StatisticsData[0].Sum(day => day.Usage) > 0);
        }

        [Fact]
        public void DealerEndUserAndCountersAreRead()
        {
            Fp.Texts[ITCCFG_DEALERNAME] = "Hearth & Co";
            Fp.Texts[ITCCFG_DEALERPHONE] = "0123";
            Fp.Texts[ITCCFG_USERGIVENNAME] = "Ada";
            (Fp.FlameHeight, Fp.Mode) = (100, FireMode.Manual);
            Fp.Advance(TimeSpan.FromHours(10));
            Fp.Mode = FireMode.Off;
            var gfp = Connected();
            Until(() => gfp.Dealer.Name.Value == "Hearth & Co" && gfp.Dealer.Phone.Value == "0123" && gfp.EndUser.FirstName.Value == "Ada");
            Until(() => gfp.Statistics.TotalBurningTime.Value >= 10 && gfp.Statistics.TotalPower.Value >= 60 && gfp.Statistics.TotalControllerOnTime.Value >= 10);
        }

        [Fact]
        public void ResetsReachTheFireplace()
        {
            var dex = Connected().FenveDex;
            dex.ResetData(ResetFlags.ExternalDevices);
            Until(() => Fp.RemoteSerial == 0);
            Fp.RemoteSerial = 4711;
            Fp.Mode = FireMode.Manual;
            dex.ResetGfp();
            // ResetGfp is expected to leave the fire off.
            Until(() => Fp.Mode == FireMode.Off);
        }

        [Fact]
        public void UnreachableFireplaceEndsDisconnected()
        {
            // A host that takes the HELLO and never answers.
            using var silent = new System.Net.Sockets.UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), NorvaTro.NetworkDrivers.WiFiIpAdapter.ITCConnection.PortNumber));
            // The 300 ms receive time-out makes the unanswered retries run out well inside the
            // three-second wait.
            var gfp = Connect(2, 300);
            var unreachable = false;
            // The |= keeps the flag set once UnreachableHost has been seen, even if other errors
            // follow.
            gfp.OnError += (_, e) => unreachable |= e.ErrorCode == NorvaTro.Gfp.Controllers.ErrorCode.UnreachableHost;
            Until(() => gfp.GfpState == GfpState.Disconnected && !gfp.IsConnected && unreachable, 3000);
        }

        [Fact]
        public void KnownFireplaceThatDoesNotAnnounceIsFoundAlive()
        {
            Fp.DiscoveryAddress = null;     // it answers but does not announce
            Thread.Sleep(100);
            FpScan.Instance.StoreFavorite(new StoredFp { FpType = FpType.WiFi, SerialNr = Fp.SerialNumber, FireplaceName = Fp.Name, IpAddress = new byte[] { 127, 0, 0, 3 } });
            FpScan.Instance.StopScan();
            FpScan.Instance.StartScan(1);
            Until(() => FpScan.Instance.KnownFireplaces.Any(f => f.SerialNr == Fp.SerialNumber && f.IsNearby && f.IsPairing), 5000);
        }

        [Fact]
        public void CalibrationRunsOnlyWithTheFireOff()
        {
            var fire = Connected().Fireplace;
            fire.CalibrateVolume();
            Until(() => fire.VolumeCalibrationResult.Value == CalibrationResult.SuccessWithTime && fire.VolumeCalibrationRunning.Value == false);
            // Run with the fire off, calibration must succeed with a measured time of 0.9 to 2.
            Assert.InRange(fire.VolumeCalibrationTime.Value.Value, 0.9, 2);
            Fp.Mode = FireMode.Manual;
            fire.CalibrateVolume();
            Until(() => fire.VolumeCalibrationResult.Value == CalibrationResult.ErrorFireplaceFlameActive && fire.VolumeCalibrationRunning.Value == false);
        }

        [Fact]
        public void DiagnosticsShowFlagsAndCounters()
        {
            (Fp.ErrorFlags, Fp.WarningFlags, Fp.DiagnosticCounters[4]) = (1 << 14, 1 << 13, 7);
            // The flags and counter are set before connecting, so the first diagnostics read
            // already carries them.
            var gfp = Connected();
            var dex = Middleware.Interfaces.FenveDex;
            // Both the error and the warning message must be active at their levels, and the
            // counter set to 7 must appear among the diagnostic counters.
            Until(() => gfp.Fireplace.Error.Value == true && gfp.Fireplace.Warning.Value == true
                && dex.ActiveMessages.ToArray().Count(m => m.ErrorCode == (GfpErrorCode)30 && m.ErrorLevel == ErrorLevelIndicator.Error || m.ErrorCode == (GfpErrorCode)13 && m.ErrorLevel == ErrorLevelIndicator.Warning) == 2
                && dex.DiagnosticCounters.ToArray().Any(c => c.ErrorCode == (GfpErrorCode)13 && c.Counts == 7));
        }
    }
}
