using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Base of the SkiaSharp controls: paints itself on a given canvas, in bounds taken from its
    /// alignment on the page or from a ratio of the canvas, in the colour of its state.
    /// </summary>
    internal class SKControl : SKCanvasView
    {
        readonly Alignment alignment;

        readonly bool hasWideMargin;

        /// <summary>
        /// Fractions of the canvas; an empty ratio (and no alignment) leaves the bounds to the owner.
        /// </summary>
        readonly SKRect ratio;

        ControlState state;

        internal SKControl(Alignment alignment) : this(alignment, false, ControlState.Normal) { }

        internal SKControl(Alignment alignment, bool hasWideMargin, ControlState state)
        {
            this.alignment = alignment;
            this.hasWideMargin = hasWideMargin;
            State = state;
        }

        internal SKControl(SKRect ratio)
        {
            this.ratio = ratio;
            State = ControlState.Normal;
        }

        internal SKControl(SKRectI ratio) : this((SKRect)ratio) { }

        /// <summary>
        /// Name of the value or action the control stands for.
        /// </summary>
        internal string Name { get; set; }

        /// <summary>
        /// Position and size on the canvas, set by the last paint.
        /// </summary>
        internal SKRect SKBounds { get; set; }

        /// <summary>
        /// The state before the last change made by <see cref="UpdateColors"/>.
        /// </summary>
        internal ControlState PreviousState { get; private set; }

        /// <summary>
        /// The state of the control; it sets the colour the control is painted in.
        /// </summary>
        internal ControlState State
        {
            get => state;
            set
            {
                state = value;
                var color = value.ToSKColor();
                BackgroundColor = Color.FromRgba(color.Red, color.Green, color.Blue, color.Alpha);
            }
        }

        /// <summary>
        /// Change the state, keeping the one before; an unknown state becomes normal or disabled.
        /// </summary>
        /// <param name="isEnabled">Whether the control can be used, if no state is given.</param>
        /// <param name="state">The new state.</param>
        internal void UpdateColors(bool isEnabled = false, ControlState state = ControlState.Unknown)
        {
            if (state == ControlState.Unknown)
            {
                state = isEnabled ? ControlState.Normal : ControlState.Disabled;
            }

            if (state != State)
            {
                PreviousState = State;
                State = state;
            }
        }

        /// <summary>
        /// Whether a touch at the location hits the control; a plain control is not hit.
        /// </summary>
        internal virtual bool Click(SKPoint location) => false;

        /// <summary>
        /// Paint the control: this base places it on the canvas.
        /// </summary>
        /// <param name="canvas">The canvas to paint the control on.</param>
        internal virtual void Paint(SKCanvas canvas)
        {
            if (alignment != Alignment.Unknown)
            {
                SKBounds = canvas.Align(alignment, hasWideMargin);
            }
            else if (ratio != SKRect.Empty)
            {
                SKBounds = canvas.Align(ratio);
            }
        }
    }
}
