/*
 * Tests the GFP core without any fireplace on the network. They cover the network scheduler's
 * priority queue and time-out, settings and fireplaces surviving a fresh GfpStorage.Init,
 * Gfp.Produce choosing a controller class from a StoredFp, and the write-access check. Every test
 * shares the same static scheduler, storage and controller singleton, because the constructor
 * starts the one process-wide host. Tests that produce a controller end with Middleware.CleanUp,
 * which clears Gfp.Instance for the next test.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;
using Xunit;
using Gfp = NorvaTro.Gfp.Controllers.Gfp;

namespace UnitTest_Hmi
{
    public class FenveDexTests
    {
        /// <summary>
        /// Host.Start returns at once after its first call, so every test class can call it from
        /// its constructor without starting the host twice.
        /// </summary>
        public FenveDexTests() => Host.Start();

        /// <summary>
        /// Waits up to three seconds for the next name a callback added. On time-out it returns
        /// null, so Assert.Equal reports a mismatch instead of the test hanging.
        /// </summary>
        static string Next(BlockingCollection<string> ran) => ran.TryTake(out var item, 3000) ? item : null;

        [Fact]
        public void SchedulerRunsByPriorityOneAtATimeAndTimesOutAStuckTask()
        {
            var ran = new BlockingCollection<string>();
            // The blocker never calls Complete, so it keeps the scheduler busy and the callbacks
            // queued after it must wait. Its id is captured so the test can release it later.
            long blocker = -1;
            NetworkScheduler.RequestCallback((s, id) => { blocker = id; ran.Add("blocker"); }, SchedulerPriority.Prio_50);
            Assert.Equal("blocker", Next(ran));

            NetworkScheduler.RequestCallback((s, id) => { ran.Add("low"); NetworkScheduler.Complete(id); }, SchedulerPriority.Prio_40);
            NetworkScheduler.RequestCallback((s, id) => { ran.Add("high"); NetworkScheduler.Complete(id); }, SchedulerPriority.Prio_10);
            // While the blocker holds the scheduler, neither queued callback may run within 300
            // ms: the scheduler runs one task at a time.
            Assert.False(ran.TryTake(out _, 300));
            // Releasing the blocker lets the queue run. Prio_10 runs before Prio_40 although it
            // was queued later, so a lower number is served first.
            NetworkScheduler.Complete(blocker);
            Assert.Equal("high", Next(ran));
            Assert.Equal("low", Next(ran));

            var timedOut = new TaskCompletionSource<NorvaTro.Gfp.Services.ErrorCode>();
            NetworkScheduler.OnError += (s, e) => timedOut.TrySetResult(e.ErrorCode);
            // The third argument gives this task 200 ms. It never calls Complete, so the scheduler
            // must give up on it, raise OnError, and go on to the Prio_20 task.
            NetworkScheduler.RequestCallback((s, id) => ran.Add("stuck"), SchedulerPriority.Prio_10, 200);
            NetworkScheduler.RequestCallback((s, id) => { ran.Add("next"); NetworkScheduler.Complete(id); }, SchedulerPriority.Prio_20);
            Assert.Equal("stuck", Next(ran));
            Assert.Equal("next", Next(ran));
            Assert.Equal(NorvaTro.Gfp.Services.ErrorCode.N1, timedOut.Task.Result);
        }

        [Fact]
        public void StorageKeepsSettingsAndFireplacesOverANewInit()
        {
            // Writes a language and one fireplace, then calls Init a second time; both must be
            // read back after the second Init.
            GfpStorage.Init(null);
            GfpStorage.Settings.Language = "nl";
            GfpStorage.SaveFireplace(new[] { new StoredFp { FireplaceName = "Hall", SerialNr = 77, FpType = FpType.WiFi, IpAddress = new byte[] { 127, 0, 0, 1 } } });

            GfpStorage.Init(null);

            Assert.Equal("nl", GfpStorage.Settings.Language);
            var fp = Assert.Single(GfpStorage.Fireplaces);
            // SerialNr is unsigned, hence 77u in the expected tuple.
            Assert.Equal(("Hall", 77u, FpType.WiFi), (fp.FireplaceName, fp.SerialNr, fp.FpType));
        }

        [Fact]
        public void ProduceMakesOneControllerOfTheFireplacesKind()
        {
            // The test expects a WiFi fireplace, and a Bluetooth fireplace given only a serial
            // number and no Uuid, to both produce the Gartavan controller.
            Gfp.Produce(new StoredFp { FpType = FpType.WiFi, SerialNr = 1, IpAddress = new byte[] { 127, 0, 0, 1 } });
            Assert.IsType<NorvaTro.Gfp.Controllers.Gartavan.Gfp>(Gfp.Instance);

            Gfp.Produce(new StoredFp { FpType = FpType.Bluetooth, SerialNr = 2 });
            Assert.IsType<NorvaTro.Gfp.Controllers.Gartavan.Gfp>(Gfp.Instance);

            // CleanUp returns 0 here and leaves no Gfp.Instance. A Bluetooth fireplace that
            // carries a Uuid must then produce the Honeywell controller.
            Assert.Equal(0, Middleware.CleanUp());
            Assert.Null(Gfp.Instance);

            Gfp.Produce(new StoredFp { FpType = FpType.Bluetooth, Uuid = System.Guid.NewGuid() });
            Assert.IsType<NorvaTro.Gfp.Controllers.Honeywell.Gfp>(Gfp.Instance);
            Assert.Equal(0, Middleware.CleanUp());
        }

        [Fact]
        public void WriteAboveTheUsersLevelIsRefused()
        {
            GfpStorage.Init(null);
            // With Code empty, the test expects User-level writes to pass and Dealer-level writes
            // to be refused.
            GfpStorage.Settings.Code = "";
            Gfp.Produce(new StoredFp { FpType = FpType.WiFi, SerialNr = 3, IpAddress = new byte[] { 127, 0, 0, 1 } });
            var error = new TaskCompletionSource<NorvaTro.Gfp.Controllers.ErrorCode>();
            // The refusal is reported through OnError, possibly on another thread, hence the
            // TaskCompletionSource and the bounded three-second wait.
            Gfp.Instance.OnError += (s, e) => error.TrySetResult(e.ErrorCode);

            Assert.True(Gfp.Instance.VerifyWriteAcces(AccessLevel.User));
            Assert.False(Gfp.Instance.VerifyWriteAcces(AccessLevel.Dealer));
            Assert.True(error.Task.Wait(3000));
            Assert.Equal(NorvaTro.Gfp.Controllers.ErrorCode.AccessLevelMismatch, error.Task.Result);
            Middleware.CleanUp();
        }
    }
}
