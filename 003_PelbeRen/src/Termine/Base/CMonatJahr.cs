/*
 * A year-month pair that orders by year and then by month and moves in whole months across year
 * boundaries. Add steps one month at a time, so (2024, 11) plus 3 gives (2025, 2) and minus 11
 * gives (2023, 12).
 */
using ObbeNex.Base;

namespace PelbeRen.Termine.Base
{
	public class CMonatJahr
	{
		public int m_Jahr;
		public int m_Monat;

		public CMonatJahr(int Jahr, int Monat)
		{
			m_Jahr = Jahr;
			m_Monat = Monat;
		}

		/// <summary>
		/// A null source gives year and month 0.
		/// </summary>
		public CMonatJahr(CMonatJahr Other)
		{
			if (Other == null)
			{
				m_Jahr = 0;
				m_Monat = 0;
				return;
			}
			m_Jahr = Other.m_Jahr;
			m_Monat = Other.m_Monat;
		}

		public int Compare(CMonatJahr Other)
		{
			int Ergebnis = CCompare.Compare(m_Jahr, Other.m_Jahr);
			if (Ergebnis != 0) { return Ergebnis; }

			Ergebnis = CCompare.Compare(m_Monat, Other.m_Monat);
			if (Ergebnis != 0) { return Ergebnis; }
			return 0;
		}

		public void Incr()
		{
			m_Monat++;
			if (m_Monat > 12)
			{
				m_Jahr++;
				m_Monat = 1;
			}
		}

		private void Decr()
		{
			m_Monat--;
			if (m_Monat < 1)
			{
				m_Jahr--;
				m_Monat = 12;
			}
		}

		public void Add(int Value)
		{
			for (; Value > 0; Value--)
			{
				Incr();
			}
			for (; Value < 0; Value++)
			{
				Decr();
			}
		}

	}
}
