/*
 * Holds the list of Baustellen items as a document and registers that list as its only XML
 * element, for both load and save. After a successful open it sorts the list case-insensitively by
 * each item's m_XmlName.
 */
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.ZeitmgmtBase.DocView
{
    public class CBaustellenDoc : CSimpleOnlyDataDocument
    {
        public XmlElementBaustellenItemArray m_Daten = new XmlElementBaustellenItemArray();

        public CBaustellenDoc() : base("XINI", "Zeitmgmt", "Baustellen")
        {
        }
        public override string GetProjektTitle()
        {
            return "Baustellen";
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
                // Sorting runs only on success, so a failed open leaves the list as loaded and the
                // caller still gets the failure result unchanged.
                m_Daten.GetList().Sort(CompareName);
            }
            return Result;
        }
        private int CompareName(XmlElementBaustellenItem x, XmlElementBaustellenItem y)
        {
            return CCompare.CompareNoCase(x.m_XmlName.Value, y.m_XmlName.Value);
        }
    }
}
