/*
 * Holds the Nutzer item list as a document and registers it as the only XML element for load and
 * save. Unlike the two other documents, it keeps the loaded order.
 */
using PelbeRen.Nutzer.XMLElement;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.ZeitmgmtBase.DocView
{
    public class CNutzerDoc : CSimpleOnlyDataDocument
    {
        public XmlElementNutzerItemArray m_Daten = new XmlElementNutzerItemArray();

        public CNutzerDoc() : base("XINI", "Zeitmgmt", "Nutzer")
        {
        }
        public override string GetProjektTitle()
        {
            return "Nutzer";
        }
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_Daten);
        }
    }
}
