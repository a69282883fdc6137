/*
 * A document keeps the office call list as its only serialized element, and its view shows that
 * list in one tab. Optional start data passes from document to view and is handled on the first UI
 * update. GoTo opens the detail page of the call whose reference data matches.
 */
using PelbeRen.Anrufmonitor.Datenaktualisierung;
using PelbeRen.Anrufmonitor.Pages;
using PelbeRen.Anrufmonitor.XMLElement;
using PelbeRen.Base;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;


namespace PelbeRen.Anrufmonitor.DocView
{
public class CAnruflisteDoc : CSimpleOnlyDataDocument
{
    private IAnruflistenWidgetStartApplicationWithData? m_StartData;
    /// <summary>
    /// The parameterless form passes no start data, so the view it creates skips start handling.
    /// </summary>
    public CAnruflisteDoc() : this(null)
    {
    }
    public XmlElementAnrufItemArray m_Anrufe = new();

    public CAnruflisteDoc(IAnruflistenWidgetStartApplicationWithData? _StartData = null) : base("XINI", "Monitor", "Buero")
    {
        m_StartData = _StartData;
    }

    public override CView CreateView()
    {
        return new CAnruflisteView(this, m_StartData);
    }

    public override string GetProjektTitle()
    {
        return "Anrufe Büro";
    }

    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
        AddXmlElement(m_Anrufe);
    }

    public override bool HabeZugangsrecht()
    {
        return CZugangsrecht.Current.ZugangsInformation_Anrufmonitor.m_MainZugang;
    }
}

public class CAnruflisteView : CView_TabBase
{
    private CAnruflisteDoc m_AnruflisteDoc;
    private IAnruflistenWidgetStartApplicationWithData? m_StartData;

    public CAnruflisteView(CAnruflisteDoc _Doc, IAnruflistenWidgetStartApplicationWithData? _StartData = null) : base(_Doc)
    {
        m_AnruflisteDoc = _Doc;
        m_StartData = _StartData;
        m_AktualisierungDirect = new CAktualisierungDirect_Anrufliste();
    }

    /// <summary>
    /// Returns the first list entry as the selected tab, which is the calls tab when the list
    /// arrives empty.
    /// </summary>
    protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
    {
        Array.Add(new CTabHeaderCtrlItem_Anrufe(this, m_AnruflisteDoc.m_Anrufe.GetList()));
        return Array[0];
    }

    protected override CDatenstandInfo GetDatenstandInfo()
    {
        return CInfoUeberDatenstand.Current.m_PropAnrufeBuero;
    }

    public override string GetPageSubTitle()
    {
        return m_Doc.GetProjektTitle();
    }

    protected override void UpdateUI()
    {
        base.UpdateUI();
        // Cleared after the first call, so later UI updates do not repeat the start handling.
        m_StartData?.BehandleAnruflistenStart(this);
        m_StartData = null;
    }

    /// <summary>
    /// Opens a page for the first call with equal reference data; with no match, nothing happens.
    /// </summary>
    public void GoTo(string RefData)
    {
        foreach (var Anruf in m_AnruflisteDoc.m_Anrufe.GetList())
        {
            if (Anruf.GetItemRefData().Equals(RefData))
            {
                StartNewPage(new PageAnruflisteContent(this, Anruf));
                return;
            }
        }
    }
}
}
