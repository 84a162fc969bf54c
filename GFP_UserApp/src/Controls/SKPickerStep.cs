using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Base of the step pickers: one ring per step on an arc, each with the step's picture; the
    /// ring of StepValue is lit, and tapping a ring raises StepValueChanged with its step.
    /// </summary>
    internal abstract class SKPickerStep : SKControl
    {
        public static readonly BindableProperty StepValueProperty = BindableProperty.Create(nameof(StepValue), typeof(uint), typeof(SKPickerStep), 0u, propertyChanged: (b, o, n) => ((SKPickerStep)b).InvalidateSurface());

        protected SKPickerStep() : base(SKRect.Create(1, 1)) { }

        internal event EventHandler<uint> StepValueChanged;

        public uint StepValue
        {
            get => (uint)GetValue(StepValueProperty);
            set => SetValue(StepValueProperty, value);
        }

        /// <summary>
        /// The picture of each step, by step value.
        /// </summary>
        protected abstract string[] Pictures { get; }

        internal void Start()
        {
            PaintSurface += OnPaintSurface;
            Touch += OnTouch;
            EnableTouchEvents = true;
            InvalidateSurface();
        }

        internal void Stop()
        {
            EnableTouchEvents = false;
            PaintSurface -= OnPaintSurface;
            Touch -= OnTouch;
        }

        internal override void Paint(SKCanvas canvas)
        {
            base.Paint(canvas);

            var color = (IsEnabled ? ControlState.Normal : ControlState.Disabled).ToSKColor();

            for (var i = 0; i < Pictures.Length; i++)
            {
                var alpha = i == StepValue ? byte.MaxValue : ControlState.Focused.ToAlpha();
                var bounds = StepBounds(i);

                canvas.PaintCircle(bounds, color, alpha: alpha);
                canvas.PaintPicture(SKRect.Inflate(bounds, -0.2f * bounds.Width, -0.2f * bounds.Height), color, Pictures[i], alpha);
            }
        }

        /// <summary>
        /// The ring of a step: steps lie on an arc from the bottom left, over the top, to the bottom right.
        /// </summary>
        SKRect StepBounds(int step)
        {
            var side = Math.Min(SKBounds.Width, SKBounds.Height);
            var degrees = (0d, (double)Math.Max(1, Pictures.Length - 1)).ToAngle(step) * Math.PI / 180;
            var x = SKBounds.MidX + 0.33 * side * Math.Cos(degrees);
            var y = SKBounds.MidY + 0.33 * side * Math.Sin(degrees);

            return SKRect.Create((float)(x - 0.15 * side), (float)(y - 0.15 * side), 0.3f * side, 0.3f * side);
        }

        void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            e.Surface.Canvas.Clear();
            Paint(e.Surface.Canvas);
        }

        void OnTouch(object sender, SKTouchEventArgs e)
        {
            if (e.ActionType == SKTouchAction.Released && IsEnabled)
            {
                for (var i = 0; i < Pictures.Length; i++)
                {
                    if (e.Location.InCircle(StepBounds(i)))
                    {
                        StepValueChanged?.Invoke(this, (uint)i);
                    }
                }
            }

            e.Handled = true;
        }
    }
}
