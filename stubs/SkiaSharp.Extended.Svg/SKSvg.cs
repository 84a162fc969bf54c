// Stand-in for SkiaSharp.Extended.Svg (the package is not served here): SKSvg as the HMI uses it,
// handing the drawing on to Svg.Skia.
using System.IO;

namespace SkiaSharp.Extended.Svg
{
	/// <summary>
	/// Loads an SVG document into a Skia picture. As in the original, the picture's CullRect is the
	/// document's size (width/height, else its viewBox), also for a document that draws nothing.
	/// </summary>
	public class SKSvg
	{
		readonly global::Svg.Skia.SKSvg svg = new global::Svg.Skia.SKSvg();

		/// <summary>The picture of the last loaded document.</summary>
		public SKPicture Picture { get; private set; }

		public SKPicture Load(Stream stream)
		{
			var document = global::Svg.SvgDocument.Open<global::Svg.SvgDocument>(stream);
			var size = global::Svg.Model.SvgExtensions.GetDimensions(document);
			var drawing = svg.FromSvgDocument(document);

			using (var recorder = new SKPictureRecorder())
			{
				var bounds = SKRect.Create(size.Width, size.Height);
				var canvas = recorder.BeginRecording(bounds);
				// The document's viewport clips it; this also keeps a blank document's picture at its size.
				canvas.ClipRect(bounds);
				if (drawing != null)
				{
					canvas.DrawPicture(drawing);
				}
				Picture = recorder.EndRecording();
			}
			return Picture;
		}
	}
}
