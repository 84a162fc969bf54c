/*
 * Wraps one controller value for UI binding and coordinates it with background reads and writes
 * through a small flag protocol. A UI edit stores the value, sets UpdateRequested and schedules
 * the write-request handler. The writer then calls Get, which switches the flags to in-progress,
 * and finally UpdateRequestComplete, which schedules another write if the UI changed the value in
 * the meantime. Values from the device enter through SetReceivedValue and are ignored while a
 * local write is pending. The static Gfp start and stop events resend pending writes or reset the
 * flags, and Dispose detaches from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Xamarin.Forms;

namespace NorvaTro.Gfp.Controllers
{
    public class GfpProperty<T> : BindableObject, IGfpProperty<T>, INotifyPropertyChanged, IDisposable
    {
        #region Private Fields
        /// <summary>
        /// When true, Bussy is always false, so received values are never held back and every UI
        /// edit schedules its own write request.
        /// </summary>
        readonly bool disableFlags;

        bool enabled;

        /// <summary>
        /// When true, stopping the controllers clears updateReceived, so a checked Get throws again
        /// until a fresh value arrives.
        /// </summary>
        readonly bool volitile;

        /// <summary>
        /// Set once any value has arrived from the device; Get with checkWriteBeforeRead requires
        /// it.
        /// </summary>
        bool updateReceived;

        T value;

        readonly object threadLock = new object();
        #endregion

        #region Public Properties
        public bool Available { get; internal set; }

        public T DefaultValue { get; internal set; }

        public bool Enabled
        {
            get => enabled;
            set
            {
                // SetValueDisabled must run before the field changes, because it compares the new
                // value with the current Enabled.
                SetValueDisabled(value);
                WhenChangedUpdateAndSignal(value, ref enabled, nameof(Enabled));
            }
        }

        /// <summary>
        /// For non-nullable value types such as GfpProperty&lt;bool&gt;, this is always true.
        /// </summary>
        public bool HasValue => value != null;

        public double Max { get; internal set; }

        public double Min { get; }

        public string Name { get; }

        public bool ReadOnly { get; internal set; }

        public T Value
        {
            get => value;
            set => SetValueFromUi(value);
        }

        public int Presizion { get; internal set; } = 1;
        #endregion

        #region Internal Properties
        internal bool UpdateRequested { get; private set; }

        internal bool UpdateInProgress { get; private set; }

        internal AccessLevel WriteAccess { get; }
        #endregion

        #region Protected Events
        protected event Func<T> OnGetValue;

        protected event Func<T, T> OnSetReceivedValue;

        protected event EventHandler<string> UpdateRequestProperty;

        protected event EventHandler<string> WriteRequestProperty;
        #endregion

        #region Protected Properties
        /// <summary>
        /// True from a UI edit until UpdateRequestComplete runs with no newer request. For example,
        /// after SetValueFromUi, Get swaps requested for in-progress, so Bussy stays true until the
        /// write completes.
        /// </summary>
        protected bool Bussy => !disableFlags && (UpdateRequested || UpdateInProgress);
        #endregion

        #region Constructors
        internal GfpProperty(string name)
        {
            Name = name;
        }

        internal GfpProperty(string name, EventHandler<string> writeRequest = null, EventHandler<string> updateRequest = null, double min = 0d, double max = 0d,
            AccessLevel writeAccess = AccessLevel.User, bool disableFlags = false, bool volitile = true,
            Func<T> onGetValue = null, Func<T, T> onSetReceivedValue = null, bool isEnabled = false) : this(name)
        {
            enabled = isEnabled;
            WriteRequestProperty = writeRequest;
            UpdateRequestProperty = updateRequest;
            Min = min;
            Max = max;
            WriteAccess = writeAccess;
            this.disableFlags = disableFlags;
            OnGetValue = onGetValue;
            OnSetReceivedValue = onSetReceivedValue;
            Available = true;
            this.volitile = volitile;

            // These static event subscriptions keep this instance reachable until Dispose removes
            // them.
            Gfp.OnDataControllersStarted += ControllerStarted;
            Gfp.OnDataControllersStopped += ControllerStopped;
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            return $"{Name}={Value} (min={Min}, max={Max}, WriteAcces={WriteAccess}, Request={UpdateRequested}, Updating={UpdateInProgress})";
        }

        public void Dispose()
        {
            Gfp.OnDataControllersStarted -= ControllerStarted;
            Gfp.OnDataControllersStopped -= ControllerStopped;

            WriteRequestProperty = null;
            UpdateRequestProperty = null;
            OnGetValue = null;
            OnSetReceivedValue = null;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// The writer calls this to take the value. Moving the flags from requested to in-progress
        /// lets a UI edit made during the write set UpdateRequested again, and
        /// UpdateRequestComplete acts on that. When OnGetValue is set, it supplies the returned
        /// value instead of the stored one. Throws NotSupportedException when nothing has been
        /// received yet and the check is on.
        /// </summary>
        internal T Get(bool checkWriteBeforeRead = true)
        {
            if (updateReceived || !checkWriteBeforeRead)
            {
                lock (threadLock)
                {
                    UpdateInProgress = true;
                    UpdateRequested = false;
                }

                if (OnGetValue != null)
                {
                    return OnGetValue.Invoke();
                }

                return Value;
            }

            throw new NotSupportedException(Name + "\n\nCannot write value before it's read.");
        }

        internal void SetPrivateValue(T newvalue)
        {
            lock (threadLock)
            {
                value = newvalue;
            }
        }

        /// <summary>
        /// Marks the value as received even when it is then dropped, so Get works after the first
        /// arrival.
        /// </summary>
        internal void SetReceivedValue(T value, bool enabled = true)
        {
            lock (threadLock)
            {
                updateReceived = true;
            }

            // A pending or running local write takes priority: the incoming value is discarded so
            // it cannot overwrite the user's edit before that edit is sent.
            if (Bussy)
            {
                return;
            }

            if (OnSetReceivedValue != null)
            {
                value = OnSetReceivedValue.Invoke(value);
            }

            // Enabled is updated before the value comparison, so an enable change is signalled
            // even when the value itself is unchanged.
            WhenChangedUpdateAndSignal(enabled, ref this.enabled, nameof(Enabled));

            if (EqualityComparer<T>.Default.Equals(Value, value))
            {
                return;
            }

            SetPrivateValue(value);

            UpdateRequestProperty?.Invoke(this, Name);

            // Property-changed events are marshalled to the main thread for bound UI.
            Device.BeginInvokeOnMainThread(() =>
            {
                OnPropertyChanged(nameof(HasValue));
                OnPropertyChanged(nameof(Value));
            });
        }

        /// <summary>
        /// Ends a write. If the UI changed the value after Get, UpdateRequested is set again and
        /// another write is scheduled, so the later edit is not lost.
        /// </summary>
        internal void UpdateRequestComplete()
        {
            lock (threadLock)
            {
                UpdateInProgress = false;

                if (UpdateRequested)
                {
                    Shared.ScheduledAction(() => WriteRequestProperty?.Invoke(this, Name));
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Resends the write for an edit still flagged as requested or in progress, such as one
        /// made while the controllers were stopped.
        /// </summary>
        void ControllerStarted(object sender, System.EventArgs arg)
        {
            if (Bussy)
            {
                WriteRequestProperty?.Invoke(this, Name);
            }
        }

        /// <summary>
        /// Drops any pending or running write state, so the next start does not resend it.
        /// </summary>
        void ControllerStopped(object sender, System.EventArgs arg)
        {
            lock (threadLock)
            {
                UpdateInProgress = false;
                UpdateRequested = false;

                if (volitile)
                {
                    updateReceived = false;
                }
            }
        }

        /// <summary>
        /// Generic so it can serve the bool Enabled field; it stores the value and notifies only
        /// when the value actually changed.
        /// </summary>
        void WhenChangedUpdateAndSignal<TBool>(TBool input, ref TBool output, string propertyName)
        {
            if (EqualityComparer<TBool>.Default.Equals(input, output))
            {
                return;
            }

            output = input;

            UpdateRequestProperty?.Invoke(this, Name);

            Device.BeginInvokeOnMainThread(() => OnPropertyChanged(propertyName));
        }

        /// <summary>
        /// Enabling resets the value to DefaultValue; in either direction a write is requested
        /// unless one is already pending. Value changed is raised because the visible value may
        /// have changed.
        /// </summary>
        void SetValueDisabled(bool enable)
        {
            if (enable == Enabled)
            {
                return;
            }

            if (enable)
            {
                SetPrivateValue(DefaultValue);
            }

            if (!Bussy)
            {
                WriteRequestProperty?.Invoke(this, Name);
            }

            Device.BeginInvokeOnMainThread(() => OnPropertyChanged(nameof(Value)));
        }

        void SetValueFromUi(T newValue)
        {
            // ReadOnly properties silently ignore UI edits.
            if (EqualityComparer<T>.Default.Equals(newValue, value) || ReadOnly)
            {
                return;
            }

            T limited;

            // Type tests pick the SetProperty overload for double?, int? and string; other types
            // use the generic one. The overload's result, not newValue, is what gets stored.
            if ((object)this is GfpProperty<double?> doubleProperty)
            {
                limited = (T)(object)doubleProperty.SetProperty((object)newValue as double?);
            }
            else if ((object)this is GfpProperty<int?> intProperty)
            {
                limited = (T)(object)intProperty.SetProperty((object)newValue as int?);
            }
            else if ((object)this is GfpProperty<string> stringProperty)
            {
                limited = (T)(object)stringProperty.SetProperty((object)newValue as string);
            }
            else
            {
                limited = this.SetProperty(newValue);
            }

            if (!EqualityComparer<T>.Default.Equals(value, limited))
            {
                lock (threadLock)
                {
                    // Bussy is read before UpdateRequested is set, because setting it makes Bussy
                    // true. If a write is already pending or running, only the flag is set, and
                    // UpdateRequestComplete schedules the next write.
                    bool bussy = Bussy;

                    value = limited;
                    UpdateRequested = true;

                    if (!bussy)
                    {
                        Shared.ScheduledAction(() => WriteRequestProperty?.Invoke(this, Name));
                    }
                }
            }

            // Value changed is raised even when the stored value did not change, so a bound
            // control showing a rejected edit reads the stored value back.
            UpdateRequestProperty?.Invoke(this, Name);

            Device.BeginInvokeOnMainThread(() => OnPropertyChanged(nameof(Value)));
        }
        #endregion
    }
}
