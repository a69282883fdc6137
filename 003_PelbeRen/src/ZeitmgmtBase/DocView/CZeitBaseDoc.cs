/*
 * Generic base for time-list documents. Each one is stored under "XINI"/"Zeitmgmt" with a file
 * name chosen by the subclass. The list object comes from the subclass constructor and is the only
 * XML element loaded and saved.
 */
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using WebServerBase.Zugriffsrechte;
using ObbeNex.XMLHelper;
using ObbeNex.DocView;
using ObbeNex.Controls;
using ObbeNex.Pages;
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtBase.Base;

namespace PelbeRen.ZeitmgmtBase.DocView
{
    public abstract class CZeitBaseDoc<T> : CSimpleOnlyDataDocument
        where T : XmlElementZeitItemBase, new()
    {
        public XmlElementValueList_ComplexData<T> m_Data;

        public CZeitBaseDoc(string _DataFilename, XmlElementValueList_ComplexData<T> _Data) : base("XINI", "Zeitmgmt", _DataFilename)
        {
            m_Data = _Data;
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_Data);
        }
        public abstract override bool HabeZugangsrecht();
    }
}
