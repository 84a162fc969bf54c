// Stands in for the phone's Xamarin.Forms platform services (Device.PlatformServices, Device.Info, the system
// resources and the app's storage), doing the plain work on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NorvaTro.Stubs.Forms
{
	/// <summary>IPlatformServices over the console platform's main thread and this machine.</summary>
	sealed class PlatformServices : IPlatformServices
	{
		static readonly HttpClient http = new HttpClient();

		public bool IsInvokeRequired => !ConsolePlatform.Main.IsCurrent;

		public string RuntimePlatform => Device.Android;

		public OSAppTheme RequestedTheme => OSAppTheme.Light;

		public void BeginInvokeOnMainThread(Action action) => ConsolePlatform.Main.Post(_ => action(), null);

		/// <summary>Calls back on the main thread after each interval while the callback returns true.</summary>
		public void StartTimer(TimeSpan interval, Func<bool> callback) =>
			ConsolePlatform.Main.Post(async _ =>
			{
				do await Task.Delay(interval);
				while (callback());
			}, null);

		public Ticker CreateTicker() => new LoopTicker();

		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

		public string GetHash(string input) => GetMD5Hash(input);

		public string GetMD5Hash(string input) =>
			string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

		/// <summary>Android's default text sizes in device-independent units.</summary>
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Small: return 14;
				case NamedSize.Medium: return 17;
				case NamedSize.Large: return 22;
				case NamedSize.Body: return 16;
				case NamedSize.Caption: return 12;
				case NamedSize.Header: return 96;
				case NamedSize.Title: return 24;
				case NamedSize.Subtitle: return 16;
				default: return 14;
			}
		}

		public Color GetNamedColor(string name) => Color.Default;

		/// <summary>Text views measure their text; other native views take the room they are offered (as Android's default).</summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
		{
			string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.Text ?? (view as Entry)?.Placeholder;
			if (text == null)
				return new SizeRequest(new Size(double.IsInfinity(widthConstraint) ? 0 : widthConstraint,
					double.IsInfinity(heightConstraint) ? 0 : heightConstraint));
			double fontSize = (view as IFontElement)?.FontSize ?? 14;
			double width = Math.Min(text.Length * fontSize * 0.55, widthConstraint);
			int lines = (int)Math.Ceiling(text.Length * fontSize * 0.55 / Math.Max(width, 1));
			return new SizeRequest(new Size(width, Math.Max(lines, 1) * fontSize * 1.4));
		}

		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

		public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage();

		/// <summary>Records the URI: there is no browser or store app to hand it to.</summary>
		public void OpenUriAction(Uri uri)
		{
			lock (ConsolePlatform.OpenedUris)
				ConsolePlatform.OpenedUris.Add(uri);
		}

		public void QuitApplication() => ConsolePlatform.Quit();
	}

	/// <summary>Animation ticker: signals about 60 times a second on the main thread while enabled.</summary>
	sealed class LoopTicker : Ticker
	{
		CancellationTokenSource running;

		protected override void EnableTimer()
		{
			var token = (running = new CancellationTokenSource()).Token;
			ConsolePlatform.Main.Post(async _ =>
			{
				while (!token.IsCancellationRequested)
				{
					await Task.Delay(16);
					if (!token.IsCancellationRequested)
						SendSignals();
				}
			}, null);
		}

		protected override void DisableTimer() => running?.Cancel();
	}

	/// <summary>A phone-sized portrait screen.</summary>
	sealed class ConsoleDeviceInfo : DeviceInfo
	{
		public const double Scale = 3, Width = 360, Height = 640;

		public override Size PixelScreenSize => new Size(Width * Scale, Height * Scale);

		public override Size ScaledScreenSize => new Size(Width, Height);

		public override double ScalingFactor => Scale;
	}

	/// <summary>The Device.Styles text styles, sized as GetNamedSize sizes them.</summary>
	sealed class SystemResourcesProvider : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources()
		{
			var resources = new ResourceDictionary();
			foreach (var (key, size) in new[] { (Device.Styles.TitleStyleKey, NamedSize.Large), (Device.Styles.SubtitleStyleKey, NamedSize.Medium),
				(Device.Styles.BodyStyleKey, NamedSize.Default), (Device.Styles.CaptionStyleKey, NamedSize.Small),
				(Device.Styles.ListItemTextStyleKey, NamedSize.Default), (Device.Styles.ListItemDetailTextStyleKey, NamedSize.Small) })
			{
				var style = new Style(typeof(Label));
				style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) });
				resources[key] = style;
			}
			return resources;
		}
	}

	/// <summary>The app's private storage: a folder in this user's local application data.</summary>
	sealed class FolderStorage : IIsolatedStorageFile
	{
		static readonly string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
			Assembly.GetEntryAssembly()?.GetName().Name ?? "app");

		static string Full(string path) => Path.Combine(root, path);

		public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

		public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

		public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

		public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));

		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
			return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
		}
	}
}
