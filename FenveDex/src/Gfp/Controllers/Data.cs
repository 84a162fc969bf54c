using System;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Interfaces;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Controllers
{
    /// <summary>
    /// Base of the data controllers: Start, Stop and Refresh run the controller's own
    /// Start/Stop/RefreshController, State follows them, and errors are passed on through OnError.
    /// </summary>
    public abstract class Data : Notify
    {
        State state;

        public event EventHandler<ControllersErrorCodeEventArgs> OnError;

        public State State => state;

        public void Start() => StartController();

        public void Stop() => StopController();

        public void Refresh() => RefreshController();

        protected void SetState(State newState)
        {
            Logging.Log(this, $"{nameof(State)} {state} -> {newState}");
            SetAndNotifyProperty(ref state, newState, nameof(State));
        }

        protected virtual void StartController() => SetState(State.Running);

        protected virtual void StopController() => SetState(State.Stopped);

        protected virtual void RefreshController()
        {
            Logging.Log(this, $"{nameof(RefreshController)} {nameof(State)} {State}");
        }

        /// <summary>
        /// Handler for a property's write event: the named property has a value to send, so the
        /// controller's UpdateRequest does the work.
        /// </summary>
        protected void WriteRequest(object sender, string name) => UpdateRequest(name);

        /// <summary>
        /// Handler for FenveDex.OnUpdateConfigurationRequest, passed on to the controller.
        /// </summary>
        internal void UpdateConfiguration(object sender, UpdateConfigurationRequest e) => UpdateConfigurationRequested(sender, e);

        protected virtual void UpdateConfigurationRequested(object sender, UpdateConfigurationRequest e)
        {
            Logging.Log(this, $"{nameof(UpdateConfigurationRequested)} {nameof(e.IsDealerOrHigher)} {e.IsDealerOrHigher}");
        }

        /// <summary>
        /// Called after the device link is gone; the base holds no device subscriptions, so it
        /// only logs. Returns 0 when done.
        /// </summary>
        internal virtual int OnDisconnected()
        {
            Logging.Log(this, nameof(OnDisconnected));
            return 0;
        }

        /// <summary>
        /// Raises OnError at once, on the caller's thread.
        /// </summary>
        internal void SetError(ControllersErrorCodeEventArgs e)
        {
            OnError?.Invoke(this, e);
        }

        /// <summary>
        /// Raises OnError on the main thread.
        /// </summary>
        protected void InvokeOnError(ControllersErrorCodeEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => OnError?.Invoke(this, e));
        }
    }
}
