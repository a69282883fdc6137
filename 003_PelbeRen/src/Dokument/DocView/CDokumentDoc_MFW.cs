/*
 * Document class for data of type XmlElementDokumentDoc_MFW, exposing Baustellen data, attached
 * documents, variables, and Termin and Planungs data. Each getter returns null when m_Daten has
 * another type. Because it derives from CDokumentDoc_TabBaseMitBst, GetBaustellenID supplies the
 * ID written into index database items. Access follows the Wartungen main access flag, and the
 * view is CDokView_MFW.
 */
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.XMLElement;
using ObbeNex.XMLHelper;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.DocView
{
    public class CDokumentDoc_MFW : CDokumentDoc_TabBaseMitBst
    {
        public CDokumentDoc_MFW(CDocumentTyp _DocumentTyp) : base(_DocumentTyp)
        {
        }

        protected override CDokView_TabBase CreateTabView()
        {
            return new CDokView_MFW(this);
        }

        public override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_Wartungen.m_MainZugang;
        }

        /// <summary>
        /// The type check lets every getter below fall back to null instead of failing on another
        /// data type.
        /// </summary>
        XmlElementDokumentDoc_MFW GetWartungsDaten()
        {
            if (this.m_Daten is XmlElementDokumentDoc_MFW)
                return this.m_Daten as XmlElementDokumentDoc_MFW;

            return null;
        }

        /// <summary>
        /// Gives -1 when the data has another type; otherwise the Baustellen data's ID, which
        /// InitIndexDBItem writes into the index item.
        /// </summary>
        protected override int GetBaustellenID()
        {
            var _WartungsDaten = GetWartungsDaten();
            if (_WartungsDaten == null)
                return -1;

            return _WartungsDaten.m_XmlBaustellenDaten.m_XmlID.Value;
        }

        public XmlElementAngehaengteDokumente GetAngehaengteDokumente()
        {
            var _WartungsDaten = GetWartungsDaten();
            if (_WartungsDaten == null)
                return null;

            return _WartungsDaten.m_XmlAngehaengteDokumente;
        }

        public XmlElementBaustellenDaten GetBaustellenDaten()
        {
            var _WartungsDaten = GetWartungsDaten();
            if (_WartungsDaten == null)
                return null;

            return _WartungsDaten.m_XmlBaustellenDaten;
        }

        public XmlElementKontaktVariablen GetVariablen()
        {
            var _WartungsDaten = GetWartungsDaten();
            if (_WartungsDaten == null)
                return null;

            return _WartungsDaten.m_XmlVariablen;
        }

        /// <summary>
        /// Returns false when there is no variables element or when it is empty.
        /// </summary>
        public bool HabeVariablen()
        {
            XmlElementKontaktVariablen _Variablen = GetVariablen();
            if (_Variablen == null)
                return false;

            return _Variablen.GetList().Count > 0;
        }

        public XmlElementWartungTerminDaten GetTerminDaten()
        {
            var _WartungsDaten = GetWartungsDaten();
            if (_WartungsDaten == null)
                return null;

            return _WartungsDaten.m_XmlTerminDaten;
        }

        public XmlElementWartungTerminDaten GetPlanungsdaten()
        {
            var _WartungsDaten = GetWartungsDaten();
            if (_WartungsDaten == null)
                return null;

            return _WartungsDaten.m_XmlPlanungsdaten;
        }

        /// <summary>
        /// True if either the Termin data or the Planungs data has at least one entry; a null
        /// element counts as empty, so two null elements give false.
        /// </summary>
        public bool HabePlanungsOderTerminDaten()
        {

            XmlElementWartungTerminDaten _TermineDaten = GetTerminDaten();
            XmlElementWartungTerminDaten _PlanungsDaten = GetPlanungsdaten();

            if (_TermineDaten != null)
                if (_TermineDaten.GetList().Count > 0)
                    return true;

            if (_PlanungsDaten != null)
                if (_PlanungsDaten.GetList().Count > 0)
                    return true;

            return false;
        }
    }
}
