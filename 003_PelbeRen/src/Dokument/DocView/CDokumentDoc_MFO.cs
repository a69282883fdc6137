/*
 * Document class whose data, when it is an XmlElementDokumentDoc_MFO, exposes attached documents,
 * variables and Objektdaten. Each getter returns null when m_Daten has another type. Access rests
 * only on the Objekte main access flag of the current access rights, and the view is CDokView_MFO.
 */
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.XMLElement;
using ObbeNex.XMLHelper;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.DocView
{
    public class CDokumentDoc_MFO : CDokumentDoc_TabBase
    {
        public CDokumentDoc_MFO(CDocumentTyp _DocumentTyp) : base(_DocumentTyp)
        {
        }

        protected override CDokView_TabBase CreateTabView()
        {
            return new CDokView_MFO(this);
        }

        /// <summary>
        /// Overrides the base rule: only the Objekte main access flag of the current access rights
        /// decides.
        /// </summary>
        public override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_Objekte.m_MainZugang;
        }

        XmlElementDokumentDoc_MFO GetXmlObjektDaten()
        {
            if (this.m_Daten is XmlElementDokumentDoc_MFO)
                return this.m_Daten as XmlElementDokumentDoc_MFO;

            return null;
        }

        public XmlElementAngehaengteDokumente GetAngehaengteDokumente()
        {
            XmlElementDokumentDoc_MFO _XmlObjektDaten = GetXmlObjektDaten();
            if (_XmlObjektDaten == null)
                return null;

            return _XmlObjektDaten.m_XmlAngehaengteDokumente;
        }

        public XmlElementKontaktVariablen GetVariablen()
        {
            XmlElementDokumentDoc_MFO _XmlObjektDaten = GetXmlObjektDaten();
            if (_XmlObjektDaten == null)
                return null;

            return _XmlObjektDaten.m_XmlVariablen;
        }

        /// <summary>
        /// Returns false both when the data has another type and when the variable list is empty.
        /// </summary>
        public bool HabeVariablen()
        {
            XmlElementKontaktVariablen _Variablen = GetVariablen();
            if (_Variablen == null)
                return false;

            return _Variablen.GetList().Count > 0;
        }

        public XmlElementObjektdaten GetObjektdaten()
        {
            XmlElementDokumentDoc_MFO _XmlObjektDaten = GetXmlObjektDaten();
            if (_XmlObjektDaten == null)
                return null;

            return _XmlObjektDaten.m_XmlObjektdaten;

        }
    }
}
