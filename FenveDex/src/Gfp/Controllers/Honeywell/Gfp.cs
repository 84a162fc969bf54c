/*
 * Drives the Bluetooth LE connection to one stored fireplace and owns the data controllers that
 * talk to it. The constructor creates the data controllers, forwards configuration updates to all
 * of them and subscribes to adapter events; those raw handlers only capture arguments and defer
 * the work through Shared.ScheduledAction. Connecting runs as a chain of NetworkScheduler
 * callbacks: GfpConnect checks permission and the adapter, DeviceConnect connects under a timeout,
 * DiscoverServicesAsync finds services, InitBleDevice checks the interface id, and EncryptionSetup
 * sets up or pairs a session before Connected is called. Each scheduler callback ends by calling
 * NetworkScheduler.Complete with its id, either directly or from the encryption callbacks. Any
 * failure along the way goes to ConnectionError.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.BleAdapter;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
	internal class Gfp : Controllers.Gfp
	{
		internal const uint DefaultInterfaceId = 0x00000001;

		/// <summary>
		/// Static so that CheckConnection works without an instance; set whenever the adapter
		/// creates a device and cleared by DisposeBleDevice.
		/// </summary>
		internal static IDevice BleDevice
		{
			get; private set;
		}

		internal static bool CheckConnection()
		{
			// A null BleDevice makes the left side null, which is not Connected, so a missing
			// device also reports a connection error and returns false.
			if (BleDevice?.State != DeviceState.Connected)
			{
				(Instance as Gfp)?.ConnectionError();
				return false;
			}
			return true;
		}

		internal IrqHandler IrqHandler
		{
			get;
		}

		/// <summary>
		/// Owned by this instance: started and stopped for each connection, and disposed in
		/// GfpDispose.
		/// </summary>
		readonly Encryption encryption = new Encryption();
		readonly GenericWt genericWt = new GenericWt();

		private readonly IBluetoothLE bluetoothLE;
		private Timer timeout;
		/// <summary>
		/// 1 while ConnectToDevice is pending; DeviceConnect and the timeout timer both swap it to
		/// 0 with Interlocked.Exchange, and only the one that reads 1 handles the outcome, so a
		/// result and a timeout are never both acted on.
		/// </summary>
		private int connectPending;

		internal Gfp(Services.IStoredFp fp) : base(fp)
		{
			Fireplace = new Fireplace(fp);
			// The order of these Add calls sets the order in which the later loops update, notify
			// and dispose the controllers.
			DataControllers.Add(Fireplace);
			Room = new Room();
			DataControllers.Add(Room);
			Effect = new Effect();
			DataControllers.Add(Effect);
			EndUser = new EndUser();
			DataControllers.Add(EndUser);
			Dealer = new Dealer();
			DataControllers.Add(Dealer);
			Statistics = new Statistics();
			DataControllers.Add(Statistics);
			FenveDex = new FenveDex();
			DataControllers.Add(FenveDex);
			Gateway = new Gateway();
			DataControllers.Add(Gateway);

			IrqHandler = new IrqHandler();
			// A configuration update from FenveDex is passed on to every data controller,
			// FenveDex included.
			FenveDex.OnUpdateConfigurationRequest += (s, e) =>
			{
				foreach (var dataController in DataControllers)
				{
					dataController.UpdateConfiguration(s, e);
				}
			};
			foreach (var dataController in DataControllers)
			{
				dataController.OnError += (s, e) =>
				{
					// When a data controller gives up after its retries, a device cache refresh is
					// tried; a failed refresh is only logged.
					if (e.ErrorCode == ErrorCode.RetryAttemptsExceeded)
					{
						var refreshCash = BleDevice?.RefreshDeviceCache() ?? false;
						if (!refreshCash)
						{
							Logging.Log(this, $"{Component.Onbekend}", LogLevel.Error_1, $"{nameof(BleDevice.RefreshDeviceCache)} = {refreshCash}, {nameof(StoredFp.Uuid)} = {StoredFp.Uuid}, {nameof(BleDevice)} bestaat = {BleDevice != null}");
						}
					}
				};
			}
			Room.PropertyChanged += OnRoomPropertyChanged;

			// Every handler added here is removed in GfpDispose, so this list and that one must
			// stay in step.
			bluetoothLE = Xamarin.Forms.DependencyService.Get<IBleDriver>(DependencyFetchTarget.GlobalInstance).BluetoothLE;
			bluetoothLE.StateChanged += BleAdapterStateChanged;
			bluetoothLE.Adapter.OnException += BleAdapterOnException;
			bluetoothLE.Adapter.DeviceConnectionLost += BleAdapterDeviceConnectionLost;
			bluetoothLE.Adapter.DeviceDisconnected += BleAdapterDeviceDisconnected;
			bluetoothLE.Adapter.DeviceConnected += BleAdapterDeviceConnected;
			bluetoothLE.Adapter.OnDeviceCreated += BleAdapterOnDeviceCreated;
		}

		protected override void GfpDispose()
		{
			Room.PropertyChanged -= OnRoomPropertyChanged;
			bluetoothLE.StateChanged -= BleAdapterStateChanged;
			bluetoothLE.Adapter.OnException -= BleAdapterOnException;
			bluetoothLE.Adapter.DeviceConnectionLost -= BleAdapterDeviceConnectionLost;
			bluetoothLE.Adapter.DeviceConnected -= BleAdapterDeviceConnected;
			bluetoothLE.Adapter.DeviceDisconnected -= BleAdapterDeviceDisconnected;
			bluetoothLE.Adapter.OnDeviceCreated -= BleAdapterOnDeviceCreated;
			encryption.Dispose();
			genericWt.Dispose();
			foreach (var dataController in DataControllers)
			{
				dataController.Dispose();
			}
			// Clearing the list after disposal makes later loops over DataControllers do nothing.
			DataControllers.Clear();
		}

		protected override void OnNetworkSchedulerError(object sender, ServicesErrorCodeEventArgs e)
		{
			ConnectionError();
		}

		private void BleAdapterDeviceDisconnected(object sender, NorvaTro.NetworkDrivers.BleAdapter.EventArgs.DeviceChanged e)
		{
			// Only the device id is captured here, and the state change runs later through
			// Shared.ScheduledAction.
			Shared.ScheduledAction(() => { AdapterDisconnected(e.Device.Id); });
		}

		void AdapterDisconnected(System.Guid id)
		{
			// Adapter events for devices other than this fireplace are ignored.
			if (id != StoredFp.Uuid)
			{
				return;
			}
			ConnectionState = GfpState.Disconnected;
			Disconnected();
		}

		private void BleAdapterDeviceConnected(object sender, NorvaTro.NetworkDrivers.BleAdapter.EventArgs.DeviceChanged e)
		{
			Shared.ScheduledAction(() => { BleAdapterDeviceConnected(e.Device.Id); });
		}

		private void BleAdapterDeviceConnected(System.Guid id)
		{
			if (State != Controllers.State.Running)
			{
				return;
			}
			if (id != StoredFp.Uuid)
			{
				return;
			}
			Logging.Log(this, $"{Component.Onbekend}", LogLevel.Info_1, $"{nameof(BleAdapterDeviceConnected)}");
		}

		private void BleAdapterDeviceConnectionLost(object sender, NorvaTro.NetworkDrivers.BleAdapter.EventArgs.DeviceChanged e)
		{
			Shared.ScheduledAction(() => { AdapterConnectionLost(e.Device.Id); });
		}

		void AdapterConnectionLost(Guid id)
		{
			if (State != Controllers.State.Running)
			{
				return;
			}
			// The warning is logged for any device while running, but only this fireplace's id
			// leads to a connection error.
			Logging.Log(this, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(AdapterConnectionLost)}");
			if (id != StoredFp.Uuid)
			{
				return;
			}
			ConnectionError();
		}

		private void BleAdapterOnDeviceCreated(IDevice device)
		{
			// The new device becomes the shared BleDevice, and its exceptions are routed to
			// HandleBledeviceException.
			BleDevice = device;
			BleDevice.OnException += BleDevice_OnException;
		}

		protected override async void GfpConnect(ConnectType connectType, int timeOut)
		{
			// The checks run in order: connect permission, Bluetooth authorization, then adapter
			// power. Each failure marks the fireplace Disconnected and raises ShowFireplaces.
			var result = await FpScan.Instance.RequestAccessToConnecting();

			if (result != Xamarin.Essentials.PermissionStatus.Granted)
			{
				SetGfpState(GfpState.Disconnected);
				Disconnected();
				InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.ShowFireplaces));
				return;
			}

			if (!bluetoothLE.IsAuthorized)
			{
				SetGfpState(GfpState.Disconnected);
				Disconnected();
				InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.ShowFireplaces));
				return;
			}

			// Waits for the first known adapter state, so IsOn below is not read while the state
			// is still Unknown.
			await RetrieveBluetoothAdapterState(bluetoothLE);
			var bleDriver = Xamarin.Forms.DependencyService.Get<IBleDriver>(DependencyFetchTarget.GlobalInstance);
			if (!bluetoothLE.Adapter.IsOn)
			{
				SetGfpState(GfpState.Disconnected);
				Disconnected();
				// Asks to turn the adapter on; if the user declines, the error is raised and no
				// connect is queued.
				var enable = await bleDriver.RequestEnableAdapter();
				if (!enable)
				{
					InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.ShowFireplaces));
					return;
				}
			}

			// If the adapter still reports off after the enable request, no connect is scheduled.
			if (bluetoothLE.Adapter.IsOn)
			{
				NetworkScheduler.RequestCallback((s, e) => DeviceConnect(s, e, connectType, timeOut), SchedulerPriority.Prio_0, 50000);
			}
		}

		private Task<BluetoothState> RetrieveBluetoothAdapterState(IBluetoothLE ble)
		{
			// Completes at once if the state is known; otherwise a one-shot handler removes itself
			// on the first StateChanged and completes the task with the new state.
			var tcs = new TaskCompletionSource<BluetoothState>();
			if (ble.State != BluetoothState.Unknown)
			{
				tcs.SetResult(ble.State);
			}
			else
			{
				EventHandler<NorvaTro.NetworkDrivers.BleAdapter.EventArgs.BluetoothStateChanged> stateChanged = null;
				stateChanged = (o, e) =>
				{
					bluetoothLE.StateChanged -= stateChanged;
					tcs.SetResult(e.NewState);
				};
				bluetoothLE.StateChanged += stateChanged;
			}
			return tcs.Task;
		}

		protected override void GfpDisconnect()
		{
			// When already disconnected, only the device is released and the disconnect is
			// reported again.
			if (ConnectionState == GfpState.Disconnected)
			{
				DisposeBleDevice();
				Disconnected();
				return;
			}

			if (ConnectionState == GfpState.Connecting)
			{
				// A pending connection attempt is cancelled before the teardown.
				bluetoothLE.Adapter.CancelConnection(BleDevice);
			}

			ConnectionState = GfpState.Disconnecting;
			Logging.Log(this, $"{Component.Onbekend}", LogLevel.Info_1, nameof(GfpDisconnect));
			StopDataControllers();
			encryption.Stop();
			genericWt.Stop();
			// The queue is cleared before DisconnectDevice is queued, so the disconnect request is
			// added after the clear.
			NetworkScheduler.ClearScheduler();

			NetworkScheduler.RequestCallback(DisconnectDevice, SchedulerPriority.Prio_0, 50000);
		}

		/// <summary>
		/// On a successful adapter disconnect the Disconnected state is not set here; it comes from
		/// the DeviceDisconnected event through AdapterDisconnected. Only a failed disconnect, or a
		/// missing device, sets it directly. In every case the device is released and the scheduler
		/// id is completed.
		/// </summary>
		private async void DisconnectDevice(object sender, long id)
		{

			if (BleDevice != null)
			{
				var result = await bluetoothLE.Adapter.DisconnectDevice(BleDevice);
				if (!result)
				{
					Logging.Log(this, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(bluetoothLE.Adapter.DisconnectDevice)} = {result}, {nameof(StoredFp.Uuid)} = {StoredFp.Uuid}");
				}
				foreach (var dataController in DataControllers)
				{
					dataController.OnDisconnected();
				}
				encryption.OnDisconnected();
				if (!result)
				{
					ConnectionState = GfpState.Disconnected;
					Disconnected();
				}
			}
			else
			{
				ConnectionState = GfpState.Disconnected;
				Disconnected();
			}
			DisposeBleDevice();

			NetworkScheduler.Complete(id);
		}

		private async void DeviceConnect(object sender, long id, ConnectType connectType, int timeOut)
		{
			// A connect request made while already connecting or connected, or while not running,
			// only completes its scheduler id.
			if (State == Controllers.State.Running && ConnectionState == GfpState.Disconnected)
			{
				Interlocked.Exchange(ref connectPending, 1);
				timeout = new Timer(_ => { DeviceConnectionTimeout(); });
				// One-shot timer: it fires once after timeOut milliseconds, and a period of -1
				// disables repeats.
				timeout.Change(timeOut, -1);
				ConnectionState = GfpState.Connecting;

				Logging.Log(this, $"{Component.Onbekend}", LogLevel.Info_1, $"{nameof(DeviceConnect)}");
				var result = await bluetoothLE.Adapter.ConnectToDevice(StoredFp.Uuid);
				// timedOut is true when the timer already swapped connectPending to 0 and reported
				// the error itself.
				var timedOut = Interlocked.Exchange(ref connectPending, 0) == 0;
				if (!result)
				{
					Logging.Log(this, $"{Component.Onbekend}", LogLevel.Warn_1, $"{nameof(bluetoothLE.Adapter.ConnectToDevice)} = {result}, {nameof(StoredFp.Uuid)} = {StoredFp.Uuid}");
				}

				if (timedOut)
				{
					if (result)
					{
						// A connect that succeeds after the timeout is cancelled, because the
						// failure has already been reported.
						bluetoothLE.Adapter.CancelConnection(BleDevice);
					}
				}
				else if (result && State == Controllers.State.Running)
				{
					ConnectionState = GfpState.Connected;
					NetworkScheduler.RequestCallback(DiscoverServicesAsync, SchedulerPriority.Prio_0, 40000);
				}
				else
				{
					ConnectionError();
				}
				timeout.Dispose();
			}
			NetworkScheduler.Complete(id);
		}

		private void DeviceConnectionTimeout()
		{
			// Runs on a timer thread and does nothing if DeviceConnect already took the result.
			if (Interlocked.Exchange(ref connectPending, 0) == 0)
			{
				return;
			}
			ConnectionState = GfpState.Disconnected;
			bluetoothLE.Adapter.CancelConnection(BleDevice);
			ConnectionError();
		}

		private async void DiscoverServicesAsync(object sender, long id)
		{
			Logging.Log(this, $"{Component.Onbekend}", LogLevel.Info_1, nameof(DiscoverServicesAsync));
			// With no device or a stopped fireplace, this only completes its scheduler id.
			if (BleDevice != null && State == Controllers.State.Running)
			{
				var result = await BleDevice?.DiscoverServices();
				if (result)
				{
					// InitBleDevice is deferred through Shared.ScheduledAction rather than run
					// inside this scheduler callback.
					Shared.ScheduledAction(InitBleDevice);
				}
				else
				{
					Logging.Log(this, $"{Component.Onbekend}", LogLevel.Info_1, $"{nameof(BleDevice.DiscoverServices)} = {result}, {nameof(StoredFp.Uuid)} = {StoredFp.Uuid}");
					ConnectionError();
				}
			}

			NetworkScheduler.Complete(id);
		}

		private void DisposeBleDevice()
		{
			if (BleDevice != null)
			{
				BleDevice.OnException -= BleDevice_OnException;
				BleDevice.Dispose();
				BleDevice = null;
			}
		}

		private void InitBleDevice()
		{
			if (State != Controllers.State.Running)
			{
				return;
			}
			if (BleDevice == null)
			{
				return;
			}
			// When the genericWt characteristic exists, the interface id is read first, and
			// encryption starts only from InterfaceIdUpdated after a match; otherwise encryption
			// starts directly.
			if (genericWt.CharacteristicIsDiscovered())
			{
				genericWt.Start();
				genericWt.ReadInterfaceId(x => InterfaceIdUpdated(x));
				return;
			}
			encryption.Start();

			NetworkScheduler.RequestCallback(EncryptionSetup, SchedulerPriority.Prio_20, 50000);
		}
		private void BleDevice_OnException(object sender, NorvaTro.NetworkDrivers.BleAdapter.Exceptions.BleErrorCode e)
		{
			Shared.ScheduledAction(() => { HandleBledeviceException(e.ErrorCode, e.Message, e.CharacteristicCode); });
		}

		private void BleAdapterOnException(object sender, NorvaTro.NetworkDrivers.BleAdapter.Exceptions.BleErrorCode e)
		{
			Shared.ScheduledAction(() => { BleAdapterStateChangedOnExceptionPrivate(e.ErrorCode, e.Message); });
		}

		private void BleAdapterStateChangedOnExceptionPrivate(BleErrorCode code, string message)
		{
			if (State != Controllers.State.Running)
			{
				return;
			}
			ConnectionError();
		}

		private void BleAdapterStateChanged(object sender, NorvaTro.NetworkDrivers.BleAdapter.EventArgs.BluetoothStateChanged e)
		{
			Shared.ScheduledAction(() => { BleAdapterStateChanged(e.NewState); });
		}

		private void BleAdapterStateChanged(BluetoothState bluetoothState)
		{
			if (State != Controllers.State.Running)
			{
				return;
			}

			switch (bluetoothState)
			{
				case BluetoothState.On:
				case BluetoothState.Off:
					{
						// Only a switch to Off ends the connection; On and every other state are
						// ignored.
						if (bluetoothState == BluetoothState.On)
						{
							return;
						}
						ConnectionError();
						return;
					}

				default:
					{
						return;
					}
			}
		}

		void EncryptionSetup(object sender, long id)
		{
			if (State == Controllers.State.Running)
			{
				// The scheduler id is passed into both callbacks, so the request stays open until
				// session setup ends in error or in completion.
				encryption.SessionSetup(bluetoothLE.Adapter.DeviceName, StoredFp.ControlSecret, () => EncryptionOnError(id), x => EncryptionSetupCompleted(id, x));
			}
			else
			{
				NetworkScheduler.Complete(id);
			}
		}

		void EncryptionSetupCompleted(long id, bool paired)
		{
			// If the session is already paired, the id is completed, and Connected is called and
			// the favorite stored only if the link is still Connected.
			if (paired)
			{
				NetworkScheduler.Complete(id);
				if (ConnectionState == GfpState.Connected)
				{
					Connected();
					FpScan.Instance.StoreFavorite(StoredFp);
				}
			}
			else
			{
				if (State == Controllers.State.Running)
				{
					// If the session is not paired, a pair request follows, and its callback
					// completes the id.
					encryption.PairRequest(() => EncryptionOnError(id), (x, y, z) => EncryptionPairCompleted(id, x, y, z));
				}
				else
				{
					NetworkScheduler.Complete(id);
				}
			}
		}

		private void EncryptionPairCompleted(long id, bool paired, byte[] controlSecret, uint encryptionType)
		{
			if (paired)
			{
				// The new secret and encryption type are saved before Connected is called.
				StoredFp.ControlSecret = controlSecret;
				StoredFp.EncryptionType = encryptionType;
				FpScan.Instance.StoreFavorite(StoredFp);
				if (ConnectionState == GfpState.Connected)
				{
					Connected();
				}
			}
			else
			{
				// A failed pairing clears the stored secret to an empty array and saves it, then
				// raises NotPaired before the connection error.
				StoredFp.ControlSecret = new byte[0];
				FpScan.Instance.StoreFavorite(StoredFp);
				InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.NotPaired));
				ConnectionError();
			}
			NetworkScheduler.Complete(id);
		}

		private void EncryptionOnError(long id)
		{
			NetworkScheduler.Complete(id);
			ConnectionError();
		}

		private void HandleBledeviceException(BleErrorCode code, string message, CharacteristicCode characteristicCode)
		{
			// Exceptions on the Encryption, Gwt or Safety characteristics also try a device cache
			// refresh; every device exception ends in ConnectionError.
			if (characteristicCode == CharacteristicCode.Encryption || characteristicCode == CharacteristicCode.Gwt || characteristicCode == CharacteristicCode.Safety)
			{
				var refreshCash = BleDevice?.RefreshDeviceCache() ?? false;
				if (!refreshCash)
				{
					Logging.Log(this, $"{Component.Onbekend}", LogLevel.Error_1, $"{nameof(BleDevice.RefreshDeviceCache)} = {refreshCash}, {nameof(StoredFp.Uuid)} = {StoredFp.Uuid}, {nameof(BleDevice)} bestaat = {BleDevice != null}");
				}
			}

			Logging.Log(this, $"{Component.Onbekend}", LogLevel.Error_1, $"{code} {message}");
			ConnectionError();
		}

		private void InterfaceIdUpdated(uint interfaceId)
		{
			// A match continues to encryption exactly as InitBleDevice does without genericWt.
			if (StoredFp.InterfaceId == interfaceId)
			{
				encryption.Start();
				NetworkScheduler.RequestCallback(EncryptionSetup, SchedulerPriority.Prio_20, 50000);
			}
			else
			{
				var refreshCash = BleDevice?.RefreshDeviceCache() ?? false;
				if (!refreshCash)
				{
					Logging.Log(this, $"{Component.Onbekend}", LogLevel.Error_1, $"{nameof(BleDevice.RefreshDeviceCache)} = {refreshCash}, {nameof(StoredFp.Uuid)} = {StoredFp.Uuid}, {nameof(BleDevice)} bestaat = {BleDevice != null}");
				}
				// On a mismatch, for example stored 5 and read 6, the id 6 is stored, all known
				// fireplaces are saved and InterfaceIdMissmatch is raised, with no encryption
				// started. A later connect that reads 6 again goes on to encryption.
				StoredFp.InterfaceId = interfaceId;
				GfpStorage.SaveFireplace(FpScan.Instance.KnownFireplaces.Cast<Controllers.StoredFp>());
				var args = new ControllersErrorCodeEventArgs(ErrorCode.InterfaceIdMissmatch, "Het interface ID van de characteristic is anders dan de opgeslagen interface ID. De interface ID van de characteristic wordt opgeslagen en de gebruiker keert terug naar het scherm van de gekoppelde haarden, omdat de adapter cache van het apparaat is gereset.");
				InvokeOnError(args);
			}
		}
	}
}
