using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NorvaTro.Gfp
{
    /// <summary>
    /// Base of the bindable models and view models: raises PropertyChanged, and Start/Stop follow a
    /// page appearing and disappearing.
    /// </summary>
    public abstract class BindableModel : INotifyPropertyChanged
    {
        State state;

        public event PropertyChangedEventHandler PropertyChanged;

        public State State
        {
            get => state;
            protected set => OnPropertyChanged(value, ref state);
        }

        public virtual void Start() => State = State.Started;

        public virtual void Stop() => State = State.Stopped;

        protected virtual void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Handler for another object's PropertyChanged: passes the property name on as a change of
        /// this model.
        /// </summary>
        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => OnPropertyChanged(e.PropertyName);

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs.
        /// </summary>
        protected void OnPropertyChanged<T>(T value, ref T field, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
