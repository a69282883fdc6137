// Stand-in for Android.Graphics (Color, PorterDuff, Drawable, Bitmap on a SkiaSharp SKBitmap) and the Android-only MAUI colour
// conversion ToPlatform(Color). ObbeNex.Base.Entry.cs tints an Entry's platform background with these.
namespace Android.Graphics
{
	/// <summary>An ARGB colour.</summary>
	public struct Color : IEquatable<Color>
	{
		public byte A, R, G, B;
		public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
		public static Color Red => new Color(255, 0, 0, 255);
		public static Color Black => new Color(0, 0, 0, 255);
		public static Color White => new Color(255, 255, 255, 255);
		public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;
		public bool Equals(Color o) => ToArgb() == o.ToArgb();
		public override bool Equals(object obj) => obj is Color c && Equals(c);
		public override int GetHashCode() => ToArgb();
		public override string ToString() => "#" + ((uint)ToArgb()).ToString("X8");
	}

	/// <summary>A bitmap in memory, held by a SkiaSharp SKBitmap.</summary>
	public sealed class Bitmap : IDisposable
	{
		private SkiaSharp.SKBitmap m_Bitmap;

		private Bitmap(SkiaSharp.SKBitmap bitmap) { m_Bitmap = bitmap; }

		public enum Config { Argb8888 }

		public enum CompressFormat { Png }

		/// <summary>A transparent bitmap of the given size.</summary>
		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			if (width <= 0 || height <= 0)
				throw new ArgumentException("width and height must be > 0");
			SkiaSharp.SKBitmap bitmap = new SkiaSharp.SKBitmap(width, height, SkiaSharp.SKColorType.Rgba8888, SkiaSharp.SKAlphaType.Premul);
			bitmap.Erase(SkiaSharp.SKColors.Transparent);
			return new Bitmap(bitmap);
		}

		public int Width => m_Bitmap.Width;
		public int Height => m_Bitmap.Height;

		public void EraseColor(int color) => m_Bitmap.Erase(new SkiaSharp.SKColor((uint)color));

		/// <summary>Writes the bitmap to the stream in the given format.</summary>
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			using SkiaSharp.SKData data = m_Bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png, quality);
			if (data == null)
				return false;
			data.SaveTo(stream);
			return true;
		}

		public void Recycle() { m_Bitmap?.Dispose(); m_Bitmap = null; }

		public void Dispose() => Recycle();
	}

	/// <summary>Blend modes.</summary>
	public static class PorterDuff
	{
		public enum Mode { Clear = 0, Src = 1, SrcIn = 5, SrcOver = 3, Multiply = 13 }
	}

	/// <summary>
	/// On plain net10 a MAUI handler's PlatformView is typed object; Background gives the Android
	/// background drawable of an Android view stand-in, or one kept per platform object otherwise.
	/// </summary>
	public static class PlatformViewBackgroundExtensions
	{
		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, Drawables.Drawable> s_Backgrounds = new();

		extension(object platformView)
		{
			public Drawables.Drawable Background => platformView is Android.Views.View v ? v.Background : s_Backgrounds.GetValue(platformView, _ => new Drawables.Drawable());
		}
	}
}

namespace Android.Graphics.Drawables
{
	/// <summary>Something that can be drawn; keeps its colour filter.</summary>
	public class Drawable
	{
		public Android.Graphics.Color? ColorFilterColor { get; private set; }
		public Android.Graphics.PorterDuff.Mode? ColorFilterMode { get; private set; }
		public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode) { ColorFilterColor = color; ColorFilterMode = mode; }
	}
}

namespace Microsoft.Maui.Platform
{
	/// <summary>Android-only MAUI colour conversion (Microsoft.Maui.Graphics.Color to Android.Graphics.Color).</summary>
	public static class AndroidColorExtensions
	{
		public static Android.Graphics.Color ToPlatform(this Microsoft.Maui.Graphics.Color self)
		{
			self.ToRgba(out byte r, out byte g, out byte b, out byte a);
			return new Android.Graphics.Color(r, g, b, a);
		}
	}
}
