using PelbeRen.InterneMail.Pages;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System.Collections.Generic;

namespace PelbeRen.InterneMail.DocView
{
	/// <summary>
	/// Lists the queued mail changes not yet sent to the server, in two tabs: still pending and
	/// failed. The pending tab is the one selected first.
	/// </summary>
	public class CInterneMailView_NotSync : CView_TabBase
	{
		CTabHeaderCtrlItem_NotSyncOverview_Normal m_TabNormal;
		CTabHeaderCtrlItem_NotSyncOverview_Fehler m_TabFehler;

		public CInterneMailView_NotSync(CInterneMailView _View)
			: base(_View.m_InterneMailDoc)
		{
			m_TabNormal = new CTabHeaderCtrlItem_NotSyncOverview_Normal(this, _View);
			m_TabFehler = new CTabHeaderCtrlItem_NotSyncOverview_Fehler(this, _View);
		}

		protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
		{
			Array.Add(m_TabNormal);
			Array.Add(m_TabFehler);

			return m_TabNormal;
		}

		public override string GetPageSubTitle()
		{
			return "nicht synchronisiert";
		}
	}
}
