using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// A button that shows an embedded picture (see Shared.PaintPicture), with its own opacity,
    /// an optional shadow or glow, turned about the big circle's centre by a gap angle.
    /// </summary>
    internal class SKImageButton : SKButton
    {
        readonly double gap;

        readonly bool mirror;

        readonly bool shadow;

        bool isGlowing;

        /// <param name="alignment">The page position of the button.</param>
        /// <param name="resourcePath">The picture.</param>
        /// <param name="gap">Angle, in degrees, to turn the button about the big circle's centre.</param>
        /// <param name="shadow">Whether the picture casts a faint shadow.</param>
        /// <param name="imageAlpha">The opacity of the picture.</param>
        internal SKImageButton(Alignment alignment, string resourcePath = null, double gap = 0, bool shadow = true, byte imageAlpha = byte.MaxValue) : base(alignment, false)
        {
            ResourcePath = resourcePath;
            Alpha = imageAlpha;
            this.gap = gap;
            this.shadow = shadow;
        }

        /// <param name="ratio">The position of the button, in fractions of the canvas.</param>
        /// <param name="resourcePath">The picture.</param>
        /// <param name="mirror">Whether the colours are mirrored: the picture in the base colour, for a button on a bar of the state colour.</param>
        internal SKImageButton(SKRect ratio, string resourcePath = null, bool mirror = true) : base(ratio)
        {
            ResourcePath = resourcePath;
            this.mirror = mirror;
        }

        /// <summary>
        /// The opacity of the picture.
        /// </summary>
        internal byte Alpha { get; set; } = byte.MaxValue;

        internal string ResourcePath { get; set; }

        /// <summary>
        /// Set the opacity of the picture from a value in a range.
        /// </summary>
        internal void CalculateAlpha(double min, double max, double value) => Alpha = (min, max).ToAlpha(value);

        /// <summary>
        /// Whether the picture glows, to mark the button as the chosen one.
        /// </summary>
        internal void Glow(bool isGlowing) => this.isGlowing = isGlowing;

        internal override void Paint(SKCanvas canvas)
        {
            base.Paint(canvas);

            if (gap != 0)
            {
                SKBounds = Rotate(canvas, SKBounds, gap);
            }

            if (string.IsNullOrEmpty(ResourcePath))
            {
                return;
            }

            var color = mirror ? ControlState.Disabled.ToSKColor() : BackgroundColor.ToSKColor();
            var alpha = System.Math.Min(Alpha, State.ToAlpha());
            var glow = isGlowing ? byte.MaxValue : shadow ? ControlState.Disabled.ToAlpha() : (byte)0;

            canvas.PaintPicture(SKBounds, color, ResourcePath, alpha, glow);
        }
    }
}
