// Stands in for Mono.Android's Android.Graphics (+Drawables): bitmaps are decoded, scaled, rotated and encoded with SkiaSharp.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;
		public Color (int argb) { this.argb = argb; }
		public Color (byte r, byte g, byte b, byte a = 255) { argb = (a << 24) | (r << 16) | (g << 8) | b; }
		public byte A => (byte) (argb >> 24);
		public byte R => (byte) (argb >> 16);
		public byte G => (byte) (argb >> 8);
		public byte B => (byte) argb;
		public int ToArgb () => argb;
		public static implicit operator int (Color c) => c.argb;
		public static Color Argb (int a, int r, int g, int b) => new Color ((byte) r, (byte) g, (byte) b, (byte) a);
		public static Color Rgb (int r, int g, int b) => new Color ((byte) r, (byte) g, (byte) b);
		/// <summary>
		/// Only hex digits are parsed, so a color name that Android accepts, such as red, throws a
		/// FormatException here instead.
		/// </summary>
		public static Color ParseColor (string colorString)
		{
			var s = colorString.TrimStart ('#');
			var v = Convert.ToUInt32 (s, 16);
			return new Color ((int) (s.Length == 6 ? 0xFF000000 | v : v));
		}
		public static Color Black => new Color (unchecked ((int) 0xFF000000));
		public static Color White => new Color (unchecked ((int) 0xFFFFFFFF));
		public static Color Transparent => new Color (0);
		public static Color LightGray => new Color (unchecked ((int) 0xFFD3D3D3));
		public static Color Gray => new Color (unchecked ((int) 0xFF808080));
		public static Color Red => new Color (unchecked ((int) 0xFFFF0000));
		public override string ToString () => "#" + ((uint) argb).ToString ("X8");
	}

	public class Bitmap : Java.Lang.Object
	{
		internal readonly SKBitmap bitmap;
		internal Bitmap (SKBitmap bitmap) { this.bitmap = bitmap; }
		public int Width => bitmap.Width;
		public int Height => bitmap.Height;

		public enum CompressFormat { Jpeg, Png, Webp }
		public enum Config { Argb8888, Rgb565 }

		/// <summary>
		/// The config is ignored, so every bitmap gets SkiaSharp's default pixel format rather than
		/// the one asked for.
		/// </summary>
		public static Bitmap CreateBitmap (int width, int height, Config config) => new Bitmap (new SKBitmap (width, height));

		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			var rect = SKRectI.Create (x, y, width, height);
			var dst = m == null ? rect : SKRectI.Round (m.matrix.MapRect (SKRect.Create (width, height)));
			var result = new SKBitmap (Math.Abs (dst.Width), Math.Abs (dst.Height));
			using (var canvas = new SKCanvas (result)) {
				canvas.Translate (-dst.Left, -dst.Top);
				if (m != null)
					canvas.Concat (ref m.matrix);
				canvas.DrawBitmap (source.bitmap, rect, SKRect.Create (width, height));
			}
			return new Bitmap (result);
		}

		public static Bitmap CreateScaledBitmap (Bitmap src, int dstWidth, int dstHeight, bool filter)
			=> new Bitmap (src.bitmap.Resize (new SKImageInfo (Math.Max (1, dstWidth), Math.Max (1, dstHeight)), filter ? SKFilterQuality.Medium : SKFilterQuality.None));

		public bool Compress (CompressFormat format, int quality, Stream stream)
		{
			using var image = SKImage.FromBitmap (bitmap);
			using var data = image.Encode (format == CompressFormat.Png ? SKEncodedImageFormat.Png : format == CompressFormat.Webp ? SKEncodedImageFormat.Webp : SKEncodedImageFormat.Jpeg, quality);
			if (data == null)
				return false;
			data.SaveTo (stream);
			return true;
		}

		public void Recycle () => bitmap.Dispose ();
	}

	public static class BitmapFactory
	{
		public static Bitmap DecodeFile (string pathName)
		{
			var b = File.Exists (pathName) ? SKBitmap.Decode (pathName) : null;
			return b == null ? null : new Bitmap (b);
		}
		public static Bitmap DecodeStream (Stream stream)
		{
			var b = SKBitmap.Decode (stream);
			return b == null ? null : new Bitmap (b);
		}
		public static Bitmap DecodeByteArray (byte[] data, int offset, int length)
		{
			var b = SKBitmap.Decode (new ReadOnlySpan<byte> (data, offset, length));
			return b == null ? null : new Bitmap (b);
		}
	}

	public class Matrix : Java.Lang.Object
	{
		internal SKMatrix matrix = SKMatrix.Identity;
		public bool PreRotate (float degrees) { matrix = matrix.PreConcat (SKMatrix.CreateRotationDegrees (degrees)); return true; }
		public bool PostRotate (float degrees) { matrix = matrix.PostConcat (SKMatrix.CreateRotationDegrees (degrees)); return true; }
		public bool PreScale (float sx, float sy) { matrix = matrix.PreConcat (SKMatrix.CreateScale (sx, sy)); return true; }
	}

	[Flags]
	public enum PaintFlags { AntiAlias = 1, UnderlineText = 8, StrikeThruText = 16 }

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Paint : Java.Lang.Object
	{
		public Paint () { }
		/// <summary>
		/// The flags are dropped; ToSkia turns antialiasing on for every paint, and underline or
		/// strike-through never show.
		/// </summary>
		public Paint (PaintFlags flags) { }
		public Color Color { get; set; } = Color.Black;
		public float StrokeWidth { get; set; }
		public float TextSize { get; set; } = 12;
		public Typeface Typeface { get; private set; }
		public Style CurrentStyle { get; private set; } = Style.Fill;
		public void SetStyle (Style style) => CurrentStyle = style;
		public Typeface SetTypeface (Typeface typeface) => Typeface = typeface;
		SKPaint Text => new SKPaint { Typeface = Typeface?.typeface ?? SKTypeface.Default, TextSize = TextSize };
		public float MeasureText (string text, int start, int end) { using var p = Text; return p.MeasureText (text.Substring (start, end - start)); }
		public float MeasureText (string text) => MeasureText (text, 0, text.Length);
		public void GetTextBounds (string text, int start, int end, Rect bounds)
		{
			var r = new SKRect ();
			using (var p = Text)
				p.MeasureText (text.Substring (start, end - start), ref r);
			bounds.Left = (int) r.Left; bounds.Top = (int) r.Top; bounds.Right = (int) Math.Ceiling (r.Right); bounds.Bottom = (int) Math.Ceiling (r.Bottom);
		}
		internal SKPaint ToSkia () => new SKPaint { Color = new SKColor ((uint) Color.ToArgb ()), StrokeWidth = StrokeWidth, Style = CurrentStyle == Style.Stroke ? SKPaintStyle.Stroke : CurrentStyle == Style.Fill ? SKPaintStyle.Fill : SKPaintStyle.StrokeAndFill, IsAntialias = true };

		public sealed class Style : Java.Lang.Object
		{
			Style () { }
			public static readonly Style Fill = new Style (), Stroke = new Style (), FillAndStroke = new Style ();
		}
	}

	public class Typeface : Java.Lang.Object
	{
		internal readonly SKTypeface typeface;
		Typeface (SKTypeface typeface) { this.typeface = typeface; }
		public static Typeface Default { get; } = new Typeface (SKTypeface.Default);
		// a font from the assets when the device program has it, else the default face
		public static Typeface CreateFromAsset (Android.Content.Res.AssetManager mgr, string path)
		{
			try {
				using var s = mgr.Open (path);
				return new Typeface (SKTypeface.FromStream (s) ?? SKTypeface.Default);
			} catch (Java.IO.IOException) {
				return Default;
			}
		}
		/// <summary>
		/// The style is ignored, so Bold or Italic gives back the same face, where Android returns
		/// a styled one.
		/// </summary>
		public static Typeface Create (Typeface family, TypefaceStyle style) => family ?? Default;
	}

	public class Rect : Java.Lang.Object
	{
		public Rect () { }
		public Rect (int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width () => Right - Left;
		public int Height () => Bottom - Top;
	}

	public class RectF : Java.Lang.Object
	{
		public RectF (float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
		internal SKRect ToSkia () => new SKRect (Left, Top, Right, Bottom);
	}

	public static class PorterDuff
	{
		public enum Mode { Clear, Src, Dst, SrcOver, SrcIn, SrcAtop, Multiply }
	}

	public class Canvas : Java.Lang.Object
	{
		readonly SKCanvas canvas;
		public Canvas (Bitmap bitmap) { canvas = new SKCanvas (bitmap.bitmap); }
		/// <summary>
		/// Any mode other than Clear just fills with the color, where Android blends the color by
		/// the given mode.
		/// </summary>
		public void DrawColor (Color color, PorterDuff.Mode mode) => canvas.Clear (mode == PorterDuff.Mode.Clear ? SKColors.Transparent : new SKColor ((uint) color.ToArgb ()));
		public void DrawColor (Color color) => canvas.Clear (new SKColor ((uint) color.ToArgb ()));
		public void DrawRect (RectF rect, Paint paint) { using var p = paint.ToSkia (); canvas.DrawRect (rect.ToSkia (), p); }
		public void DrawRect (float left, float top, float right, float bottom, Paint paint) { using var p = paint.ToSkia (); canvas.DrawRect (new SKRect (left, top, right, bottom), p); }
		public void DrawRect (Rect r, Paint paint) => DrawRect (r.Left, r.Top, r.Right, r.Bottom, paint);
		public void DrawRoundRect (RectF rect, float rx, float ry, Paint paint) { using var p = paint.ToSkia (); canvas.DrawRoundRect (rect.ToSkia (), rx, ry, p); }
		public void DrawRoundRect (float left, float top, float right, float bottom, float rx, float ry, Paint paint) => DrawRoundRect (new RectF (left, top, right, bottom), rx, ry, paint);
		public int Width => canvas.DeviceClipBounds.Width;
		public int Height => canvas.DeviceClipBounds.Height;
	}

	public class SurfaceTexture : Java.Lang.Object
	{
		public SurfaceTexture (int texName) { }
		public void Release () { }
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public Drawable () { }
		protected Drawable (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable (Color color) { Color = color; }
		public Color Color { get; set; }
	}

	public class GradientDrawable : Drawable
	{
		public float[] CornerRadii { get; private set; }
		public float CornerRadius { get; private set; }
		public void SetCornerRadii (float[] radii) => CornerRadii = radii;
		public void SetCornerRadius (float radius) => CornerRadius = radius;
		/// <summary>
		/// The color and stroke are dropped here, unlike Android, which draws them.
		/// </summary>
		public void SetColor (Color color) { }
		public void SetStroke (int width, Color color) { }
	}
}
