/*
 * Provides the built-in names a formula can use: constants pi and e, trigonometric, hyperbolic,
 * logarithmic and angle-conversion functions, min and max, and three rounding helpers. Each entry
 * is a CBaseFormelIdentifier holding either a value or a delegate of one or two doubles. The whole
 * set lives in one list built by the private constructor. GetTabelle creates that list on its
 * first call and returns the same instance afterwards.
 */
using System;
using System.Collections.Generic;

namespace ObbeNex.Base.Formel
{   
	public class CFormelBerechnungClassDefaultFctTabelle : CVarFctTabelle
	{
		private static Random _rnd;
		/// <summary>
		/// The generator is created on first use and then shared by every call to random.
		/// </summary>
		private static Random rnd
		{
			get
			{
				if (_rnd == null) {
					_rnd = new();
				}
				return _rnd;
			}
		}
	
		/// <summary>
		/// The argument is ignored; NextDouble returns a value in [0, 1).
		/// </summary>
		private static double randomfct(double z) {
			return rnd.NextDouble();
		}
			
		/// <summary>
		/// Example: radian(180) is π, and gradian(π) is 180.
		/// </summary>
		private static double radian(double grad) {
			return grad * Math.PI / 180.0;
		}
		
		private static double gradian(double radian) {
			return radian / Math.PI * 180.0;
		}

		/// <summary>
		/// Returns degrees: 100 gon gives 100 / 400 * 360 = 90.
		/// </summary>
		private static double gon(double _gon) {
			return _gon / 400.0 * 360.0;
		}

		/// <summary>
		/// Equal values, or any comparison with NaN, fall through to W2.
		/// </summary>
		private static double Minimum(double W1, double W2) {
			if (W1 < W2) {
				return W1;
			}
			else {
				return W2;
			}
		}

		private static double Maximum(double W1, double W2) {
			if (W1 > W2) {
				return W1;
			}
			else {
				return W2;
			}
		}

		
		
		
		/// <summary>
		/// Truncates, then adds one when the remainder exceeds 0.001: 2.3 gives c = 2 and remainder
		/// 0.3, so 3; 2.0005 stays 2; -2.3 truncates to -2 and is returned as -2.
		/// </summary>
		private static double _Aufrunden(double Zahl) {
			var c = (int)Zahl;
			if (Zahl - c > 0.001) {
				c++;
			}
			return c;
		}
		
		/// <summary>
		/// Snaps values within 0.0001 of an integer to it, otherwise floors: 2.7 gives 2, -2.7
		/// gives -3, 2.99995 gives 3, and -3.0 stays -3.
		/// </summary>
		private static double _Abrunden(double w)
		{
			var c = (int)w;
			if (System.Math.Abs(System.Math.Abs(w) -System.Math.Abs(c)) < 0.0001) {
				return c;
			}
			if (System.Math.Abs(System.Math.Abs(w) -System.Math.Abs(c)) >= 0.9999) {
				if (w >= 0) {
					return c + 1;
				}
				else {
					return c - 1;
				}
			}
			else {
				if (w >= 0)
				{
					return c;
				}
				else {
					return (int)w - 1;
				}
			}
		}


		private static double _Runden(double w)
		{
			// Rounds halves away from zero: 2.5 gives 3, -2.5 gives -3, 2.4 gives 2.
			return (int)(w + Math.Sign(w) * 0.5);
		}

		private static double _ln(double w)
		{
			return System.Math.Log(w);
		}


		private static CFormelBerechnungClassDefaultFctTabelle Tabelle;

		public static CFormelBerechnungClassDefaultFctTabelle GetTabelle()
		{
			if (Tabelle == null) {
				Tabelle = new CFormelBerechnungClassDefaultFctTabelle();
			}
			return Tabelle;
		}

		private CFormelBerechnungClassDefaultFctTabelle()
		{
			// pi is a literal with 11 decimals; e comes from Math.Exp(1).
			Add(new CBaseFormelIdentifier("pi", 3.14159265359));                   //Die Kreiszahl Pi.
			Add(new CBaseFormelIdentifier("e", Math.Exp(1)));                   //Die Eulersche Zahl.
			// The casts pick the delegate type, one argument (T_Fct1) or two (T_Fct2), and for
			// Math.Abs they select its double overload.
			Add(new CBaseFormelIdentifier("random", (CBaseFormelIdentifier.T_Fct1)randomfct));      //Zufällige Zahl zwischen 0 und 1.
			Add(new CBaseFormelIdentifier("tan", (CBaseFormelIdentifier.T_Fct1)Math.Tan));        //Tangens.
			Add(new CBaseFormelIdentifier("cos", (CBaseFormelIdentifier.T_Fct1)Math.Cos));        //Kosinus.
			Add(new CBaseFormelIdentifier("sin", (CBaseFormelIdentifier.T_Fct1)Math.Sin));        //Sinus.
			Add(new CBaseFormelIdentifier("radian", (CBaseFormelIdentifier.T_Fct1)radian));     //Umrechnung von Grad in Bogenmaß.
			Add(new CBaseFormelIdentifier("gradian", (CBaseFormelIdentifier.T_Fct1)gradian));    //Umrechnung von Bogenmaß in Grad.
			Add(new CBaseFormelIdentifier("gon", (CBaseFormelIdentifier.T_Fct1)gon));        //Umrechnung von Gon in Grad.
			Add(new CBaseFormelIdentifier("atan", (CBaseFormelIdentifier.T_Fct1)Math.Atan));       //Arkustangens.
			Add(new CBaseFormelIdentifier("acos", (CBaseFormelIdentifier.T_Fct1)Math.Acos));       //Arkuskosinus.
			Add(new CBaseFormelIdentifier("asin", (CBaseFormelIdentifier.T_Fct1)Math.Asin));       //Arkussinus.
			Add(new CBaseFormelIdentifier("tanh", (CBaseFormelIdentifier.T_Fct1)Math.Tanh));      //Hyperbolischer Tangens.
			Add(new CBaseFormelIdentifier("cosh", (CBaseFormelIdentifier.T_Fct1)Math.Cosh));      //Hyperbolischer Kosinus.
			Add(new CBaseFormelIdentifier("sinh", (CBaseFormelIdentifier.T_Fct1)Math.Sinh));      //Hyperbolischer Sinus.
			Add(new CBaseFormelIdentifier("ln", (CBaseFormelIdentifier.T_Fct1)_ln));        //Natürlicher Logarithmus.
			// "log" is base 10; the natural logarithm is "ln".
			Add(new CBaseFormelIdentifier("log", (CBaseFormelIdentifier.T_Fct1)Math.Log10));        //Logarithmus zur Basis 10.
			Add(new CBaseFormelIdentifier("abs", (CBaseFormelIdentifier.T_Fct1)Math.Abs));        //Absoluter Wert - Betrag.
			Add(new CBaseFormelIdentifier("sqrt", (CBaseFormelIdentifier.T_Fct1)Math.Sqrt));       //Wurzel.
			Add(new CBaseFormelIdentifier("min", (CBaseFormelIdentifier.T_Fct2)Minimum));        //Liefert das Minimum der beiden Parameter.
			Add(new CBaseFormelIdentifier("max", (CBaseFormelIdentifier.T_Fct2)Maximum));        //Liefert das Maximum der beiden Parameter.
			// These names are capitalised, unlike the lowercase ones above.
			Add(new CBaseFormelIdentifier("Aufrunden", (CBaseFormelIdentifier.T_Fct1)_Aufrunden));    //Rundet auf die nächste ganze Zahl auf.
			Add(new CBaseFormelIdentifier("Abrunden", (CBaseFormelIdentifier.T_Fct1)_Abrunden));    //Rundet auf die nächste ganze Zahl ab.
			Add(new CBaseFormelIdentifier("Runden", (CBaseFormelIdentifier.T_Fct1)_Runden));      //Rundet auf die nächste ganze Zahl.
		}
	}

	/// <summary>
	/// A plain list, so adding the same name twice keeps both entries.
	/// </summary>
	public class CVarFctTabelle : List<CBaseFormelIdentifier>
	{
		public CVarFctTabelle()
		{
		}
	}
}
