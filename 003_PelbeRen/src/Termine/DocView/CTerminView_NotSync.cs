/*
 * Page showing appointment changes that have not been synchronised, split into normal, warning and
 * error tabs. The three tabs are created once with the calling view and reused each time AddTabs
 * runs. AddTabs returns the normal tab, which is the first one added.
 */
using PelbeRen.Termine.Pages;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using WebServerBase.Base;

namespace PelbeRen.Termine.DocView;

public class CTerminView_NotSync : CView_TabBase
{
	CTabHeaderCtrlItem_TerminNotSyncOverview_Normal m_TabNormal;
	CTabHeaderCtrlItem_TerminNotSyncOverview_Warnung m_TabWarnung;
	CTabHeaderCtrlItem_TerminNotSyncOverview_Fehler m_TabFehler;

	public CTerminView_NotSync(CTerminView _View)
		: base(_View.m_TerminDoc)
	{
		m_TabNormal = new(this, _View);
		m_TabWarnung = new(this, _View);
		m_TabFehler = new(this, _View);
	}
	protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
	{
		Array.Add(m_TabNormal);
		Array.Add(m_TabWarnung);
		Array.Add(m_TabFehler);

		return m_TabNormal;
	}

	public override string GetPageSubTitle()
	{
		return "Fehler Aktualisierung";
	}
}
