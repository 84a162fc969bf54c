using System;

namespace NorvaTro.Gfp.Droid
{
    /// <summary>
    /// Extension helpers for raising events with a fixed sender and arguments.
    /// </summary>
    static class Shared
    {
        /// <summary>Invokes an event. Use this for always-subscribed events to prevent null reference exceptions.</summary>
        /// <param name="handler">Event to invoke</param>
        /// <param name="e">Event arguments. If null, empty event arguments will be used.</param>
        /// <example>
        /// EventHandler SomeEvent;
        ///
        /// protected virtual void OnSomeEvent(EventArgs e)
        /// {
        ///     this.SomeEvent.Invoke(e);
        /// }
        /// </example>
        internal static void Invoke(this EventHandler handler, EventArgs e = null)
        {
            // The handler must not be null. Calling this on an unsubscribed event throws
            // NullReferenceException. The sender is the target of the last delegate, which is null
            // for static handlers.
            handler.Invoke(handler.Target, e ?? EventArgs.Empty);
        }

        /// <summary>Invokes a generic event. Use this for always-subscribed events to prevent null reference
        /// exceptions.</summary>
        /// <typeparam name="T">Event arguments to use</typeparam>
        /// <param name="handler">Event to invoke</param>
        /// <param name="e">Event arguments</param>
        /// <example>
        /// EventHandler&lt;TemperatureEventArgs&gt; TestTemperatureChanged;
        ///
        ///public virtual void OnTestTemperatureChanged(TemperatureEventArgs e)
        ///{
        ///    this.TestTemperatureChanged.Invoke(e);
        ///}
        /// </example>
        internal static void Invoke<T>(this EventHandler<T> handler, T e)
        {
            // Same rule as above: the handler must be non-null, and e is passed through unchanged,
            // even if it is null.
            handler.Invoke(handler.Target, e);
        }
    }
}
