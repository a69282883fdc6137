// Stand-in for the package SkiaSharp.Views.Maui (.Core/.Controls, not served): SKCanvasView, its paint
// and touch event args, ToSKColor and UseSkiaSharp. Drawing goes through the real SkiaSharp on a raster
// surface; the last painted frame is kept (Snapshot) so it can be looked at.
using Microsoft.Maui.Hosting;
using SkiaSharp.Views.Maui.Controls;

namespace SkiaSharp.Views.Maui
{
	/// <summary>Arguments of PaintSurface: the surface to draw on and its size.</summary>
	public class SKPaintSurfaceEventArgs : EventArgs
	{
		public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info) { Surface = surface; Info = info; }
		public SKSurface Surface { get; }
		public SKImageInfo Info { get; }
	}

	/// <summary>Kind of touch event.</summary>
	public enum SKTouchAction { Entered = 0, Pressed = 1, Moved = 2, Released = 3, Cancelled = 4, Exited = 5, WheelChanged = 6 }

	/// <summary>A touch on a canvas view, in pixels.</summary>
	public class SKTouchEventArgs : EventArgs
	{
		public SKTouchEventArgs(long id, SKTouchAction type, SKPoint location, bool inContact)
		{
			Id = id; ActionType = type; Location = location; InContact = inContact;
		}
		public long Id { get; }
		public SKTouchAction ActionType { get; }
		public SKPoint Location { get; }
		public bool InContact { get; }
		public bool Handled { get; set; }
	}

	/// <summary>Conversions between MAUI and SkiaSharp types.</summary>
	public static class Extensions
	{
		public static SKColor ToSKColor(this Microsoft.Maui.Graphics.Color color)
		{
			color.ToRgba(out byte r, out byte g, out byte b, out byte a);
			return new SKColor(r, g, b, a);
		}
	}
}

namespace SkiaSharp.Views.Maui.Controls
{
	/// <summary>
	/// A view drawn with SkiaSharp. InvalidateSurface paints at once into a raster surface of the
	/// view's pixel size (Width/Height, or WidthRequest/HeightRequest before layout).
	/// </summary>
	public class SKCanvasView : Microsoft.Maui.Controls.View
	{
		public static readonly Microsoft.Maui.Controls.BindableProperty EnableTouchEventsProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(EnableTouchEvents), typeof(bool), typeof(SKCanvasView), false);

		public event EventHandler<SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs> PaintSurface;
		public event EventHandler<SkiaSharp.Views.Maui.SKTouchEventArgs> Touch;

		public bool EnableTouchEvents
		{
			get => (bool)GetValue(EnableTouchEventsProperty);
			set => SetValue(EnableTouchEventsProperty, value);
		}

		/// <summary>Size of the last painted surface in pixels.</summary>
		public SKSize CanvasSize { get; private set; }

		/// <summary>The last painted frame, or null before the first paint.</summary>
		public SKImage Snapshot { get; private set; }

		/// <summary>Repaints the view now.</summary>
		public void InvalidateSurface()
		{
			int w = (int)Math.Ceiling(Width > 0 ? Width : WidthRequest);
			int h = (int)Math.Ceiling(Height > 0 ? Height : HeightRequest);
			if (w <= 0 || h <= 0)
				return;
			SKImageInfo info = new SKImageInfo(w, h);
			using SKSurface surface = SKSurface.Create(info);
			CanvasSize = new SKSize(w, h);
			OnPaintSurface(new SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs(surface, info));
			surface.Canvas.Flush();
			SKImage old = Snapshot;
			Snapshot = surface.Snapshot();
			old?.Dispose();
		}

		protected virtual void OnPaintSurface(SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);

		protected virtual void OnTouch(SkiaSharp.Views.Maui.SKTouchEventArgs e) => Touch?.Invoke(this, e);

		/// <summary>
		/// Delivers a touch (what the platform does for a finger on the view); only while
		/// EnableTouchEvents is on. Returns whether a handler took it.
		/// </summary>
		public bool SendTouch(SkiaSharp.Views.Maui.SKTouchEventArgs e)
		{
			if (!EnableTouchEvents)
				return false;
			OnTouch(e);
			return e.Handled;
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			InvalidateSurface();
		}
	}
}

namespace SkiaSharp.Views.Maui.Handlers
{
	/// <summary>Keeps the namespace (imported, not used).</summary>
	internal static class NamespacePlaceholder { }
}

namespace SkiaSharp.Views.Maui.Controls.Hosting
{
	/// <summary>UseSkiaSharp: registers the SkiaSharp view handlers; the stand-in views need none.</summary>
	public static class AppHostBuilderExtensions
	{
		public static MauiAppBuilder UseSkiaSharp(this MauiAppBuilder builder) => builder;
	}
}
