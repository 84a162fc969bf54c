/*
 * Exercises the Bluetooth controllers against one simulated fireplace, Fp, on the host's radio. Fp
 * is a static shared by every test, so values a test writes carry over, and some tests clear them
 * or wait with lower bounds. Each test puts Fp in reach in the constructor and closes the
 * controller and takes Fp away in Dispose. Connected reuses a stored paired fireplace or scans for
 * it, then Connect runs Middleware.Init, Gfp.Produce and Middleware.Start. Tests set controller
 * properties and poll Fp's characteristic bytes through V, then call Reconnected to check the
 * values are read back.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Services;
using NorvaTro.Stubs;
using NorvaTro.Valbetra.Controllers.Honeywell;
using Xunit;
using G = NorvaTro.Gfp.Controllers.Honeywell.GattTable;
using Gfp = NorvaTro.Gfp.Controllers.Gfp;

namespace UnitTest_Hmi
{
    /// <summary>The project's Bluetooth controllers against the simulated fireplace on the stand-in radio.</summary>
    public class BleFireplaceTests : IDisposable
    {
        /// <summary>
        /// Begin runs once, when the static field is first initialised, so the host, storage and
        /// scan are started before the first test builds its fireplace.
        /// </summary>
        static readonly BleFireplace Fp = Begin();

        static BleFireplace Begin()
        {
            Host.Start();
            GfpStorage.Init(null);
            FpScan.Instance.Init();
            return new BleFireplace("Hearth");
        }

        // The fireplace is in reach only during this class's tests, which start with no scan running.
        public BleFireplaceTests()
        {
            lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Add(Fp);
            // No scan is left running from an earlier test; Scan starts its own.
            FpScan.Instance.StopScan(false);
        }

        public void Dispose()
        {
            // The controller is closed before Fp leaves the radio's list.
            Close();
            lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(Fp);
        }

        /// <summary>
        /// The condition is checked before the timeout, so one already true returns at once;
        /// otherwise it is polled every 20 ms until ms elapse and the assertion fails.
        /// </summary>
        static void Until(Func<bool> done, int ms = 15000)
        {
            for (var watch = Stopwatch.StartNew(); !done(); Thread.Sleep(20))
                Assert.True(watch.ElapsedMilliseconds < ms, "timed out");
        }

        /// <summary>
        /// Both lists are searched, matching Fp's Id and IsNearby, so a fireplace already known is
        /// found as well as a newly discovered one.
        /// </summary>
        static IStoredFp Nearby() => FpScan.Instance.DiscoveredFireplaces.Concat(FpScan.Instance.KnownFireplaces).FirstOrDefault(f => f.Uuid == Fp.Id && f.IsNearby);

        /// <summary>A fresh scan, up to the first advertisement of the fireplace.</summary>
        static IStoredFp Scan()
        {
            FpScan.Instance.StopScan();
            // Waiting for Nearby to turn null keeps a result of the stopped scan from being taken
            // as this scan's find.
            Until(() => Nearby() == null, 5000);
            FpScan.Instance.StartScan(5);
            IStoredFp found = null;
            // The lambda assigns found, so the value that ended the wait is the one returned.
            Until(() => (found = Nearby()) != null, 5000);
            FpScan.Instance.StopScan(false);
            return found;
        }

        static Gfp Connect(IStoredFp fp)
        {
            Middleware.Init();
            Gfp.Produce(fp);
            // Init, Produce and Start run in this order; Gfp.Instance then holds the produced
            // controller.
            Middleware.Start();
            return Gfp.Instance;
        }

        /// <summary>Connected to the fireplace, paired before, and its settings read (a setting is written only once read).</summary>
        static Gfp Connected()
        {
            // A stored entry needs a control secret of at least one byte: a null secret makes the
            // comparison false, and then a fresh scan supplies the fireplace.
            var gfp = Connect(FpScan.Instance.KnownFireplaces.FirstOrDefault(f => f.Uuid == Fp.Id && f.ControlSecret?.Length > 0) ?? Scan());
            var fire = gfp.Fireplace;
            // These are the values the tests below read or write, so each must have arrived before
            // a test uses it.
            Until(() => gfp.GfpState == GfpState.Connected && gfp.FenveDex.SoftwareId.Value != 0 && fire.FireplaceMode.HasValue && fire.NominalPower.HasValue && fire.IgniteVolume.HasValue
                && fire.PresenceTimeout.HasValue && fire.MaintenanceDate.HasValue && gfp.Effect.MoodIntensity.HasValue);
            return gfp;
        }

        /// <summary>Stops the connection as the app does, then lets the controller go.</summary>
        static void Close()
        {
            Host.Idle();
            var gfp = Gfp.Instance;
            // Only a running controller is stopped and waited for; Middleware.CleanUp runs in
            // either case.
            if (gfp?.State == NorvaTro.Gfp.Controllers.State.Running)
            {
                gfp.Stop();
                Until(() => gfp.State == NorvaTro.Gfp.Controllers.State.Stopped);
            }
            Middleware.CleanUp();
        }

        static Gfp Reconnected()
        {
            Close();
            return Connected();
        }

        /// <summary>
        /// Returns Fp's own byte array for the characteristic, so reads see the fireplace's current
        /// bytes and writes change what it reports.
        /// </summary>
        static byte[] V(Guid characteristic) => Fp.Values[characteristic];

        static void AsDealer()
        {
            // The code is set to the first of the three passwords.
            GfpStorage.Settings.SetSuperUserPasswords("d", "dp", "o");
            GfpStorage.Settings.Code = "d";
        }

        [Fact]
        public void ScanListsTheFireplaceAndTheFirstConnectionPairs()
        {
            Fp.Paired.Clear();
            // With Fp's pairings cleared, pairing mode on and the found entry's secret removed,
            // the first connection can only succeed by pairing.
            Fp.Pairing = true;
            var found = Scan();
            Until(() => (found.FpType, found.FireplaceName, found.IsPairing, found.InterfaceId, found.FireplaceType) == (FpType.Bluetooth, Fp.Name, true, 1u, NorvaTro.Gfp.Services.FireplaceType.Gas));
            found.ControlSecret = null;

            var gfp = Connect(found);
            Until(() => gfp.GfpState == GfpState.Connected && gfp.FenveDex.SoftwareId.Value == 0x27);
            // The secret stored by the controller must be the one Fp recorded for this device's
            // name.
            Assert.Equal(Fp.Paired[Host.Radio.DeviceName], gfp.StoredFp.ControlSecret);

            // Once paired, the stored secret opens the session without pairing mode.
            Close();
            Fp.Pairing = false;
            gfp = Connect(found);
            Until(() => gfp.GfpState == GfpState.Connected && gfp.Fireplace.FireplaceName.Value == Fp.Name);
            // A single pairing entry shows the second connection reused the stored secret.
            Assert.Single(Fp.Paired);
        }

        [Fact]
        public void FireControlsReachTheFireplace()
        {
            var fire = Connected().Fireplace;
            fire.FireplaceMode.Value = FireplaceMode.Manual;
            fire.Volume.Value = 60;
            Middleware.Interfaces.Fire.StepValue.Value = 2;
            // Byte 0 carries the mode, byte 4 the step (2) and byte 5 the volume (60).
            Until(() => V(G.FireplaceControl)[0] == (byte)FireplaceMode.Manual && V(G.FireplaceControl)[4] == 2 && V(G.FireplaceControl)[5] == 60 && fire.FlameState.Value == FlameState.On && fire.Flame.Value == true);
            fire.FireplaceMode.Value = FireplaceMode.Thermostat;
            Until(() => V(G.FireplaceControl)[0] == (byte)FireplaceMode.Thermostat);
            fire.ThermostatSetpoint.Value = 21.5;
            // The setpoint 21.5 is written as 2150 at offset 2.
            Until(() => V(G.FireplaceControl).GetUint32(2) == 2150);
            fire.FireplaceMode.Value = FireplaceMode.Off;
            Until(() => fire.FlameState.Value == FlameState.Off);

            // Each mode kept its own values.
            fire = Reconnected().Fireplace;
            // After reconnecting, returning to Manual brings back volume 60 and step 2 without
            // their being written again, and Thermostat brings back 21.5.
            fire.FireplaceMode.Value = FireplaceMode.Manual;
            Until(() => fire.Volume.Value == 60 && Middleware.Interfaces.Fire.StepValue.Value == 2 && fire.FlameState.Value == FlameState.On);
            fire.FireplaceMode.Value = FireplaceMode.Thermostat;
            Until(() => fire.ThermostatSetpoint.Value == 21.5);
            fire.FireplaceMode.Value = FireplaceMode.Off;
        }

        [Fact]
        public void MoodsAndLightingReachTheFireplace()
        {
            var effect = Connected().Effect;
            effect.MoodIntensity.Value = 70;
            effect.Enable.Value = true;
            effect.AutoStart.Value = true;
            // Byte 9 carries the mood intensity, byte 8 the enable flag and byte 11 the auto-start
            // flag.
            Until(() => V(G.EffectControl)[9] == 70 && V(G.EffectControl)[8] == 1 && V(G.EffectControl)[11] == 1);
            effect = Reconnected().Effect;
            Until(() => effect.MoodIntensity.Value == 70 && effect.Enable.Value == true && effect.AutoStart.Value == true);
            effect.Enable.Value = false;
            Until(() => V(G.EffectControl)[8] == 0);
        }

        [Fact]
        public void NameConfigurationAndMaintenanceAreKept()
        {
            AsDealer();
            var fire = Connected().Fireplace;
            fire.FireplaceName.Value = "Den";
            fire.NominalPower.Value = 9.5;
            fire.IgniteVolume.Value = 40;
            fire.OpenWindowTriggerDropTime.Value = 15;
            fire.MaintenanceBurningHours.Value = 1500;
            fire.MaintenanceDate.Value = new DateTime(2031, 5, 6);
            // 9.5 is stored as 95 in byte 3. In the maintenance bytes the year is an Int16 at
            // offset 0, the day is byte 3 and the hours a UInt16 at offset 4.
            Until(() => Fp.Name == "Den" && V(G.FirePlaceConfig)[3] == 95 && V(G.StartFlushConfig)[0] == 40 && V(G.EnergySavingSettings)[5] == 15
                && V(G.MaintenanceDateRunninghours).GetUint16(4) == 1500 && V(G.MaintenanceDateRunninghours).GetInt16(0) == 2031 && V(G.MaintenanceDateRunninghours)[3] == 6);
            fire = Reconnected().Fireplace;
            Until(() => fire.FireplaceName.Value == "Den" && fire.NominalPower.Value == 9.5 && fire.IgniteVolume.Value == 40 && fire.OpenWindowTriggerDropTime.Value == 15
                && fire.MaintenanceDate.Value == new DateTime(2031, 5, 6) && fire.MaintenanceBurningHours.Value == 1500);
        }

        [Fact]
        public void RoomClimateFollowsItsCalibration()
        {
            var room = Connected().Room;
            Until(() => room.Humidity.Value == 45 && room.Temperature.Value.HasValue && room.TemperatureOffset.Value.HasValue);
            // The offset is subtracted first, so the later checks compare against the reading
            // without any calibration.
            double before = room.Temperature.Value.Value - room.TemperatureOffset.Value.Value;
            room.TemperatureOffset.Value = 1.5;
            // An offset of 1.5 raises the reading by 1.5 and is written as 150; the 0.001 margin
            // allows for floating-point rounding.
            Until(() => Math.Abs(room.Temperature.Value.Value - before - 1.5) < 0.001 && V(G.ClimateCalibration).GetInt16(0) == 150);
            room.TemperatureOffset.Value = 0;
            Until(() => Math.Abs(room.Temperature.Value.Value - before) < 0.001);
        }

        [Fact]
        public void DealerAndUserContactsAreKept()
        {
            AsDealer();
            var gfp = Connected();
            // Contacts are written only once read; the dealer's is read on a configuration request.
            gfp.FenveDex.UpdateConfigurationRequest(true);
            // Both contacts are read before any is written.
            Until(() => gfp.Dealer.Name.Value != null && gfp.EndUser.FirstName.Value != null);
            gfp.Dealer.Name.Value = "Hearth & Co";
            gfp.Dealer.Phone.Value = "0123";
            gfp.EndUser.FirstName.Value = "Ada";
            // Each contact field is 32 bytes: the dealer's name starts at 0 and the phone at 32.
            Until(() => V(G.DealerContact).BytesSplitToString(0, 32) == "Hearth & Co" && V(G.DealerContact).BytesSplitToString(32, 32) == "0123" && V(G.UserContact).BytesSplitToString(0, 32) == "Ada");
            gfp = Reconnected();
            gfp.FenveDex.UpdateConfigurationRequest(true);
            Until(() => gfp.Dealer.Name.Value == "Hearth & Co" && gfp.Dealer.Phone.Value == "0123" && gfp.EndUser.FirstName.Value == "Ada");
        }

        [Fact]
        public void DeviceInfoErrorsDiagnosticsAndClockAreRead()
        {
            // The clock is set 400 days off so the sync below has something to correct; afterwards
            // it must be within 5 seconds of now.
            Fp.ClockOffset = TimeSpan.FromDays(-400);
            V(G.ActiveAndHistoryErrors)[122] = 0xC0;
            V(G.ActiveAndHistoryErrors)[123] = 0x05;
            var dex = Connected().FenveDex;
            dex.DiagnosticAutoUpdate = true;
            // The error written into bytes 122 and 123 must show as an active message with code 5
            // at Error level.
            Until(() => dex.SerialNr.Value == "31415" && dex.Manufacturer.Value == "Stand-in Fireplaces" && dex.OemModel.Value == "BLE-1" && dex.InstallationDate.Value == new DateTime(2023, 9, 1)
                && dex.ControllerTemperature.Value == 25 && Middleware.Interfaces.FenveDex.ActiveMessages.Any(m => (int)m.ErrorCode == 5 && m.ErrorLevel == ErrorLevelIndicator.Error));
            dex.SyncRealtimeClock();
            Until(() => Math.Abs((Fp.Clock - DateTime.Now).TotalSeconds) < 5);
            // The bytes are cleared because Fp is shared and later tests would otherwise see the
            // error.
            V(G.ActiveAndHistoryErrors)[122] = V(G.ActiveAndHistoryErrors)[123] = 0;
        }

        [Fact]
        public void StatisticsCountTheBurningHours()
        {
            // The hours are counted while Fp is in Manual mode, before any connection. The checks
            // use at-least bounds because the shared Fp keeps counts from earlier tests.
            V(G.FireplaceControl)[0] = (byte)FireplaceMode.Manual;
            Fp.Advance(TimeSpan.FromHours(10));
            V(G.FireplaceControl)[0] = (byte)FireplaceMode.Off;
            var stats = Connected().Statistics;
            Until(() => stats.TotalBurningTime.Value >= 10 && stats.TotalPower.Value >= 80 && stats.TotalControllerOnTime.Value >= 10);
            Middleware.Interfaces.FenveDex.RequestStatisticsData(StatisticsDetailLevel.Month, StatisticsDataElement.EnergyConsumption, DateTime.Today);
            // At month detail the data holds one entry per day, so today is at index Day - 1.
            Until(() => Middleware.Interfaces.FenveDex.StatisticsLoadingState == LoadingState.Loaded && Middleware.Interfaces.FenveDex.StatisticsData[0][DateTime.Today.Day - 1].Usage >= 80);
        }

        [Fact]
        public void ResetsReachTheFireplace()
        {
            // An hour of burning gives Fp statistics records for the reset to remove.
            Fp.Advance(TimeSpan.FromHours(1));
            V(G.ActiveAndHistoryErrors)[3] = 0x05;
            var gfp = Connected();
            gfp.FenveDex.ResetData(ResetFlags.Statistics);
            Until(() => !Fp.Records.Keys.Any(k => k.Item1 == CommandId.CMD_CTRL_STATISTICS_SUMMARY));
            gfp.FenveDex.ClearDiagnosticData(SysDiagnoseProductId.GlowLed, SysDiagnoseSubId.Master);
            Until(() => V(G.ActiveAndHistoryErrors)[3] == 0);
            gfp.Fireplace.FireplaceMode.Value = FireplaceMode.Manual;
            Until(() => V(G.FireplaceControl)[0] == (byte)FireplaceMode.Manual);
            gfp.FenveDex.ResetGfp();
            // The reset must bring the mode back to Off both in Fp's bytes and in the controller's
            // value.
            Until(() => V(G.FireplaceControl)[0] == (byte)FireplaceMode.Off && gfp.Fireplace.FireplaceMode.Value == FireplaceMode.Off);
        }

        [Fact]
        public void WrongInterfaceIdAndBadChecksumEndInTheirErrors()
        {
            var stored = Connected().StoredFp;
            Close();
            // The wait that follows needs Fp.Garble back to null and the controller disconnected.
            Fp.Garble = G.Encryption;
            var gfp = Connect(stored);
            Until(() => Fp.Garble == null && gfp.GfpState == GfpState.Disconnected && !gfp.IsConnected);
            Close();

            // A changed Id byte must end in InterfaceIdMissmatch, and the stored entry's
            // InterfaceId must then read 2.
            V(G.Id)[0] = 0x12;
            try
            {
                gfp = Connect(stored);
                var error = new TaskCompletionSource<NorvaTro.Gfp.Controllers.ErrorCode>();
                // TrySetResult keeps only the first error raised.
                gfp.OnError += (s, e) => error.TrySetResult(e.ErrorCode);
                Assert.True(error.Task.Wait(5000));
                Assert.Equal((NorvaTro.Gfp.Controllers.ErrorCode.InterfaceIdMissmatch, 2u), (error.Task.Result, stored.InterfaceId));
            }
            finally
            {
                // The byte and the stored InterfaceId are restored because the scan test expects
                // interface 1.
                V(G.Id)[0] = 0x11;
                stored.InterfaceId = 1;
            }
        }
    }
}
