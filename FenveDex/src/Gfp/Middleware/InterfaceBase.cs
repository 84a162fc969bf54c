using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// Bindable base of the middleware interface classes: every assignment of a property raises
    /// PropertyChanged with its name, and so does every change inside an assigned value that
    /// notifies itself (a GfpProperty the controllers hand in), so a bound screen follows both.
    /// </summary>
    public abstract class InterfaceBase : INotifyPropertyChanged
    {
        readonly Dictionary<INotifyPropertyChanged, string> forwarded = new Dictionary<INotifyPropertyChanged, string>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property, e.g. after a controller changed a value
        /// this class reads through.
        /// </summary>
        public virtual void NotifyProperty(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (field is INotifyPropertyChanged previous)
            {
                previous.PropertyChanged -= OnValueChanged;
                forwarded.Remove(previous);
            }

            field = value;

            if (value is INotifyPropertyChanged current)
            {
                forwarded[current] = propertyName;
                current.PropertyChanged += OnValueChanged;
            }

            NotifyProperty(propertyName);
        }

        /// <summary>
        /// Gives every value back the start value a new instance has and lets go of the values the
        /// last controllers handed in; the subscribers stay.
        /// </summary>
        internal void Reset()
        {
            foreach (var value in forwarded.Keys)
            {
                value.PropertyChanged -= OnValueChanged;
            }

            forwarded.Clear();
            var fresh = Activator.CreateInstance(GetType());
            foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                field.SetValue(this, field.GetValue(fresh));
            }
        }

        void OnValueChanged(object sender, PropertyChangedEventArgs e) => NotifyProperty(forwarded[(INotifyPropertyChanged)sender]);
    }
}
