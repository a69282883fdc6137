/*
 * Edits whether an appointment reminds and how long beforehand, as an on/off dialog whose switch
 * state is kept in m_bErinnerung. The time-span picker starts from m_Erinnerungszeit, and every
 * change it reports is copied back into that field, so the public fields hold the result.
 */
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;

namespace PelbeRen.Termine.Base
{
	internal class CDialog_Erinnerung : CDialogBaseCtrl_OnOffBase
	{
		public T_ZeitCSpanne m_Erinnerungszeit = new T_ZeitCSpanne(0, 0, 0);
		public bool m_bErinnerung;

		CDialogTimeCSpanPicker m_Picker;
		PageBaseWithProgress? m_ParentPage;

		public CDialog_Erinnerung(PageBaseWithProgress _ParentPage) : base("Erinnerung", true)
		{
			m_ParentPage = _ParentPage;
		}

		/// <summary>
		/// No combination of values is rejected.
		/// </summary>
		protected override CSuccessResult CheckData()
		{
			return CSuccessResult.OK(null);
		}

		protected override View CreateContentView()
		{
			m_Picker = new CDialogTimeCSpanPicker(m_ParentPage!, m_Erinnerungszeit, "Vorher");
			m_Picker.m_bShowTitleInFrame = true;
			m_Picker.OnChangedTime += (o, e) =>
			{
				m_Erinnerungszeit.CopyFrom(e);

				return;
			};
			CStackLayout Content = new CStackLayout() { Orientation = StackOrientation.Vertical };
			Content.Add(CCommon.CreateTextLabel("Vorher"),
				m_Picker.GetMainContentView()
			);
			return Content.GetMainView();
		}

		protected override bool IsOn()
		{
			return m_bErinnerung;
		}

		protected override void SetOnOff(bool bOn)
		{
			m_bErinnerung = bOn;
		}
	}
}
