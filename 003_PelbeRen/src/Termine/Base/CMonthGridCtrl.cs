/*
 * A month grid control that takes its holiday data from the CFeiertagVerwaltung of the view's
 * CTerminDoc.
 */
using PelbeRen.Base;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.Pages;
using PelbeRen.Termine.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp;

namespace PelbeRen.Termine.Base
{
	public class CMonthGridCtrl : CMonthGridCtrlMitFeiertagVerwaltung
	{
		private CTerminView m_TerminView;

		public CMonthGridCtrl(CTerminView _TerminView, T_Datum _Datum) : base(_TerminView, _Datum)
		{
			m_TerminView = _TerminView;
		}

		/// <summary>
		/// With no view or no document, this returns null, so the base grid gets no holiday
		/// manager.
		/// </summary>
		protected override CFeiertagVerwaltung? GetFeiertagVerwaltung()
		{
			if (m_TerminView == null) { return null; }
			if (m_TerminView.m_TerminDoc == null) { return null; }
			return m_TerminView.m_TerminDoc.m_FeiertagVerwaltung;
		}
	}
}
