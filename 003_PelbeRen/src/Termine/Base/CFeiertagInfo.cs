/*
 * Computes the holiday dates of one year, split into full holidays in FesteFeiertage and partial
 * ones in PartielleFeiertage. Fixed dates are set part by part. Movable holidays are day offsets
 * from Easter Sunday, which GetOstersonntag computes arithmetically, and the Bußtag is derived
 * from the fourth Advent. CFeiertagInfo is the entry type and also carries the numeric type codes
 * used elsewhere.
 */
using ObbeNex.Base;
using System;
using System.Collections.Generic;

namespace PelbeRen.Termine.Base
{
	public class CFeiertagInfo
	{
		public T_Datum m_Datum = new T_Datum();
		public String m_Bezeichnung = "";
		/// <summary>
		/// These type codes are static fields rather than constants and are compared by value in
		/// CFeiertagVerwaltung and CErinnerungsAktualisierung.
		/// </summary>
		public static int FEIERTAGTYP_FEIERTAG = 0;
		public static int FEIERTAGTYP_PARTIELLER_FEIERTAG = 1;
		public static int FEIERTAGTYP_JAHRESTAG = 2;

		public CFeiertagInfo()
		{

		}
	}

	public class CFeiertagInfoData
	{
		public int m_Jahr;
		public List<CFeiertagInfo> FesteFeiertage = new List<CFeiertagInfo>();
		public List<CFeiertagInfo> PartielleFeiertage = new List<CFeiertagInfo>();

		public CFeiertagInfoData(int _Jahr)
		{
			m_Jahr = _Jahr;
			CFeiertagInfo NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 1;
			NeueInfo.m_Datum.Monat = 1;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "Neujahr";
			FesteFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 6;
			NeueInfo.m_Datum.Monat = 1;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "Hl. drei Könige";
			PartielleFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 8;
			NeueInfo.m_Datum.Monat = 3;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "Frauentag";
			PartielleFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 20;
			NeueInfo.m_Datum.Monat = 9;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "Kindertag";
			PartielleFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			// The Easter offsets are -2, 0, 1, 39, 49, 50 and 60 days; with Easter Sunday on 31
			// March 2024, +39 gives 9 May and +60 gives 30 May.
			NeueInfo.m_Datum = GetRelativZuOstern(m_Jahr, -2);
			NeueInfo.m_Bezeichnung = "Karfreitag";
			FesteFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum = GetRelativZuOstern(m_Jahr, 0);
			NeueInfo.m_Bezeichnung = "Ostersonntag";
			FesteFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum = GetRelativZuOstern(m_Jahr, 1);
			NeueInfo.m_Bezeichnung = "Ostermontag";
			FesteFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum = GetRelativZuOstern(m_Jahr, 39);
			NeueInfo.m_Bezeichnung = "Himmelfahrt";
			FesteFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum = GetRelativZuOstern(m_Jahr, 49);
			NeueInfo.m_Bezeichnung = "Pfingstsonntag";
			FesteFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum = GetRelativZuOstern(m_Jahr, 50);
			NeueInfo.m_Bezeichnung = "Pfingstmontag";
			FesteFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum = GetRelativZuOstern(m_Jahr, 60);
			NeueInfo.m_Bezeichnung = "Fronleichnam";
			PartielleFeiertage.Add(NeueInfo);


			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 1;
			NeueInfo.m_Datum.Monat = 5;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "Maifeiertag";
			FesteFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 15;
			NeueInfo.m_Datum.Monat = 8;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "Mariä Himmelfahrt";
			PartielleFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 3;
			NeueInfo.m_Datum.Monat = 10;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "Tag der deutschen Einheit";
			FesteFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 31;
			NeueInfo.m_Datum.Monat = 10;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "Reformationstag";
			PartielleFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 1;
			NeueInfo.m_Datum.Monat = 11;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "Allerheiligen";
			PartielleFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum = GetBusstag(m_Jahr);
			NeueInfo.m_Bezeichnung = "Bußtag";
			PartielleFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 25;
			NeueInfo.m_Datum.Monat = 12;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "1. Weihnachtstag";
			FesteFeiertage.Add(NeueInfo);

			NeueInfo = new CFeiertagInfo();
			NeueInfo.m_Datum.Tag = 26;
			NeueInfo.m_Datum.Monat = 12;
			NeueInfo.m_Datum.Jahr = m_Jahr;
			NeueInfo.m_Bezeichnung = "2. Weihnachtstag";
			FesteFeiertage.Add(NeueInfo);
		}

		/// <summary>
		/// Returns Easter Sunday as a day count from 1 March, where 1 is 1 March and 32 is 1 April.
		/// After 1582, the lunar and weekday corrections depend on the century; earlier years use
		/// fixed values. For 2024: Jahrhundert 20, Mondgleichung 24, MatrimonialeSonntage -13,
		/// Goldzahl 10, N 4, Neujahrsverschiebung 25, DifferenzSonntagNeumond 3 and TageBisOstern 6
		/// give 31, which is 31 March.
		/// </summary>
		private static int GetOstersonntag(int Jahr)
		{
			int Jahrhundert = Jahr / 100;

			int N, Mondgleichung, MatrimonialeSonntage, Neujahrsverschiebung, Goldzahl,
				Woche, DifferenzSonntagNeumond, TageBisOstern;

			if (Jahr > 1582)
			{
				Mondgleichung = ((15 + ((3 * Jahrhundert + 3) / 4)
				- ((8 * Jahrhundert + 13) / 25)));

				MatrimonialeSonntage = 2 - (3 * Jahrhundert + 3) / 4;
			}
			else
			{
				Mondgleichung = 15;
				MatrimonialeSonntage = 0;
			}

			Goldzahl = Jahr % 19;

			N = (19 * Goldzahl + Mondgleichung) % 30;

			// These divisions yield 0 or 1, so one day is taken off only when N is 29, or when N
			// is 28 and Goldzahl is above 10.
			Woche = N / 29;
			Neujahrsverschiebung = Woche + ((N / 28) - Woche) * (Goldzahl / 11);
			Neujahrsverschiebung = 21 + N - Neujahrsverschiebung;

			DifferenzSonntagNeumond = 7 - (Jahr + Jahr / 4 + MatrimonialeSonntage) % 7;
			// For years after 1582 the difference here is positive, so TageBisOstern lies between
			// 1 and 7 and Easter falls after the day in Neujahrsverschiebung.
			TageBisOstern = 7 - (Neujahrsverschiebung - DifferenzSonntagNeumond) % 7;

			return Neujahrsverschiebung + TageBisOstern;
		}


		private static T_Datum GetOstern(int Jahr)
		{
			T_Datum Ergebnis = new T_Datum();
			int Ostersonntag = GetOstersonntag(Jahr);
			// For years up to 1582 the result stays a default T_Datum, and the Easter-based
			// holidays are offset from that value.
			if (Jahr > 1582)
			{
				int TagImJahr = T_Datum.GetTagImJahr(1, 3, Jahr) - 1 + Ostersonntag;
				Ergebnis.InitFromTagImJahr(TagImJahr, Jahr);
			}
			return Ergebnis;
		}

		private static T_Datum GetRelativZuOstern(int Jahr, int Incr)
		{
			T_Datum Ergebnis = GetOstern(Jahr);
			Ergebnis.Add(Incr);
			return Ergebnis;
		}

		/// <summary>
		/// Steps back from 25 December by its weekday number, or by a full week when GetWochenTag
		/// gives 0; if it gives 3, the result is 22 December.
		/// </summary>
		private static T_Datum GetVierterAdvent(int Jahr)
		{
			T_Datum Ergebnis = new T_Datum();
			Ergebnis.Tag = 25;
			Ergebnis.Monat = 12;
			Ergebnis.Jahr = Jahr;
			int Wochentag = T_Datum.GetWochenTag(Ergebnis.Tag, Ergebnis.Monat, Ergebnis.Jahr);
			Ergebnis.Add(Wochentag == 0 ? -7 : -Wochentag);
			return Ergebnis;
		}

		/// <summary>
		/// Goes 32 days before that date, so 22 December 2024 gives 20 November.
		/// </summary>
		private static T_Datum GetBusstag(int Jahr)
		{
			T_Datum Ergebnis = GetVierterAdvent(Jahr);
			Ergebnis.Add(-32);
			return Ergebnis;
		}


	}
}
