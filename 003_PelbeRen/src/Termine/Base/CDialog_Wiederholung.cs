/*
 * Edits the repeat settings of an appointment: start date, end date and repeat type, behind an
 * on/off switch kept in m_bWiederholung. Each grid row opens a picker whose callback writes into
 * the public fields and then refreshes the labels. Before the data is accepted, CheckData expands
 * the series from start to end with NextDatum and requires at least two dates, so a range too
 * short for the chosen type is refused.
 */
using Microsoft.Maui.Controls;
using PelbeRen.Termine.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace PelbeRen.Termine.Base
{
	internal class CDialog_Wiederholung : CDialogBaseCtrl_OnOffBase
	{
		public T_Datum m_DatumStart = T_Datum.Now;
		public T_Datum m_DatumEnde = T_Datum.Now;
		public int m_ArtWiederholung = XmlElementTermin.ARTWIEDERKEHREND_MONATLICH;
		public bool m_bWiederholung;

		CGridValueInput m_InputGrid;
		PageBaseWithProgress m_ParentPage;

		public CDialog_Wiederholung(PageBaseWithProgress _ParentPage) : base("Wiederholung", true)
		{
			m_ParentPage = _ParentPage;
		}

		protected override CSuccessResult CheckData()
		{
			if (!m_DatumStart.IsValid()) { return CSuccessResult.Fehler("Start prüfen"); }
			if (!m_DatumEnde.IsValid()) { return CSuccessResult.Fehler("Ende prüfen"); }

			if (m_DatumStart.Compare(m_DatumEnde) > 0) { return CSuccessResult.Fehler("Start>Ende"); }

			// The series is built only to be counted. The returned date is the first one past the
			// end, and the message offers it as the minimum end date. Example: start 1.3., end
			// 15.3., monthly yields only 1.3. and returns 1.4., so the check fails; weekly yields
			// 1.3., 8.3. and 15.3. and passes.
			List<T_Datum> Listtermindaten = new List<T_Datum>();
			T_Datum LetztTermin = BuildListeTermindaten(Listtermindaten);
			if (Listtermindaten.Count < 2) { return CSuccessResult.Fehler($"Start und Ende prüfen.\nKein Wiederholungstermin.\nEndedatum mindestens {LetztTermin}."); }
			return CSuccessResult.OK(null);
		}

		protected override View CreateContentView()
		{
			m_InputGrid = new CGridValueInput();
			m_InputGrid.AddInput("Start", GetTextStart, OnClickedStart);
			m_InputGrid.AddInput("Ende", GetTextEnde, OnClickedEnde);
			m_InputGrid.AddInput("Typ", GetTextTyp, OnClickedTyp);
			return m_InputGrid;
		}

		string GetTextStart()
		{
			return m_DatumStart.ToString();
		}

		string GetTextEnde()
		{
			return m_DatumEnde.ToString();
		}

		string GetTextTyp()
		{
			return XmlElementTermin.GetWiederholungAsString(m_ArtWiederholung);
		}

		protected void OnChanged()
		{
			m_InputGrid.UpdateLabel();
		}

		void OnClickedStart()
		{
			CDialogDatePicker dlg = new CDialogDatePicker(m_ParentPage, m_DatumStart, "Datum wählen");
			dlg.OnChangedDate += (o, e) =>
			  {
				  m_DatumStart.CopyFrom(e);
				  // A start picked after the current end pulls the end to the same date, so the
				  // pickers keep start no later than end; OnClickedEnde does the mirror image.
				  if (m_DatumEnde.Compare(m_DatumStart) < 0)
				  {
					  m_DatumEnde.CopyFrom(e);
				  }

				  m_ParentPage.ShowData();
				  OnChanged();
			  };
			m_ParentPage.ShowDialog(dlg);
		}

		void OnClickedEnde()
		{
			CDialogDatePicker dlg = new CDialogDatePicker(m_ParentPage, m_DatumEnde, "Datum wählen");
			dlg.OnChangedDate += (o, e) =>
			{
				m_DatumEnde.CopyFrom(e);
				if (m_DatumEnde.Compare(m_DatumStart) < 0)
				{
					m_DatumStart.CopyFrom(e);
				}
				m_ParentPage.ShowData();
				OnChanged();
			};

			m_ParentPage.ShowDialog(dlg);
		}

		void OnClickedTyp()
		{
			string[] Values = XmlElementTermin.m_WiederholungArtTextArray;
			int[] ValueKeys = XmlElementTermin.m_WiederholungArtArray;
			m_InputGrid.OnClickedHelper_StringPicker(m_ParentPage, "Typ", Values, ValueKeys, m_ArtWiederholung, (v) =>
			{
				m_ArtWiederholung = v;
				OnChanged();
			}, null);
		}

		protected override bool IsOn()
		{
			return m_bWiederholung;
		}

		protected override void SetOnOff(bool bOn)
		{
			m_bWiederholung = bOn;
		}

		/// <summary>
		/// Advances Datum in place by one step of the given type. The weekday and weekend types
		/// move at least one day and then keep moving until the day fits.
		/// </summary>
		private static void NextDatum(T_Datum Datum, int ArtWiederholung)
		{
			switch (ArtWiederholung)
			{
				case XmlElementTermin.ARTWIEDERKEHREND_TAEGLICH:
					Datum.Incr();
					break;
				case XmlElementTermin.ARTWIEDERKEHREND_WOCHENTAGS:
					Datum.Incr();
					while (!Datum.IstWochentag())
					{
						Datum.Incr();
					}
					break;
				case XmlElementTermin.ARTWIEDERKEHREND_WOCHENENDEN:
					Datum.Incr();
					while (!Datum.IstWochenende())
					{
						Datum.Incr();
					}
					break;
				case XmlElementTermin.ARTWIEDERKEHREND_WOECHENTLICH:
					Datum.Add(7);
					break;
				case XmlElementTermin.ARTWIEDERKEHREND_ZWEI_WOECHENTLICH:
					Datum.Add(14);
					break;
				case XmlElementTermin.ARTWIEDERKEHREND_MONATLICH:
					// Only month and year change and the day stays as it is; after December it
					// rolls over to January of the next year.
					Datum.Monat = Datum.Monat + 1;
					if (Datum.Monat > 12)
					{
						Datum.Monat = 1;
						Datum.Jahr = Datum.Jahr + 1;
					}
					break;
				case XmlElementTermin.ARTWIEDERKEHREND_JAEHRLICH:
					Datum.Jahr = Datum.Jahr + 1;
					break;
				// Unknown types still move the date forward a year, so the loop in
				// BuildListeTermindaten still ends after the assertion.
				default:
					CObject.ASSERT(false);
					Datum.Jahr = Datum.Jahr + 1;
					break;
			}
		}

		/// <summary>
		/// Adds a copy of every date from start through end inclusive and returns the first
		/// generated date past the end. The loop works on a copy, so m_DatumStart is left
		/// unchanged.
		/// </summary>
		private T_Datum BuildListeTermindaten(List<T_Datum> Termindaten)
		{
			T_Datum d;

			d = new T_Datum(m_DatumStart);
			while (d.Compare(m_DatumEnde) <= 0)
			{
				Termindaten.Add(new T_Datum(d));
				NextDatum(d, m_ArtWiederholung);
			}
			return d;
		}
	}
}
