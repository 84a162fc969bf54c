using SkiaSharp;
using SkiaSharp.Extended.Svg;
using SkiaSharp.Views.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.Gfp.Design;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Additional extension methods for the HMI project.
    /// </summary>
    public static class Shared
    {
        /// <summary>
        /// Constraint to center the component on x-axis.
        /// </summary>
        public static Constraint LayoutSquareCenterX = Constraint.RelativeToParent((layout) => layout.Width < layout.Height ? 0 : 0.5 * layout.Width - 0.5 * layout.Height);

        /// <summary>
        /// Constraint to center the component on y-axis.
        /// </summary>
        public static Constraint LayoutSquareCenterY = Constraint.RelativeToParent((layout) => layout.Width < layout.Height ? 0.5 * layout.Height - 0.5 * layout.Width : 0);

        /// <summary>
        /// Constraint to display the component square.
        /// </summary>
        public static Constraint LayoutSquareSide = Constraint.RelativeToParent((layout) => layout.Width < layout.Height ? layout.Width : layout.Height);

        const string FONT_BASE_FILENAME = "Roboto-Regular.ttf";

        /// <summary>
        /// Relative margin of the component.
        /// </summary>
        const double margin = 0.05;

        /// <summary>
        /// Maximum alpha to indicate the control.
        /// </summary>
        const byte maxAlpha = 160;

        /// <summary>
        /// Medium alpha to indicate a value within a range.
        /// </summary>
        const byte mediumAlpha = 96;

        /// <summary>
        /// Minimum alpha to indicate the control when it's disabled.
        /// </summary>
        const byte minAlpha = 48;

        /// <summary>
        /// Relative rotary depth of the component.
        /// </summary>
        const double rotary = 0.36538461538461536;

        /// <summary>
        /// Gap between start and stop angle of thermostat.
        /// </summary>
        internal const double AngleGap = 32.72727272727273;

        /// <summary>
        /// Conversion system to convert relative to absolute.
        /// </summary>
        internal const double Degrees = 360;

        /// <summary>
        /// Primary ratio to define the size of the canvas.
        /// </summary>
        internal const double Ratio = 24;

        /// <summary>
        /// Align the object, to the widest side.
        /// </summary>
        /// <param name="canvas">The canvas to align the object on.</param>
        /// <param name="ratio">The ratio that is required to align the control.</param>
        /// <returns>The ratio translated to align the object on the canvas.</returns>
        internal static SKRect Align(this SKCanvas canvas, SKRect ratio)
        {
            // Each field of ratio is a fraction of the clip bounds, so a ratio of (0.5, 0, 0.5, 1)
            // on a 400x800 canvas gives (200, 0, 200, 800).
            return SKRect.Create(
                ratio.Left * canvas.LocalClipBounds.Width,
                ratio.Top * canvas.LocalClipBounds.Height,
                ratio.Width * canvas.LocalClipBounds.Width,
                ratio.Height * canvas.LocalClipBounds.Height
            );
        }

        /// <summary>
        /// Align the object, to the middle of the page.
        /// </summary>
        /// <param name="canvas">The canvas to align the object on.</param>
        /// <param name="alignment">The type of control to align the canvas for.</param>
        /// <param name="hasWideMargin">Whether or not it has a wider top margin, even though it has a smaller height than width.</param>
        /// <returns>The ratio translated to align the object on the canvas.</returns>
        internal static SKRect Align(this SKCanvas canvas, Alignment alignment, bool hasWideMargin = false)
        {
            // Get the size of the page, where for every component more functionality is already aligned.

            var width = canvas.LocalClipBounds.Width;
            var height = canvas.LocalClipBounds.Height;

            // Calculate offset and margin.

            var footerFactor = NorvaTro.Gfp.Hmi.Shared.VerticalFactor * height;
            // This is half of the height left above the footer, as a fraction of the page. For
            // example, a VerticalFactor of 0.2 gives 0.4, so the dial centre sits at 40% of the
            // height.
            var margin = -0.5 * NorvaTro.Gfp.Hmi.Shared.VerticalFactor + 0.5;

            // Calculate the radius of the control.

            var minRadius = 0.4 / 1.3653846153846154;

            // With a wide margin the side radius shrinks by the same 1.365 factor used for the top
            // radius.
            var sideRadius = hasWideMargin ? minRadius * width : 0.4 * width;
            var topRadius = (margin - Shared.margin) / 1.3653846153846154 * height;

            // Taking the smaller radius keeps the dial inside both the width limit and the height
            // limit.
            var radius = Math.Min(sideRadius, topRadius);

            // Calculate the points for the control.

            var pointOneY = margin * height;
            // pointOneY is the dial centre, so pointTwoY is the dial's bottom edge and pointSixY
            // its top edge.
            var pointTwoY = pointOneY + radius;

            // ...and other controls.

            var pointThreeY = (height - footerFactor - pointTwoY) / 3 * 2;
            var pointFiveY = pointThreeY + pointTwoY;
            var pointSixY = pointOneY - radius;

            switch (alignment)
            {
                case Alignment.Big:
                case Alignment.BigTwo:
                case Alignment.BigFive:

                    // A square of side 2 * radius with its top at pointSixY, so its centre lands
                    // on pointOneY.
                    return SKRect.Create(
                        (float)(0.5 * width - radius),
                        (float)pointSixY,
                        (float)(2 * radius),
                        (float)(2 * radius)
                    );

                case Alignment.BigButton:

                    return SKRect.Create(
                        (float)(0.5 * width - 0.5 * radius),
                        (float)(0.5 * radius + pointSixY),
                        (float)radius,
                        (float)radius
                    );

                case Alignment.BigImage:

                    return SKRect.Create(
                        (float)(0.5 * width - 0.75 * radius),
                        (float)(0.25 * radius + pointSixY),
                        (float)(1.5 * radius),
                        (float)(1.5 * radius)
                    );

                // A zero-size rect serves as an anchor point for PaintText, which centres on Left
                // and uses Top as the baseline reference.
                case Alignment.BigText:

                    return SKRect.Create(
                        0.5f * width,
                        (float)(pointSixY + radius),
                        0,
                        0
                    );

                case Alignment.Button:

                    return SKRect.Create(
                        0.825f * width,
                        (float)(-0.2 * footerFactor + pointFiveY),
                        0.1f * width,
                        (float)(0.4 * footerFactor));

                case Alignment.ErrorLevelIndicator:

                    return SKRect.Create(
                        (float)(0.12 * width),
                        (float)(-0.04375 * height + pointThreeY),
                        0.1f * width,
                        (float)(0.0875 * height));

                case Alignment.Footer:

                    return SKRect.Create(0f, (float)(height - footerFactor), width, (float)footerFactor);

                case Alignment.Image:

                    return SKRect.Create(
                        0.725f * width,
                        (float)(-0.2 * footerFactor + pointThreeY),
                        0.1f * width,
                        (float)(0.4 * footerFactor));

                case Alignment.Medium:

                    radius *= 0.5;

                    return SKRect.Create(
                        (float)(0.5 * width - radius),
                        (float)(pointOneY - radius),
                        (float)(2 * radius),
                        (float)(2 * radius)
                    );

                case Alignment.Name:

                    return SKRect.Create(0.5f * width, (float)pointFiveY, 0, 0);

                case Alignment.Small:

                    // The small circle is the big radius scaled by rotary and centred on the big
                    // dial's top edge (pointSixY).
                    radius *= rotary;

                    return SKRect.Create(
                        (float)(0.5 * width - radius),
                        (float)(pointSixY - radius),
                        (float)(2 * radius),
                        (float)(2 * radius)
                    );

                case Alignment.SmallButton:

                    radius *= rotary;

                    return SKRect.Create(
                        (float)(0.5 * width - 0.5 * radius),
                        (float)(-0.5 * radius + pointSixY),
                        (float)radius,
                        (float)radius
                    );

                case Alignment.SmallButtonThermostat:

                    radius *= 0.6394230769230769;

                    return SKRect.Create(
                        (float)(0.5 * width - 0.5 * radius),
                        (float)(-0.5 * radius + pointSixY),
                        (float)radius,
                        (float)radius
                    );

                case Alignment.Temperature:

                    return SKRect.Create(0.88f * width, (float)pointThreeY, 0, 0);
            }

            // Unknown, and any alignment not listed, yields an empty rect at the origin.
            return default(SKRect);
        }

        /// <summary>
        /// Calculate the length of a range in an alignment.
        /// </summary>
        /// <param name="max">The value of the space to calculate the ranges for.</param>
        /// <param name="rows">The amount of rows to display them in.</param>
        /// <returns>A range.</returns>
        internal static double DynamicRange(this int max, int rows)
        {
            // Retrieve a delta at which the value stops getting rounded, by increasing it by 0.5 until its 
            // height times the amount of rows isn't big enough anymore.

            var height = 0.0;
            // This gives the smallest multiple of 0.5 whose product with rows reaches max. For
            // example, max 7 and rows 3 give 2.5. The loop runs at least once, so max <= 0 gives
            // 0.5. rows must be positive when max is positive, or the loop never ends.
            double current;
            do
            {
                current = (height += 0.5) * rows;
            }
            while (current < max);

            return height;
        }

        /// <summary>
        /// Amount of bits turned on in an 64 bit unsigned integer.
        /// </summary>
        /// <param name="flags">64 bit unsigned integer to count.</param>
        /// <returns>Amount of flags.</returns>
        internal static int FlagsCount(this long flags)
        {
            int count = 0;

            // Each pass clears the lowest set bit, so 0b1011 takes 3 passes. A negative value has
            // its sign bit set and fails the test, so it counts 0.
            while (0 < flags)
            {
                flags &= flags - 1;
                count++;
            }

            return count;
        }

        /// <summary>
        /// Calculate the thermostat angle to a value.
        /// </summary>
        /// <param name="range">The range to calculate the angle for.</param>
        /// <param name="value">The value to retrieve a relative angle from the range for.</param>
        /// <param name="step">Step to snap the value to.</param>
        /// <returns>An absolute angle.</returns>
        internal static double FromAngle(this (double, double) range, double value, double step)
        {
            // Calculate the angle, in degrees, from the value within the provided range.

            value = ((-AngleGap) + value.FromAngle()) / (Degrees - 2 * AngleGap) * range.Sum() + range.Item1;

            // A step of 0 skips snapping and returns the raw value.
            if (step == 0)
            {
                return value;
            }

            // Round the value to the nearest step.

            var half = 0.5 * step;
            // The modulo is taken from zero, not from range.Item1, so snapping lands on multiples
            // of step. A remainder of exactly half rounds up. For example, with step 0.5, 21.3
            // becomes 21.5.
            var modulo = value % step;
            value -= modulo < half ? modulo : modulo - step;

            return value;
        }

        /// <summary>
        /// Determine whether or not the provided point falls within the requested bounds.
        /// </summary>
        /// <param name="location">The point to retrieve the location of within the provided bounds for.</param>
        /// <param name="rect">The bounds to check the location against.</param>
        /// <returns>Whether or not the point falls within the requested bounds.</returns>
        internal static bool InCircle(this SKPoint location, SKRect rect)
        {
            // The test is strict and uses only the height as diameter, so rect is assumed square
            // and points on the edge count as outside.
            return Math.Pow(location.X - rect.MidX, 2.0) + Math.Pow(location.Y - rect.MidY, 2.0) < Math.Pow(0.5 * rect.Height, 2.0);
        }

        /// <summary>
        /// Determine whether or not the provided point falls within the requested bounds.
        /// </summary>
        /// <param name="location">The point to determine the position for.</param>
        /// <param name="rect">The bounds to check the point against.</param>
        /// <returns>Whether or not the point falls within the requested bounds.</returns>
        internal static bool InSquare(this SKPoint location, SKRect rect)
        {
            // All comparisons are strict, so points on the border are excluded.
            var inX = rect.Left < location.X && location.X < rect.Left + rect.Width;
            var inY = rect.Top < location.Y && location.Y < rect.Top + rect.Height;

            return inX && inY;
        }

        /// <summary>
        /// Paint a partial circle, to basically paint a filled circle that is rotated by an angle.
        /// </summary>
        /// <param name="canvas">The canvas to paint the arc on.</param>
        /// <param name="rect">The dimensions and position to paint the arc on.</param>
        /// <param name="color">The color of the arc.</param>
        /// <param name="alpha">The opacity of the arc.</param>
        /// <param name="angle">The angle to rotate the circle by.</param>
        /// <param name="pivot">The point that the circle is rotated by.</param>
        /// <param name="ratio">How thick the arc should be.</param>
        /// <param name="fill">Whether the circle should also be filled out.</param>
        /// <returns>The dimensions and position of the arc, to determine interaction availability.</returns>
        internal static SKRect PaintCircle(this SKCanvas canvas, SKRect rect, SKColor color, double angle = 0, SKPoint pivot = default, bool fill = false, byte alpha = 255, double ratio = 0.5)
        {
            // Calculate the center point for the circle.

            var circleMatrix = SKMatrix.CreateRotationDegrees((float)angle, pivot.X, pivot.Y);

            // The centre is rotated around pivot, which defaults to the canvas origin, while the
            // radius is unchanged.
            var circlePoint = new SKPoint(
                rect.MidX,
                rect.MidY
            );

            var circleCenter = circleMatrix.MapPoint(circlePoint);

            // Calculate the radius for the circle.

            var radius = 0.5f * rect.Height;

            // SrcIn keeps coverage but replaces colour and alpha with the given values. The stroke
            // width is canvas width / 24 * ratio, so 480 px at 0.5 gives 10 px.
            var paint = new SKPaint()
            {
                ColorFilter = SKColorFilter.CreateBlendMode(color.WithAlpha(alpha), SKBlendMode.SrcIn),
                IsAntialias = true,
                StrokeWidth = (float)(canvas.LocalClipBounds.Width / Ratio * ratio),
                Style = fill ? SKPaintStyle.StrokeAndFill : SKPaintStyle.Stroke
            };

            // Draw the colored circle.

            canvas.DrawCircle(circleCenter, radius, paint);

            // Return the dimensions and position of the bounds.

            return SKRect.Create(circleCenter.X - radius, circleCenter.Y - radius, 2 * radius, 2 * radius);
        }

        /// <summary>
        /// Paint a partial circle, to basically paint a filled circle that is rotated by an angle.
        /// </summary>
        /// <param name="canvas">The canvas to paint the arc on.</param>
        /// <param name="rect">The dimensions and position to paint the arc on.</param>
        /// <param name="color">The color of the arc.</param>
        /// <param name="startAngle">The angle to start rotating the circle at.</param>
        /// <param name="sweepAngle">The angle to rotate the circle with.</param>
        /// <param name="ratio">How thick the arc should be.</param>
        /// <param name="fill">Whether the circle should also be filled out.</param>
        internal static void PaintCircle(this SKCanvas canvas, SKRect rect, SKColor color, double startAngle, double sweepAngle, bool fill = false, double ratio = 0.5)
        {
            // Retrieve the bounds of the slider.

            var width = Math.Max(rect.Width, rect.Height);

            // The oval is a square of the larger side anchored at the top-left, so a non-square
            // rect grows right or down rather than staying centred.
            var bounds = SKRect.Create(
                rect.Left,
                rect.Top,
                width,
                width
            );

            // Draw the circle.

            var path = new SKPath();

            // Skia angles are in degrees, measured clockwise from the 3 o'clock direction.
            path.AddArc(bounds, (float)startAngle, (float)sweepAngle);

            var paint = new SKPaint()
            {
                Color = color,
                IsAntialias = true,
                StrokeCap = SKStrokeCap.Round,
                StrokeWidth = (float)(canvas.LocalClipBounds.Width / Ratio * ratio),
                Style = fill ? SKPaintStyle.StrokeAndFill : SKPaintStyle.Stroke
            };

            canvas.DrawPath(path, paint);
        }

        /// <summary>
        /// Paint a line to connect two given points.
        /// </summary>
        /// <param name="canvas">The canvas to paint the line on.</param>
        /// <param name="from">The point to connect to the second one.</param>
        /// <param name="to">The point to connect to the first one.</param>
        /// <param name="color">The color of the line.</param>
        /// <param name="ratio">How thick the line should be.</param>
        internal static void PaintLine(this SKCanvas canvas, SKPoint from, SKPoint to, SKColor color, double ratio = 0.25)
        {
            // Draw the line.

            var paint = new SKPaint()
            {
                Color = color,
                IsAntialias = true,
                StrokeCap = SKStrokeCap.Round,
                StrokeWidth = (float)(canvas.LocalClipBounds.Width / Ratio * ratio)
            };

            canvas.DrawLine(from, to, paint);
        }

        /// <summary>
        /// Paint a picture on a canvas.
        /// </summary>
        /// <param name="canvas">The canvas to paint the picture on.</param>
        /// <param name="rect">The rect to paint the picture on.</param>
        /// <param name="color">The color to paint the picture in.</param>
        /// <param name="resourcePath">The resource path to open.</param>
        /// <param name="alpha">The opacity of the image.</param>
        /// <param name="glow">The opacity of the border glow of the image.</param>
        internal static void PaintPicture(this SKCanvas canvas, SKRect rect, SKColor color, string resourcePath, byte alpha = 255, byte glow = 0)
        {
            var transform = SKMatrix.CreateIdentity();

            // Draw the image.

            var min = Math.Min(rect.Width, rect.Height);

            // These offsets centre a square of side min inside rect along its longer axis.
            var width = min < rect.Width ? 0.5f * rect.Width - 0.5f * min : 0;
            var height = min < rect.Height ? 0.5f * rect.Height - 0.5f * min : 0;

            var adapt = SKMatrix.CreateTranslation(width + rect.Left, height + rect.Top);

            var resourceName = NorvaTro.Gfp.Hmi.Shared.ParseResource(resourcePath);

            // A missing resource throws before any stream is opened.
            if (Application.Assembly?.GetManifestResourceNames().Contains(resourceName) != true)
            {
                throw new System.IO.FileNotFoundException();
            }

            using (var stream = Application.Assembly?.GetManifestResourceStream(resourceName))
            {
                var paint = new SKPaint();

                if (resourceName.EndsWith(".svg"))
                {
                    var svg = new SKSvg();
                    var picture = svg.Load(stream);

                    var scale = SKMatrix.CreateScale(
                        min / picture.CullRect.Width,
                        min / picture.CullRect.Height
                    );

                    // The scale must precede the translation, otherwise the offset would also be
                    // scaled.
                    transform = transform.PostConcat(scale);
                    transform = transform.PostConcat(adapt);

                    paint.ColorFilter = SKColorFilter.CreateBlendMode(color.WithAlpha(alpha), SKBlendMode.SrcIn);
                    paint.ImageFilter = SKImageFilter.CreateDropShadow(0, 0, 8, 8, color.WithAlpha(glow));

                    canvas.DrawPicture(picture, ref transform, paint);
                }
                else if (resourceName.EndsWith(".png"))
                {
                    // A PNG is stretched to the full rect, with no centring, colour or glow
                    // applied.
                    var bitmap = SKBitmap.Decode(stream);

                    canvas.DrawBitmap(bitmap, rect, paint);
                }
                else
                {
                    // Any other extension is only logged, and nothing is drawn.
                    Logging.Log(resourceName, Project.ID, (uint)Design.Component.Onbekend, $"{Design.Component.Onbekend}", LogLevel.Error, $"resourceName '{resourceName}' wordt niet ondersteund.");
                }
            }                
        }

        /// <summary>
        /// Paint a filled rectangle on a canvas.
        /// </summary>
        /// <param name="canvas">The canvas to paint the rectangle on.</param>
        /// <param name="rect">The bounds and position of the rectangle.</param>
        /// <param name="color">The color of the rectangle.</param>
        internal static void PaintRectangle(this SKCanvas canvas, SKRect rect, SKColor color)
        {
            var paint = new SKPaint()
            {
                Color = color,
                IsAntialias = true
            };

            canvas.DrawRect(rect, paint);
        }

        static SKTypeface skPaintTypeFace = null;

        /// <summary>
        /// Returns 0 on success and -1 on failure. On failure the typeface stays null, so text uses
        /// the SKPaint default typeface.
        /// </summary>
        internal static async Task<int> SetSKPaintTypefaceAsync()
        {
            try
            {
                if (Device.RuntimePlatform == Device.UWP)
                {
                    skPaintTypeFace = SKTypeface.FromFile($@"Assets\Fonts\{FONT_BASE_FILENAME}");
                }
                else
                {
                    using (var stream = await FileSystem.OpenAppPackageFileAsync(FONT_BASE_FILENAME))
                    {
                        skPaintTypeFace = SKTypeface.FromStream(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(string.Empty, Project.ID, (uint)Design.Component.Onbekend, $"{Design.Component.Onbekend}", LogLevel.Critical, $"Het instellen van het lettertype voor de teksten in SkiaSharp is mislukt. Exceptie: {ex}.");

                skPaintTypeFace = null;

                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Paint some text on a page canvas.
        /// </summary>
        /// <param name="canvas">The canvas to paint the text on.</param>
        /// <param name="rect">The bounds and position of the text on the canvas.</param>
        /// <param name="color">The color of the text.</param>
        /// <param name="text">The characters to paint.</param>
        /// <param name="textSize">The size of text.</param>
        /// <param name="textLength">The length to chop the text off at, if it isn't zero; if it is, it is ignored.</param>
        /// <param name="textOrientation">The orientation of the text.</param>
        internal static void PaintText(this SKCanvas canvas, SKRect rect, SKColor color, string text, double textSize, double textLength = 0, SKOrientation textOrientation = SKOrientation.Unknown)
        {
            const string dots = "...";

            // Calculate the starting point to draw the text from.

            var power = Math.Pow(Ratio, 2);
            // textSize is in units of 1/576 (24 squared) of the smaller canvas side. For example,
            // 24 on a 400x800 canvas gives about 16.7 px.
            var height = (float)(0.5 * textSize * canvas.LocalClipBounds.Height / power);

            textSize *= Math.Min(canvas.LocalClipBounds.Width, canvas.LocalClipBounds.Height) / power;

            var paint = new SKPaint()
            {
                Color = color,
                IsAntialias = true,
                TextSize = (float)textSize,
                Typeface = skPaintTypeFace
            };

            // Truncation only happens when textLength exceeds 3 and is shorter than the text. A
            // length of 10 keeps 7 characters and adds "...".
            if (dots.Length < textLength && textLength < text.Length)
            {
                text = text.Substring(0, (int)Math.Round(textLength - dots.Length)) + dots;
            }

            // Calculate the width of the text.

            SKRect size = default; paint.MeasureText(text, ref size);

            // rect.Left is the horizontal centre of the text. The baseline is moved down by half
            // of a height derived from the canvas height.
            var position = new SKPoint(
                -0.5f * size.Width + rect.Left,
                 0.5f * height + rect.Top
            );

            // Draw the scaled text onto the canvas.

            if (textOrientation == SKOrientation.Vertical)
            {
                // Save and Restore keep the rotation about the anchor from affecting later
                // drawing.
                canvas.Save();
                canvas.RotateDegrees(-90, rect.Left, rect.Top);
                canvas.DrawText(text, position, paint);
                canvas.Restore();
            }
            else
            {
                canvas.DrawText(text, position, paint);
            }
        }

        /// <summary>
        /// Calculate the length of a range in an alignment.
        /// </summary>
        /// <param name="range">The range to calculate the length for.</param>
        /// <returns>The total width of the range.</returns>
        internal static double Sum(this (double, double) range)
        {
            // This is the signed span of the range. A span of zero makes the callers that divide
            // by it produce infinity or NaN.
            return range.Item2 - range.Item1;
        }

        /// <summary>
        /// Retrieve a color for a control state.
        /// </summary>
        /// <param name="value">The state to retrieve a color for.</param>
        /// <param name="hasMaxAlpha">Whether or not the control has a maximum alpha.</param>
        /// <returns>The correct color to indicate the state of a control.</returns>
        internal static byte ToAlpha(this ControlState value, bool hasMaxAlpha = false)
        {
            switch (value)
            {
                case ControlState.Disabled:
                    return minAlpha;
                case ControlState.Focused:
                    return maxAlpha;
            }

            // Normal and Unknown give full opacity, or 160 when hasMaxAlpha is set.
            return hasMaxAlpha ? maxAlpha : byte.MaxValue;
        }

        /// <summary>
        /// Calculate the percentile of an alignment in a range.
        /// </summary>
        /// <param name="range">The range to calculate the length for.</param>
        /// <param name="value">The value to calculate the percentile of.</param>
        /// <returns>The percentile of a value in the range.</returns>
        internal static byte ToAlpha(this (double, double) range, double value)
        {
            // Maps the range linearly onto 96..255. For example, range (10, 30) with value 20
            // gives 175.5, cast to 175.
            var alpha = (byte.MaxValue - mediumAlpha) / range.Sum() * (value - range.Item1) + mediumAlpha;

            // Values outside the byte range fall back to 255 instead of being clamped.
            return (byte)((alpha < byte.MinValue || byte.MaxValue < alpha) ? byte.MaxValue : alpha);
        }

        /// <summary>
        /// Calculate the thermostat angle from a value.
        /// </summary>
        /// <param name="range">The range to calculate the angle for.</param>
        /// <param name="value">The value to retrieve a relative angle from the range for.</param>
        /// <returns>A relative angle.</returns>
        internal static double ToAngle(this (double, double) range, double value)
        {
            // Spreads the range over 360 - 2 * AngleGap degrees, starting at AngleGap, then shifts
            // by -270. C# % keeps the sign, so results can be negative: the range start maps to
            // about -237.3.
            return ((Degrees - 2 * AngleGap) / range.Sum() * (value - range.Item1) + AngleGap).ToAngle();
        }

        /// <summary>
        /// Retrieve a color for a control state.
        /// </summary>
        /// <param name="controlState">The state to retrieve a color for.</param>
        /// <returns>The correct color to indicate the state of a control.</returns>
        internal static SKColor ToSKColor(this ControlState controlState)
        {
            switch (controlState)
            {
                case ControlState.Disabled:
                    // Each resource key must exist in the application resources, or the indexer
                    // throws.
                    return ((Xamarin.Forms.Color)Application.Resources["ColorBase"]).ToSKColor();
                case ControlState.Focused:
                    return ((Xamarin.Forms.Color)Application.Resources["ColorDisabled"]).ToSKColor();
                case ControlState.Normal:
                    return ((Xamarin.Forms.Color)Application.Resources["ColorEnabled"]).ToSKColor();
            }

            // Unknown has no colour and yields SKColor.Empty.
            return SKColor.Empty;
        }

        /// <summary>
        /// Calculate the absolute angle from a value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The angle of the value.</returns>
        private static double FromAngle(this double value)
        {
            // This is the inverse shift of ToAngle. A negative input can still give a negative
            // result.
            return (270 + value) % Degrees;
        }

        /// <summary>
        /// Calculate the relative angle from a value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The angle of the value.</returns>
        private static double ToAngle(this double value)
        {
            return ((-270) + value) % Degrees;
        }
    }
}
