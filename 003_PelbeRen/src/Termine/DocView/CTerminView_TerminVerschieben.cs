/*
 * Edit dialog for moving an appointment that shows only the move tab. The new item starts as a
 * copy of the old content. The list of users is cleared when the current user has no right to
 * enter appointments for other users. The tab then applies its changes to that item.
 */
using PelbeRen.Termine.Pages;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Termine.DocView;

class CTerminView_TerminVerschieben : CTerminView_Edit
{
	public CTerminView_TerminVerschieben(CTerminDoc _TerminDoc, XmlElementTermin _OldContent)
		: base(_TerminDoc, _OldContent) 
	{
	}

	protected override void GetTabs(IList<ITabbedDialogBaseTab> Array)
	{
		AddTab<CTabHeaderCtrlItem_TerminVerschieben>(Array, new(this, m_OldContent));
	}
	protected override CSuccessResult OnUpdateData(XmlElementTermin NewItem)
	{
		NewItem.CopyFrom(m_OldContent);
		if (!HabeEingabeFuerBeliebigeMitarbeiter)
		{
			NewItem.m_XmlNutzerArray.GetList().Clear();
		}

		return base.OnUpdateData(NewItem);
	}
}
