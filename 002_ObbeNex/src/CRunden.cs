/*
 * Rounding helpers for doubles, several of which allow a small tolerance so that a value only a
 * hair past a step does not move to the next one. The ref-parameter methods change the caller's
 * variable in place, and the multiple-based methods also return the chosen factor through an out
 * parameter.
 */
namespace ObbeNex
{
	public class CRunden
	{
		/// <summary>
		/// Math.Round without a MidpointRounding argument rounds halves to even, so 2.5 with 0
		/// digits gives 2.
		/// </summary>
		public static void RundeAufNachkommastellen(ref double val, int AnzahlNK)
		{
			val = System.Math.Round(val, (int) AnzahlNK);
		}

		/// <summary>
		/// Rounds the magnitude up at AnzahlNachkommastellen digits but ignores any surplus up to
		/// 10^-(n+2): with n=2, 1.23004 stays 1.23, while 1.235 becomes 1.24 and -1.235 becomes
		/// -1.24.
		/// </summary>
		public static void SicherAufrunden(ref double Zahl, int AnzahlNachkommastellen)
		{
			int Toleranz = 2;
			double Basis = System.Math.Pow(10, AnzahlNachkommastellen);
			double EingabeKleinsterWert = 1/System.Math.Pow(10, AnzahlNachkommastellen);
			double EchterKleinsterWert = 1/System.Math.Pow(10, AnzahlNachkommastellen+Toleranz);

			double a = System.Math.Abs(Zahl);
			int Vorzeichen = System.Math.Sign(Zahl);

			Zahl = System.Math.Abs(Zahl);
			Zahl =  System.Math.Floor(Zahl * Basis)/Basis;

			if (a > Zahl + EchterKleinsterWert)
			{
				Zahl = Zahl + EingabeKleinsterWert;
			}

			Zahl = Zahl * Vorzeichen;

			RundeAufNachkommastellen(ref Zahl, AnzahlNachkommastellen);
		}

		/// <summary>
		/// A ceiling with a 0.001 tolerance: 2.0005 gives 2 and 2.01 gives 3; for negative values
		/// the cast already truncates upward, so -2.5 gives -2.
		/// </summary>
		public static int Aufrunden(double Zahl)
		{
			int ganz = (int) Zahl;
			if (Zahl - ganz > 0.001)
			{
				ganz++;
			}
			return ganz;
		}

		/// <summary>
		/// A floor that snaps to an integer within 0.0001: 2.99995 gives 3, 2.00005 gives 2, and
		/// -2.5 gives -3.
		/// </summary>
		public static int Abrunden(double w)
		{
			int wi = (int)w;
			if (System.Math.Abs(System.Math.Abs(w)-System.Math.Abs(wi)) < 0.0001)
			{
				return wi;
			}
			else
			if (System.Math.Abs(System.Math.Abs(w)-System.Math.Abs(wi)) >= 0.9999)
			{
				if (w >= 0)
				{
					return 1 + wi;
				}
				return  (-1) + wi;
			}
			else
			{
				if (w >= 0)
				{
					return wi;
				}
				return (-1) + wi;
			}
		}

		public static double AufrundenAufGanzeVielfache(double Wert, double Basis, out int Faktor)
		{
			if (Basis == 0)
			{
				CObject.ASSERT(false);
				Faktor = 1;
				return Wert;
			}
			// With Wert 7 and Basis 3 the factor is 3 and the result is 9; Wert 6.002 stays 6.002,
			// because its quotient's fraction is below the tolerance and Max keeps the larger
			// value.
			Faktor = Aufrunden(Wert/Basis);
			CObject.ASSERT(Faktor*Wert >= Wert);
			return System.Math.Max(Wert, Faktor*Basis);
		}

		public static double AufrundenAufGanzeVielfache(double Wert, double Basis)
		{
			int Faktor;
			return CRunden.AufrundenAufGanzeVielfache(Wert, Basis, out Faktor);
		}

		public static double RundeAufGanzeVielfache(double Wert, double Basis, out int Faktor)
		{
			if (Basis == 0)
			{
				CObject.ASSERT(false);
				Faktor = 0;
				return 0;
			}

			int Faktor1 = (int) (Wert/Basis);
			int Faktor2 = Faktor1-1;
			int Faktor3 = Faktor1+1;

			double Diff1 = System.Math.Abs(Wert - Faktor1*Basis);
			double Diff2 = System.Math.Abs(Wert - Faktor2*Basis);
			double Diff3 = System.Math.Abs(Wert - Faktor3*Basis);

			// A tie between the truncated factor and the one above goes up, and a tie with the one
			// below keeps the truncated factor: 7.5 on Basis 5 gives 10, and -7.5 gives -5.
			if (Diff1 <= Diff2 && Diff1 < Diff3)
			{
				Faktor = Faktor1;
				return Faktor1 * Basis;
			}
			else
			if (Diff2 < Diff1 && Diff2 < Diff3)
			{
				Faktor = Faktor2;
				return Faktor2 * Basis;
			}
			else
			{
				Faktor = Faktor3;
				return Faktor3 * Basis;
			}
		}
		public static double RundeAufGanzeVielfache(double Wert, double Basis)
		{
			int Faktor;
			return CRunden.RundeAufGanzeVielfache(Wert, Basis, out Faktor);
		}

		public static void AufrundenAufNachkommastellenBzglAbsolutBetrag(ref double Zahl, int Anzahl)
		{
			double Basis = System.Math.Pow(10, Anzahl);
			int Vorzeichen = System.Math.Sign(Zahl);
			Zahl = Vorzeichen*System.Math.Ceiling(System.Math.Abs(Zahl)*Basis)/Basis;
		}

		public static void AufrundenAufNachkommastellen(ref double Zahl, int Anzahl)
		{
			double Basis = System.Math.Pow(10, Anzahl);
			int GanzeBasen = (int) (Zahl*Basis);
			if (Zahl*Basis-GanzeBasen <= 0.0001)
			{
				Zahl = GanzeBasen/Basis;
			}
			else
			{
				Zahl = System.Math.Ceiling(Zahl*Basis)/Basis;
			}
		}
	}
}
