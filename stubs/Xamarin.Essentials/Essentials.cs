// Stands in for Xamarin.Essentials: the served package throws for every platform call. This holds
// only the members the app calls, each doing the plain work on this machine; what a launcher,
// browser or mail client is handed is recorded in a public list a test can read, and shown as a line on the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The running application, read from the entry assembly.</summary>
    public static class AppInfo
    {
        static AssemblyName Entry => (Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly).GetName();

        public static string Name => Entry.Name;

        public static string VersionString => Entry.Version.ToString(3);

        public static string BuildString => Entry.Version.ToString();

        /// <summary>How often the app's settings page was asked for.</summary>
        public static int SettingsUIShown { get; private set; }

        public static void ShowSettingsUI()
        {
            SettingsUIShown++;
            Console.WriteLine("OPENED the app's settings");     // shown on the console screen
        }
    }

    /// <summary>Opens URIs; here it records every URI it is handed.</summary>
    public static class Launcher
    {
        public static List<string> Opened { get; } = new List<string>();

        public static Task<bool> CanOpenAsync(string uri) => Task.FromResult(Uri.TryCreate(uri, UriKind.Absolute, out _));

        public static Task OpenAsync(string uri)
        {
            Opened.Add(new Uri(uri).ToString());
            Console.WriteLine($"OPENED {Opened.Last()}");     // shown on the console screen
            return Task.CompletedTask;
        }
    }

    /// <summary>Opens web pages; here it records every URI it is handed.</summary>
    public static class Browser
    {
        public static List<string> Opened { get; } = new List<string>();

        public static Task OpenAsync(string uri)
        {
            Opened.Add(new Uri(uri).ToString());
            Console.WriteLine($"OPENED {Opened.Last()}");     // shown on the console screen
            return Task.CompletedTask;
        }
    }

    /// <summary>A mail handed to the mail client.</summary>
    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    /// <summary>Composes mails; here it records every mail it is handed.</summary>
    public static class Email
    {
        public static List<EmailMessage> Composed { get; } = new List<EmailMessage>();

        public static Task ComposeAsync(string subject, string body, params string[] to)
        {
            Composed.Add(new EmailMessage { Subject = subject, Body = body, To = to?.ToList() ?? new List<string>() });
            Console.WriteLine($"MAIL to {string.Join(", ", Composed.Last().To)}: {subject}");
            return Task.CompletedTask;
        }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        Internet
    }

    /// <summary>Network access read from the machine's interfaces: a gateway means internet.</summary>
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess
        {
            get
            {
                var up = NetworkInterface.GetAllNetworkInterfaces().Where(x => x.OperationalStatus == OperationalStatus.Up
                            && x.NetworkInterfaceType != NetworkInterfaceType.Loopback).ToArray();
                if (up.Any(x => x.GetIPProperties().GatewayAddresses.Count > 0)) return NetworkAccess.Internet;
                return up.Length > 0 ? NetworkAccess.Local : NetworkAccess.None;
            }
        }
    }

    public enum DeviceIdiom
    {
        Unknown,
        Phone,
        Tablet,
        Desktop,
        TV,
        Watch
    }

    /// <summary>The operating system's name.</summary>
    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Create(string devicePlatform) => new DevicePlatform(devicePlatform);

        public override string ToString() => name ?? string.Empty;
    }

    /// <summary>This machine, read from the operating system (and DMI on Linux).</summary>
    public static class DeviceInfo
    {
        static string Dmi(string file)
        {
            string path = Path.Combine("/sys/class/dmi/id", file);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
        }

        public static DeviceIdiom Idiom => DeviceIdiom.Desktop;

        public static string Manufacturer => Dmi("sys_vendor");

        public static string Model => Dmi("product_name");

        public static string Name => Environment.MachineName;

        public static DevicePlatform Platform => DevicePlatform.Create(Environment.OSVersion.Platform.ToString());

        public static Version Version => Environment.OSVersion.Version;

        public static string VersionString => Version.ToString();
    }

    /// <summary>The app's files: package files beside the program, data in the user's data folder.</summary>
    public static class FileSystem
    {
        public static string AppDataDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), AppInfo.Name);

        public static Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    /// <summary>There is no UI thread here: the action runs on the thread pool.</summary>
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Task.Run(action);
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted
    }

    /// <summary>
    /// Runtime permissions. This machine has none, so each is Granted unless the host sets an answer
    /// in <see cref="Answers"/> (key: the permission's class name) or in the environment variable
    /// ESSENTIALS_PERMISSION_&lt;NAME&gt; (e.g. ESSENTIALS_PERMISSION_LOCATIONWHENINUSE=Denied).
    /// </summary>
    public static class Permissions
    {
        public static Dictionary<string, PermissionStatus> Answers { get; } = new Dictionary<string, PermissionStatus>();

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync()
            {
                string name = GetType().Name;
                if (!Answers.TryGetValue(name, out PermissionStatus status)
                    && !Enum.TryParse(Environment.GetEnvironmentVariable($"ESSENTIALS_PERMISSION_{name.ToUpperInvariant()}"), true, out status))
                {
                    status = PermissionStatus.Granted;
                }
                return Task.FromResult(status);
            }

            public virtual Task<PermissionStatus> RequestAsync() => CheckStatusAsync();
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();
    }

    /// <summary>Remembers, in a file in the app's data folder, which builds have been launched.</summary>
    public static class VersionTracking
    {
        static readonly Lazy<bool> firstLaunchForCurrentBuild = new Lazy<bool>(() =>
        {
            string file = Path.Combine(FileSystem.AppDataDirectory, "versiontracking.txt");
            bool seen = File.Exists(file) && File.ReadAllLines(file).Contains(AppInfo.BuildString);
            if (!seen)
            {
                Directory.CreateDirectory(FileSystem.AppDataDirectory);
                File.AppendAllLines(file, new[] { AppInfo.BuildString });
            }
            return !seen;
        });

        public static bool IsFirstLaunchForCurrentBuild => firstLaunchForCurrentBuild.Value;
    }
}
