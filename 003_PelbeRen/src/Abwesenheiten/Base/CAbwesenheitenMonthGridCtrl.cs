/*
 * Month grid control for the absence view. It creates the grid that paints absence markers and
 * answers per-date "has absences" queries by delegating to the view. It also hands the base class
 * the holiday manager from the view's document, so holidays can be managed alongside absences.
 */
using PelbeRen.Abwesenheiten.DocView;
using PelbeRen.Base;
using PelbeRen.Termine.Base;
using ObbeNex.Base;
using ObbeNex.Pages;
using SkiaSharp;

namespace PelbeRen.Abwesenheiten.Base
{
	public class CAbwesenheitenMonthGridCtrl : CMonthGridCtrlMitFeiertagVerwaltung
	{
		private CAbwesenheitenView m_AbwesenheitenView;

		public CAbwesenheitenMonthGridCtrl(CAbwesenheitenView _AbwesenheitenView, T_Datum _Datum)
			: base(_AbwesenheitenView, _Datum)
		{
			m_AbwesenheitenView = _AbwesenheitenView;
		}

		protected override CMonthGridBaseCtrlBase CreateMonthGridBaseCtrlBase(PageBaseWithProgress _Parent, T_Datum _Datum)
		{
			return new CMonthGridAbwesenheiten(_Parent, this, _Datum);
		}

		public bool HabeAbwesenheiten(T_Datum Datum)
		{
			return m_AbwesenheitenView.HabeAbwesenheiten(Datum);
		}

		protected override CFeiertagVerwaltung GetFeiertagVerwaltung()
		{
			// Callers receive null instead of an exception while the view or its document is not
			// yet set, because the holiday manager lives on the document.
			if (m_AbwesenheitenView == null)
			{
				return null;
			}
			if (m_AbwesenheitenView.m_AbwesenheitenDoc == null)
			{
				return null;
			}
			return m_AbwesenheitenView.m_AbwesenheitenDoc.m_FeiertagVerwaltung;
		}
	}
}
