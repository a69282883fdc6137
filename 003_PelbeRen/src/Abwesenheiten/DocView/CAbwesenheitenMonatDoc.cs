/*
 * Represents one month of absences, stored as a file in the absences folder, with the file name
 * derived from the month. Its XML data is registered for both loading and saving.
 */
using System.Threading.Tasks;
using PelbeRen.Abwesenheiten.XMLElement;
using PelbeRen.Termine.Base;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Abwesenheiten.DocView;

public class CAbwesenheitenMonatDoc(
    CMonatJahr _MonatJahr) : CDocument
{
    public static readonly string Extension = "XINI";
    public static readonly string BasePath = "Abwesenheiten";
    public CMonatJahr m_MonatJahr = new(_MonatJahr);
    public CSuccessResult m_SuccessLaden;
    public XmlElementAbwesenheitDoc m_XmlData = new();

    public override CView CreateView()
    {
        return null;
    }

    public override string GetProjektFilesBasePath()
    {
        return BasePath;
    }

    public override string GetProjektFilesExtension()
    {
        return Extension;
    }

    public override string GetProjektTitle()
    {
        return "Abwesenheiten";
    }

    public override bool HabeZugangsrecht()
    {
        // Access depends only on the main access flag of the absences access information.
        return CZugangsrecht.Current.ZugangsInformation_Abwesenheiten.m_MainZugang;
    }

    protected override CAssistentMainPage_NewDocument CreateNewDocumentAssistent()
    {
        return null;
    }

    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
        // The same element is registered whether saving or loading, and Version is not used.
        AddXmlElement(m_XmlData);
    }

    public string GetFileName()
    {
        if (m_MonatJahr == null)
            return "Empty";
        // E.g. month 3 of 2024 gives "Urlaub_2024_03.XINI". The bulk download builds the same name
        // without the extension.
        return string.Format("Urlaub_{0:0000}_{1:00}.{2}",
            m_MonatJahr.m_Jahr, m_MonatJahr.m_Monat, Extension);
    }

    public bool FileExists()
    {
        return FileExists(GetFileName());
    }

    public async Task OnOpenDocument()
    {
        // The load result is kept in m_SuccessLaden rather than returned, so callers awaiting this
        // task must read it there.
        m_SuccessLaden = await OnOpenDocument(GetFileName());
    }

    public CSuccessResult OnOpenDocumentNow()
    {
        return OnOpenDocumentNow(GetFileName());
    }

    public override CSuccessResult OnOpenDocumentNow(string _Filename)
    {
        return base.OnOpenDocumentNow(_Filename);
    }
}
