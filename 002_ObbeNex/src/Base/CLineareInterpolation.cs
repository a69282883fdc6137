namespace ObbeNex.Base
{
	/// <summary>
	/// Linear interpolation through two points.
	/// </summary>
	public static class CLineareInterpolation
	{
		/// <summary>
		/// y at x on the straight line through (x1, y1) and (x2, y2); outside the two points the
		/// line is extended. With x1 equal to x2 the result is y1.
		/// </summary>
		public static double Calc(double x, double x1, double y1, double x2, double y2)
		{
			if (x2 == x1)
			{
				return y1;
			}
			return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
		}
	}
}
