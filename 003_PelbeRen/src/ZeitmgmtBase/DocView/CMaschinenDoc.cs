/*
 * Holds the list of Maschinen items as a document and registers it as the only XML element,
 * whatever bSave or Version are. A successful open sorts the list case-insensitively by
 * m_XmlBezeichnung.
 */
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.ZeitmgmtBase.DocView
{
    public class CMaschinenDoc : CSimpleOnlyDataDocument
    {
        public XmlElementMaschinenItemArray m_Daten = new XmlElementMaschinenItemArray();

        public CMaschinenDoc() : base("XINI", "Zeitmgmt", "Maschinen")
        {
        }
        public override string GetProjektTitle()
        {
            return "Maschinen";
        }
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_Daten);
        }
        public override async Task<CSuccessResult> OnOpenDocument(string _Filename)
        {
            CSuccessResult Result = await base.OnOpenDocument(_Filename);
            if (CSuccessResult.Success(Result))
            {
                // List.Sort is not stable, so items that CompareName treats as equal may end up in
                // either order after each open.
                m_Daten.GetList().Sort(CompareName);
            }
            return Result;
        }
        private int CompareName(XmlElementMaschinenItem x, XmlElementMaschinenItem y)
        {
            return CCompare.CompareNoCase(x.m_XmlBezeichnung.Value, y.m_XmlBezeichnung.Value);
        }
    }
}
