namespace NorvaTro.Gfp.EventArguments
{
    /// <summary>
    /// A value added to or removed from a list.
    /// </summary>
    public class UpdateActionEventArgs<T> : System.EventArgs
    {
        public UpdateActionEventArgs(T value, UpdateAction action)
        {
            Value = value;
            Action = action;
        }

        public T Value { get; }

        public UpdateAction Action { get; }
    }
}
