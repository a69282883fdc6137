using SkiaSharp;

namespace ObbeNex.Base
{
	/// <summary>
	/// Paints for the background patterns of T_HatchStyle, drawn with canvas.DrawPath over the
	/// area to fill.
	/// </summary>
	public static class CHatchBrush
	{
		/// <summary>
		/// Line patterns use lines of StrokeWidth, ten line widths apart (at least 10 pixels).
		/// STYLE_SOLID fills the area, STYLE_LEER draws nothing.
		/// </summary>
		public static SKPaint CreateHatch(float StrokeWidth, SKColor Color, T_HatchStyle Style)
		{
			float LineWidth = Math.Max(1, StrokeWidth);
			float Abstand = Math.Max(10, 10 * LineWidth);
			SKPaint Paint = new SKPaint
			{
				Color = Color,
				IsAntialias = true,
				Style = SKPaintStyle.Stroke,
				StrokeWidth = LineWidth,
			};
			switch (Style)
			{
				case T_HatchStyle.STYLE_LEER:
					Paint.Color = SKColors.Transparent;
					break;
				case T_HatchStyle.STYLE_SOLID:
					Paint.Style = SKPaintStyle.Fill;
					break;
				case T_HatchStyle.STYLE_HS_HORIZONTAL:
					Paint.PathEffect = CreateLinien(LineWidth, Abstand, 0);
					break;
				case T_HatchStyle.STYLE_HS_VERTICAL:
					Paint.PathEffect = CreateLinien(LineWidth, Abstand, 90);
					break;
				case T_HatchStyle.STYLE_HS_BDIAGONAL:
					// "/": rising to the right; y grows downwards on the canvas.
					Paint.PathEffect = CreateLinien(LineWidth, Abstand, -45);
					break;
				case T_HatchStyle.STYLE_HS_FDIAGONAL:
					// "\": falling to the right.
					Paint.PathEffect = CreateLinien(LineWidth, Abstand, 45);
					break;
				case T_HatchStyle.STYLE_HS_CROSS:
					Paint.PathEffect = SKPathEffect.CreateSum(CreateLinien(LineWidth, Abstand, 0), CreateLinien(LineWidth, Abstand, 90));
					break;
				case T_HatchStyle.STYLE_HS_DIAGCROSS:
					Paint.PathEffect = SKPathEffect.CreateSum(CreateLinien(LineWidth, Abstand, -45), CreateLinien(LineWidth, Abstand, 45));
					break;
			}
			return Paint;
		}

		/// <summary>
		/// Parallel lines Abstand apart at WinkelGrad degrees to the horizontal.
		/// </summary>
		private static SKPathEffect CreateLinien(float LineWidth, float Abstand, float WinkelGrad)
		{
			SKMatrix Matrix = SKMatrix.CreateScale(Abstand, Abstand).PostConcat(SKMatrix.CreateRotationDegrees(WinkelGrad));
			return SKPathEffect.Create2DLine(LineWidth, Matrix);
		}
	}
}
