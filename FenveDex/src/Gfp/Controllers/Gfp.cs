/*
 * Abstract base for the connection to one fireplace, created once as a process-wide singleton by
 * Produce and cleared again by Dispose. Starting sets GfpState to Connecting and queues a connect;
 * the transport subclass then calls Connected, which starts every registered data controller, or
 * ConnectionError, which stops them and disconnects. Stopping moves to Stopping and queues a
 * disconnect, and Disconnected finishes the shutdown only while in Stopping, raising the static
 * OnStopped on the main thread. ConnectionState and GfpState are tracked separately, and errors
 * from all data controllers pass through one handler that can drop the connection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers
{
	public abstract class Gfp : Data
	{
		public static event EventHandler OnStopped;

		public static Gfp Instance { get; private set; }

		public event EventHandler OnConnectionStateUpdated;
		public event EventHandler OnGfpStateUpdated;

		public FpType FpType => StoredFp.FpType;

		public NorvaTro.Gfp.Services.FireplaceType FireplaceType => StoredFp.FireplaceType;

		public uint InterfaceId => StoredFp.InterfaceId;

		public int MyMoodIdBase => StoredFp.MyMoodIdBase;

		internal IStoredFp StoredFp { get; }

		/// <summary>
		/// Does nothing while an instance exists, so a different fireplace needs Dispose first;
		/// Bluetooth maps to the Honeywell implementation, WiFi to the Gartavan one, and any other
		/// FpType leaves Instance null.
		/// </summary>
		public static void Produce(IStoredFp fp)
		{
			if (Instance is not null)
			{
				return;
			}

			switch (fp.FpType)
			{
				case FpType.Bluetooth:
					Instance = new Honeywell.Gfp(fp);
					break;

				case FpType.WiFi:
					Instance = new Gartavan.Gfp(fp);
					break;
			}
		}

		// State
		private GfpState connectionState = GfpState.Disconnected;
		/// <summary>
		/// Filled by subclasses; all entries are started together in Connected, stopped together in
		/// ConnectionError and refreshed together by RefreshDataControllers.
		/// </summary>
		protected readonly ICollection<Data> DataControllers = new Collection<Data>();

		private GfpState gfpState;

		internal Gfp(IStoredFp fp)
		{
			StoredFp = fp;

			NetworkScheduler.OnError += OnNetworkSchedulerError;
		}

		protected abstract void OnNetworkSchedulerError(object sender, ServicesErrorCodeEventArgs e);

		internal bool VerifyWriteAcces(AccessLevel writeAcces)
		{
			// User-level writes always pass; any other level needs the stored access level to be
			// Dealer or above, otherwise an AccessLevelMismatch error is raised and false
			// returned.
			if (writeAcces == AccessLevel.User || GfpStorage.Settings.AccessLevel >= AccessLevel.Dealer)
			{
				return true;
			}
			else
			{
				InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.AccessLevelMismatch));
				return false;
			}
		}

		// Public items
		public void ResumeConnection()
		{
			Logging.Log(this, $"ResumeConnection {nameof(State)} {State}");

			// A controller that is not running goes through the full start; a running one only
			// reconnects, using Auto and the default 10 s timeout.
			if (State != State.Running)
			{
				Start();
			}
			else
			{
				Logging.Log(this, $"ResumeConnection {nameof(GfpState)} {GfpState}");

				// Only Disconnected is moved to Connecting, so a state such as Connected is not
				// overwritten before the reconnect runs.
				if (GfpState == GfpState.Disconnected)
				{
					GfpState = GfpState.Connecting;
				}
					

				Shared.ScheduledAction(() => GfpConnect(ConnectType.Auto));
			}
		}

		public void PauseConnection()
		{
			Logging.Log(this, "PauseConnection");

			Shared.ScheduledAction(GfpDisconnect);
		}

		protected abstract void GfpConnect(ConnectType connectType, int timeOut = Durations.OneSecondInMs * 10);

		protected abstract void GfpDisconnect();

		protected abstract void GfpDispose();

		protected internal static event EventHandler OnDataControllersStarted;

		protected internal static event EventHandler OnDataControllersStopped;

		/// <summary>
		/// Clears the static events and Instance so a later Produce can build a fresh connection
		/// without old subscribers.
		/// </summary>
		protected override void Dispose(bool dispose)
		{
			base.Dispose(dispose);
			GfpDispose();
			NetworkScheduler.OnError -= OnNetworkSchedulerError;
			OnDataControllersStarted = null;
			OnDataControllersStopped = null;
			Instance = null;
		}

		protected void OnRoomPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Shared.ScheduledAction(() =>
			{
				// A temperature change can alter which fireplace modes are allowed, so the list is
				// recomputed on the scheduler.
				if (e.PropertyName == nameof(Room.Temperature))
				{
					Fireplace.UpdateAvailableModes();
				}
			});
		}
		protected override void StartController()
		{
			base.StartController();

			Logging.Log(this);

			GfpState = GfpState.Connecting;

			Shared.ScheduledAction(() =>
			{
				// A user-started connect gets 32 s instead of the 10 s default.
				GfpConnect(ConnectType.User, Durations.OneSecondInMs * 32);

				Middleware.Interfaces.Effect.LoadMyMood();
			});

			Logging.Log(this);
		}

		protected override void StopController()
		{
			// Stopping is accepted only from Running; in any other state it is logged as an error
			// and nothing changes.
			if (State != State.Running)
			{
				Logging.Log(this, $"{nameof(StopController)} {nameof(State)} {State}", LogLevel.Error_1);
			}
			else
			{
				Logging.Log(this);

				SetState(State.Stopping);

				GfpState = GfpState.Disconnecting;
				Shared.ScheduledAction(GfpDisconnect);

				Logging.Log(this);
			}
		}

		// Services
		public Dealer Dealer { get; protected set; }

		public Effect Effect { get; protected set; }

		public EndUser EndUser { get; protected set; }

		public Fireplace Fireplace { get; protected set; }

		public Honeywell.Gateway Gateway { get; protected set; }

		public FenveDex FenveDex { get; protected set; }

		public Room Room { get; protected set; }

		public Statistics Statistics { get; protected set; }

		// Connections (Gfp)
		public GfpState ConnectionState
		{
			get => connectionState;
			protected set => SetConnectionState(value);
		}

		public GfpState GfpState
		{
			get => gfpState;
			protected set => SetGfpState(value);
		}

		private bool isConnected;

		public bool IsConnected
		{
			get => isConnected;
			private set => SetAndNotifyProperty(ref isConnected, value);
		}

		private bool isConnectionActive;

		public bool IsConnectionActive
		{
			get => isConnectionActive;
			private set => SetAndNotifyProperty(ref isConnectionActive, value);
		}

		protected void Connected()
		{
			Logging.Log(this);

			// A connect arriving after a stop has begun is ignored, so data controllers are not
			// started during shutdown.
			if (State != State.Running)
			{
				Logging.Log(this, $"{nameof(Connected)} {nameof(State)} {State}", LogLevel.Error_1);
			}
			else
			{
				GfpState = GfpState.Connected;

				StartDataControllers();
			}
		}

		protected void Disconnected()
		{
			Logging.Log(this);

			// Only a disconnect requested by StopController completes the stop; any other
			// disconnect is just logged.
			if (State != State.Stopping)
			{
				Logging.Log(this, $"{nameof(Disconnected)} {nameof(State)} {State}");
			}
			else
			{
				GfpState = GfpState.Disconnected;

				SetState(State.Stopped);

				Device.BeginInvokeOnMainThread(() => OnStopped?.Invoke(this, System.EventArgs.Empty));
			}
		}

		protected void ConnectionError()
		{
			StopDataControllers();

			GfpState = GfpState.Disconnected;

			// Skips a second disconnect when ConnectionState shows one is already in progress.
			if (ConnectionState != GfpState.Disconnecting)
			{
				GfpDisconnect();
			}
			else
			{
				Logging.Log(State, $"{nameof(ConnectionError)} {nameof(ConnectionState)} {ConnectionState}", LogLevel.Error_1);
			}
		}

		protected void SaveAsFavorite(IStoredFp storedFp) => FpScan.Instance.StoreFavorite(storedFp);

		protected void SetConnectionState(GfpState newConnectionState)
		{
			Logging.Log(this, nameof(ConnectionState) + " " + newConnectionState);

			SetAndNotifyProperty(ref connectionState, newConnectionState, nameof(ConnectionState));
			// Listeners of OnConnectionStateUpdated are notified on the main thread after the
			// property change.
			Device.BeginInvokeOnMainThread(() => OnConnectionStateUpdated?.Invoke(this, System.EventArgs.Empty));
		}

		protected void SetGfpState(GfpState newGfpState)
		{
			Logging.Log(this, nameof(GfpState) + " " + newGfpState);

			SetAndNotifyProperty(ref gfpState, newGfpState, nameof(GfpState));
			// IsConnected mirrors GfpState and is true only for Connected.
			IsConnected = GfpState == GfpState.Connected;
			Device.BeginInvokeOnMainThread(() => OnGfpStateUpdated?.Invoke(this, System.EventArgs.Empty));
		}

		protected void RefreshDataControllers()
		{
			foreach (Data controller in DataControllers)
			{
				controller.Refresh();
			}
		}

		private void StartDataControllers()
		{
			Logging.Log(this);

			foreach (Data controller in DataControllers)
			{
				// Subscribes before Start so errors raised while starting still reach the handler;
				// StopDataControllers unsubscribes, keeping one subscription per controller for
				// each connect.
				controller.OnError += OnDataControllerOnError;
				controller.Start();
			}

			IsConnectionActive = true;

			Shared.ScheduledAction(() => OnDataControllersStarted?.Invoke(this, System.EventArgs.Empty));
		}

		protected void StopDataControllers()
		{
			Logging.Log(this);

			// Cleared before the controllers stop so observers see the connection as inactive
			// while they shut down.
			IsConnectionActive = false;

			foreach (Data controller in DataControllers)
			{
				controller.OnError -= OnDataControllerOnError;
				controller.Stop();
			}

			Shared.ScheduledAction(() => OnDataControllersStopped?.Invoke(this, System.EventArgs.Empty));
		}

		// Event handlers
		private void OnDataControllerOnError(object sender, ControllersErrorCodeEventArgs e)
		{
			LogLevel logLevel = LogLevel.Error_1;

			// A completed reset is expected, so it is logged as info, yet like WriteBeforeRead it
			// still drops the connection through ConnectionError; every error is then passed on by
			// SetError.
			if (e.ErrorCode == ErrorCode.ResetGfpComplete)
			{
				logLevel = LogLevel.Info_1;
			}

			Logging.Log(sender, $"{nameof(OnDataControllerOnError)} {e.ErrorCode} {e.Message}", logLevel);

			switch (e.ErrorCode)
			{
				case ErrorCode.ResetGfpComplete:
				case ErrorCode.WriteBeforeRead:
					ConnectionError();
					break;

				default:
					break;
			}

			SetError(e);
		}
	}
}
