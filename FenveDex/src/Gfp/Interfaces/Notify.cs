using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// Bindable, disposable base of the controllers: raises PropertyChanged and disposes what was
    /// registered with AddDisposables.
    /// </summary>
    public abstract class Notify : INotifyPropertyChanged, IDisposable
    {
        readonly List<IDisposable> disposables = new List<IDisposable>();

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool dispose)
        {
            if (!dispose)
            {
                return;
            }

            foreach (IDisposable disposable in disposables)
            {
                disposable?.Dispose();
            }

            disposables.Clear();
        }

        /// <summary>
        /// Registered objects are disposed together with this one; null entries are skipped then.
        /// </summary>
        protected void AddDisposables(params IDisposable[] items) => disposables.AddRange(items);

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Raises PropertyChanged for the named property on the main thread, for values the UI
        /// has to read again.
        /// </summary>
        protected void UpdatePropertyOnUi(string propertyName) =>
            Device.BeginInvokeOnMainThread(() => NotifyPropertyChanged(propertyName));

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs; returns true then.
        /// </summary>
        protected bool SetAndNotifyProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Handler for a property's update event: the named property of this object has changed.
        /// </summary>
        protected void UpdateRequest(object sender, string name) => NotifyPropertyChanged(name);

        /// <summary>
        /// Work requested for the named item (a write, a read or a command); subclasses act on the
        /// names they know.
        /// </summary>
        protected virtual void UpdateRequest(string name)
        {
            Logging.Log(this, $"{nameof(UpdateRequest)} {name}");
        }
    }
}
