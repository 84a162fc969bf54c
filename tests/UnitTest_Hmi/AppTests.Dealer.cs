using System;
using System.Linq;
using System.Reflection;
using System.Text;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using NorvaTro.Stubs;
using NorvaTro.Valbetra.Controllers.Honeywell;
using Xunit;
using Xamarin.Essentials;
using G = NorvaTro.Gfp.Controllers.Honeywell.GattTable;
using GfpApp = NorvaTro.Gfp.Application;

namespace UnitTest_Hmi
{
    /// <summary>Dealer, Info, the access level from AboutMe's code, user management.</summary>
    public partial class AppTests
    {
        /// <summary>The level's code as the app stored it with SetSuperUserPasswords.</summary>
        static string DealerCode(AccessLevel level) =>
            ((ValueTuple<string, AccessLevel>[])typeof(GfpSettings).GetField("superUserCodes", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(GfpStorage.Settings)).First(c => c.Item2 == level).Item1;

        /// <summary>From the fireplace list: types the code on AboutMe.</summary>
        string DealerTypeCode(string code)
        {
            // Finds the AboutMe item in the menu's text and taps it, then waits for the AboutMe
            // page before typing into its Entry.
            Do($"tap {Number(Do("menu"), Translations.MenuAboutMe)}");
            // Returns the page text after typing, so callers can check which level rows such as
            // "(Website)" appear.
            return Do($"type {Number(WaitFor("== AboutMe =="), "Entry")} {code}");
        }

        /// <summary>From the list: pairs the Bluetooth fireplace, connects; returns the Pairing page.</summary>
        string DealerPair(string list, BleFireplace ble)
        {
            // The page text is captured when Pairing first appears, before the scan, and that text
            // is what callers receive.
            Do($"tap {Number(List(list), "Plusteken")}");
            var page = WaitFor("== Pairing ==");
            Do($"tap {Number(page, "Button")}");
            Do($"tap {Number(WaitFor(ble.Name), ble.Name)}");
            // Waits until the fireplace is connected and its software id has been read, so later
            // steps act on a live fireplace.
            Until(() => GfpApp.Gfp?.IsConnected == true && GfpApp.Gfp.FenveDex.SoftwareId.Value > 0, "not connected");
            return page;
        }

        /// <summary>Where the Bluetooth dealer record holds name, phone, mail and web address.</summary>
        static readonly int[] DealerSlots = { 0, 32, 64, 128, 192 };

        /// <summary>
        /// Field i runs from DealerSlots[i] up to DealerSlots[i + 1]: the name is 32 bytes from
        /// offset 0, the phone 32 bytes from 32, the mail 64 bytes from 64 and the web address 64
        /// bytes from 128, with trailing NULs trimmed.
        /// </summary>
        static string[] DealerFields(byte[] record) =>
            Enumerable.Range(0, 4).Select(i => Encoding.UTF8.GetString(record, DealerSlots[i], DealerSlots[i + 1] - DealerSlots[i]).TrimEnd('\0')).ToArray();

        [Fact]
        public void DealerShowsTheFireplacesDealerAndSetsTheOneInTheSettings()
        {
            var ble = new BleFireplace("Study");
            // Fills the fireplace's dealer record before the fireplace is added, so pairing shows
            // this dealer.
            var record = ble.Values[G.DealerContact];
            foreach (var (text, i) in new[] { "Haard & Co", "+31201234567", "Info@Haard.example", "www.haard.example" }.Select((t, i) => (t, i)))
                Encoding.UTF8.GetBytes(text).CopyTo(record, DealerSlots[i]);
            // The finally block removes the fireplace and clears the code and dealer settings, so
            // later tests start without them.
            lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Add(ble);
            try
            {
                Fireplaces();
                var page = DealerTypeCode(DealerCode(AccessLevel.Dealer));     // no Website entry: DealerPlus
                foreach (var (field, text) in new[] { ("(Name)", "Me"), ("(Phone)", "020-7654321"), ("(Email)", "me@example.org") })
                    Do($"type {Number(page, field)} {text}");
                Do("back");
                DealerPair(Do("show"), ble);
                Do($"tap {Number(Do("menu"), Translations.Dealer)}");
                page = WaitFor("www.haard.example");
                Assert.Contains("Haard & Co", page);
                Launcher.Opened.Clear();
                foreach (var row in new[] { "Tel.", Translations.EmailAddress, Translations.Website })
                    Do($"tap {Number(page, row)}");
                Assert.Equal(new[] { "tel:+31201234567", "mailto:Info@haard.example", "http://www.haard.example/" }, Launcher.Opened);

                Do($"tap {Number(page, Translations.SetMeAsDealer)}");
                // Polls the record until the fireplace holds the name, phone and mail typed on
                // AboutMe, with an empty web field because no address was typed.
                Until(() => DealerFields(ble.Values[G.DealerContact]).SequenceEqual(new[] { "Me", "020-7654321", "me@example.org", "" }), "not set");
                page = WaitFor("me@example.org");
                Assert.Contains($"{Translations.Website} (disabled)", page);     // an empty address
                Do($"tap {Number(page, Translations.Website)}");
                // Tapping the disabled Website row must open nothing, so the count stays at the
                // three earlier entries.
                Assert.Equal(3, Launcher.Opened.Count);
            }
            finally
            {
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
                (GfpStorage.Settings.Code, GfpStorage.Settings.DealerName, GfpStorage.Settings.DealerPhone, GfpStorage.Settings.DealerMail) = ("", null, null, null);
            }
        }

        [Fact]
        public void InfoShowsTheRemotePairingPagesPrivacyAndTheVersions()
        {
            Fireplaces();
            Do($"tap {Number(Do("menu"), Translations.Info)}");
            Do($"tap {Number(WaitFor("== Info =="), Translations.MenuPairRemote)}");
            var page = WaitFor("== SelectController ==");
            // Each tuple gives the controller button, the page that must open and a text that page
            // must contain; Back must return to SelectController before the next button is tapped.
            foreach (var (button, shown, text) in new[] { ("honeywell", "PairRemoteBluetooth", Translations.PairRemoteText2), ("e_matrix", "PairRemoteEFire", Translations.PairRemoteTextEFire),
                ("gartavan", "PairRemoteWiFi", Translations.PairRemoteText4), ("_sit", "PairRemoteSIT", Translations.PairRemoteText4) })
            {
                Do($"tap {Number(page, button)}");
                Assert.Contains(text, WaitFor($"== {shown} =="));
                Do("back");
                page = WaitFor("== SelectController ==");
            }
            Do("back");
            Launcher.Opened.Clear();
            Do($"tap {Number(WaitFor("== Info =="), Translations.MenuPrivacy)}");     // the address is the language's
            Assert.Equal(new[] { new Uri("http://" + Translations.PrivacyText).ToString() }, Launcher.Opened);
            Do($"tap {Number(Do("show"), Translations.MenuVersion)}");
            page = WaitFor("== Version ==");
            foreach (var version in new[] { GfpApp.DisplayVersion, $"{Translations.StoreVersion}: {AppInfo.VersionString}", $"{DeviceInfo.Platform} {DeviceInfo.VersionString}" })
                Assert.Contains(version, page);
        }

        [Fact]
        public void TheCodeOnAboutMeRaisesTheLevelTheMenusFollowAndUserManagementAsksTheFireplace()
        {
            var ble = new BleFireplace("Library");
            lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Add(ble);
            try
            {
                Fireplaces();
                // At the starting level, the menu has no Diagnostics item.
                Assert.DoesNotContain(Translations.MenuDiagnostics, Do("menu"));
                Do("menu");
                var page = DealerTypeCode(DealerCode(AccessLevel.DealerPlus));
                Assert.Equal(AccessLevel.DealerPlus, GfpStorage.Settings.AccessLevel);
                Assert.Contains("(Website)", page);       // a DealerPlus row
                Do("back");
                Assert.Contains(Translations.MenuDiagnostics, Do("menu"));
                Do("menu");
                Assert.Contains("iconAccessLevelExpert.png", DealerPair(Do("show"), ble));       // the level's toolbar icon

                Do($"tap {Number(Do("menu"), Translations.MenuDiagnostics)}");
                page = WaitFor(Translations.UserManagement);
                // Checks that the command has not been sent before the page opens, so the later
                // wait proves the page sent it.
                Assert.DoesNotContain(CommandId.CTRL_COMM_PAIRED, ble.Commands);
                Do($"tap {Number(page, Translations.UserManagement)}");
                WaitFor("== UserManagement ==");
                // Opening asks for the paired devices; the reply has no layout in the code, so the list waits.
                Until(() => ble.Commands.Contains(CommandId.CTRL_COMM_PAIRED), "not asked");
                Assert.False(Middleware.Interfaces.FenveDex.IsUserManagementReceived);
                Do("back");
                // Leaving the page must set the received flag, even though no reply was parsed.
                Until(() => Middleware.Interfaces.FenveDex.IsUserManagementReceived, "still waiting");
            }
            finally
            {
                lock (Host.Radio.Fireplaces) Host.Radio.Fireplaces.Remove(ble);
                GfpStorage.Settings.Code = "";
            }
        }

        [Fact]
        public void ACodeThatGrantsNothingLeavesTheUserLevel()
        {
            Fireplaces();
            DealerTypeCode(DealerCode(AccessLevel.Dealer));
            Do("back");
            Assert.Contains(Translations.MenuDiagnostics, Do("menu"));
            Do("menu");
            // Appending "0" gives a code that matches no level, so the level drops back to User
            // even right after a valid Dealer code.
            DealerTypeCode(DealerCode(AccessLevel.Dealer) + "0");
            Assert.Equal(AccessLevel.User, GfpStorage.Settings.AccessLevel);
            Do("back");
            Assert.DoesNotContain(Translations.MenuDiagnostics, Do("menu"));
            GfpStorage.Settings.Code = "";
        }
    }
}
