// Stands in for the Xamarin.Forms platform start (Forms.Init on a phone): the main thread, Device.PlatformServices,
// Device.Info and the system resources that Application needs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NorvaTro.Stubs.Forms
{
	/// <summary>Sets up Xamarin.Forms to run without a renderer; owns the main-thread queue.</summary>
	public static class ConsolePlatform
	{
		/// <summary>The UI ("main") thread: runs queued work in order, and is the SynchronizationContext of that work.</summary>
		public static MainThread Main { get; private set; }

		/// <summary>URIs the app asked the platform to open, in order.</summary>
		public static readonly List<Uri> OpenedUris = new List<Uri>();

		/// <summary>Raised when the app asks to quit (Application's QuitApplication).</summary>
		public static event Action QuitRequested;

		/// <summary>Does what Forms.Init does on a phone: platform services, device info, idiom, system resources.</summary>
		public static void Init()
		{
			if (Main != null)
				return;
			Main = new MainThread();
			Device.PlatformServices = new PlatformServices();
			Device.Info = new ConsoleDeviceInfo();
			Device.SetIdiom(TargetIdiom.Phone);
			DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
		}

		/// <summary>Runs the action on the main thread and waits for it; its exception comes back to the caller.</summary>
		public static void Invoke(Action action) => Main.Send(_ => action(), null);

		internal static void Quit() => QuitRequested?.Invoke();
	}

	/// <summary>A single dispatcher thread with a work queue, standing in for the phone's UI thread and looper.</summary>
	public sealed class MainThread : SynchronizationContext
	{
		readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
		readonly Thread thread;

		internal MainThread()
		{
			thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			thread.Start();
		}

		public bool IsCurrent => Thread.CurrentThread == thread;

		void Loop()
		{
			SetSynchronizationContext(this);
			foreach (var (callback, state) in queue.GetConsumingEnumerable())
				callback(state);
		}

		public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

		public override void Send(SendOrPostCallback d, object state)
		{
			if (IsCurrent)
			{
				d(state);
				return;
			}
			var done = new ManualResetEventSlim();
			ExceptionDispatchInfo error = null;
			Post(_ =>
			{
				try { d(state); }
				catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
				finally { done.Set(); }
			}, null);
			done.Wait();
			error?.Throw();
		}

		public override SynchronizationContext CreateCopy() => this;
	}
}
