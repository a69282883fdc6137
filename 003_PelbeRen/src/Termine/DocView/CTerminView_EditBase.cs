/*
 * Base for appointment edit dialogs. It builds the tabs from the initial item and the access
 * rights and records each tab in m_TabArray. When saving, every tab writes its input into a fresh
 * item, which is then handed to the document together with m_OldContent.
 */
using PelbeRen.Termine.Base;
using PelbeRen.Termine.Pages;
using PelbeRen.Termine.XMLElement;
using PelbeRen.ZeitmgmtBase.Base;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Termine.DocView;

public abstract class CTerminView_EditBase : CTabbedDialogBaseView_AssistentMode
{
	protected bool m_bHabeEingabeInternBeteiligte;

	private List<ITabEditTerminItem> m_TabArray = new List<ITabEditTerminItem>();

	private XmlElementTermin? _InitalItem;
	protected XmlElementTermin? m_OldContent;
	protected CTerminDoc m_TerminDoc;
	private string? m_SubTitle;

	protected abstract XmlElementTermin CreateInitalItem();

	/// <summary>
	/// The initial item is created lazily on first access through CreateInitalItem and then reused.
	/// GetTabs and AddTab both read it.
	/// </summary>
	public XmlElementTermin? InitalItem
	{
		get
		{
			if (_InitalItem == null)
			{
				_InitalItem = CreateInitalItem();
			}
			return _InitalItem;
		}
	}

	public CTerminView_EditBase(CTerminDoc _TerminDoc, string? _SubTitle)
	{
		m_strDocumentLockObject = "Termin";

		m_TerminDoc = _TerminDoc;
		m_SubTitle = _SubTitle;
	}

	protected bool HabeEingabeFuerBeliebigeMitarbeiter { get { return CZugangsrecht.Current.ZugangsInformation_Termine.m_HabeTermineAndererNutzer; } }

	/// <summary>
	/// Tab order matters because OnUpdateData visits the tabs in this order. The order is: the main
	/// tab (the freihalten variant when the item IstFreihalten), the text tab, internal
	/// participants only with rights for other users, customers only for normal appointments, and
	/// files last. m_bHabeEingabeInternBeteiligte is only set once this method has run.
	/// </summary>
	protected override void GetTabs(IList<ITabbedDialogBaseTab> Array)
	{
		bool bIstNonWorkingtime = InitalItem != null && InitalItem.IstFreihalten();
		if (bIstNonWorkingtime)
		{
			AddTab<CTabHeaderCtrlItem_FreihaltenMain>(Array, new(this));
		}
		else
		{
			AddTab<CTabHeaderCtrlItem_TerminMain>(Array, new(this));
		}
		AddTab<CTabHeaderCtrlItem_TerminText>(Array, new(this));

		m_bHabeEingabeInternBeteiligte = CZugangsrecht.Current.ZugangsInformation_Termine.m_HabeTermineAndererNutzer;
		if (m_bHabeEingabeInternBeteiligte)
		{
			AddTab<CTabHeaderCtrlItem_TerminInternBeteiligt>(Array, new(this));
		}

		if (!bIstNonWorkingtime)
		{
			AddTabKunden(Array);
		}

		AddTab<CTabHeaderCtrlItem_Termin_Dateien>(Array, new(this));
	}

	protected virtual void AddTabKunden(IList<ITabbedDialogBaseTab> Array)
	{
		if (CZugangsrecht.Current.ZugangsInformation_StammdatenKunden.m_MainZugang)
		{
			CTabHeaderCtrlItem_TerminExtBeteiligte TabEingabe = new(this);
			AddTab(Array, TabEingabe);
			AddTab(Array, new CTabHeaderCtrlItem_TerminExtBeteiligteAPWahl(this, TabEingabe));
		}
	}

	/// <summary>
	/// Each tab goes into both the dialog list and m_TabArray. A tab added without this helper
	/// would never write its data when saving. Tabs are only initialised when an initial item
	/// exists.
	/// </summary>
	protected void AddTab<T>(IList<ITabbedDialogBaseTab> Array, T Tab) where T : ITabbedDialogBaseTab, ITabEditTerminItem
	{
		Array.Add(Tab);
		m_TabArray.Add(Tab);

		if (InitalItem != null)
		{
			Tab.InitFrom(this, InitalItem);
		}
	}

	private void LadeSeriennummernHelper_CanBlock()
	{
		CSeriennummernHelper.Current.Update().Wait();
	}
	/// <summary>
	/// The base data load and the serial number update run at the same time, and the method blocks
	/// until both have finished.
	/// </summary>
	protected override void LadeDaten_CanBlock()
	{
		List<Task> AllTasks = new List<Task>();
		AllTasks.Add(Task.Run(() => { base.LadeDaten_CanBlock(); }));
		AllTasks.Add(Task.Run(() => { LadeSeriennummernHelper_CanBlock(); }));

		Task.WhenAll(AllTasks).Wait();
	}

	protected string? m_DefaultNutzer { get { return CZugangsrecht.Current.ZugangsInformation_BearbeiterInfos.m_Nutzer; } }

	/// <summary>
	/// The first tab that fails stops the loop and returns its error. Tabs after it never write
	/// into NewItem.
	/// </summary>
	protected virtual CSuccessResult OnUpdateData(XmlElementTermin NewItem)
	{
		foreach (ITabEditTerminItem TabItem in m_TabArray)
		{
			CSuccessResult Result = TabItem.OnUpdateData(this, NewItem);
			if (!CSuccessResult.Success(Result))
			{
				return Result;
			}
		}

		return CSuccessResult.OK();
	}

	/// <summary>
	/// NewItem starts empty and is filled only by the tabs. m_OldContent may be null and is passed
	/// on as it is.
	/// </summary>
	protected override async Task<CSuccessResult> OnUpdateData()
	{
		XmlElementTermin NewItem = new();
		CSuccessResult UpdateResult = OnUpdateData(NewItem);
		if(!CSuccessResult.Success(UpdateResult))
		{
			return UpdateResult;
		}

		return await m_TerminDoc.OnNewItemMain(m_OldContent, NewItem, false);
	}
}
