/*
 * Document class for data of type XmlElementDokumentDoc_PRJ, exposing attached documents,
 * Baustellen data and PrjKalk data. Each getter returns null when m_Daten has another type. Access
 * follows the Projekte main access flag, and the view is CDokView_PRJ.
 */
using PelbeRen.Dokument.XMLElement;
using ObbeNex.XMLHelper;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.DocView
{
    public class CDokumentDoc_PRJ : CDokumentDoc_TabBaseMitBst
    {
        public CDokumentDoc_PRJ(Base.CDocumentTyp _DocumentTyp) : base(_DocumentTyp)
        {
        }

        protected override CDokView_TabBase CreateTabView()
        {
            return new CDokView_PRJ(this);
        }

        public override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_Projekte.m_MainZugang;
        }


        /// <summary>
        /// Public, unlike the matching helpers in the sibling document classes; returns null for
        /// data of another type.
        /// </summary>
        public XmlElementDokumentDoc_PRJ GetProjektDaten()
        {
            if (this.m_Daten is XmlElementDokumentDoc_PRJ)
                return this.m_Daten as XmlElementDokumentDoc_PRJ;

            return null;
        }

        public XmlElementAngehaengteDokumente GetAngehaengteDokumente()
        {
            var _PrjDaten = GetProjektDaten();
            if (_PrjDaten == null)
                return null;

            return _PrjDaten.m_XmlAngehaengteDokumente;
        }

        /// <summary>
        /// Returns -1 without matching data; otherwise the Baustellen ID, which the base class
        /// stores in the index item.
        /// </summary>
        protected override int GetBaustellenID()
        {
            XmlElementDokumentDoc_PRJ _ProjektDaten = GetProjektDaten();
            if (_ProjektDaten == null)
                return -1;

            return _ProjektDaten.m_XmlBaustellenDaten.m_XmlID.Value;
        }

        public XmlElementBaustellenDaten GetBaustellenDaten()
        {
            XmlElementDokumentDoc_PRJ _ProjektDaten = GetProjektDaten();
            if (_ProjektDaten == null)
                return null;

            return _ProjektDaten.m_XmlBaustellenDaten;
        }


        /// <summary>
        /// Returns null when the data has another type, like the other getters.
        /// </summary>
        public XmlElementPrjKalkDaten GetPrjKalkDaten()
        {
            XmlElementDokumentDoc_PRJ _ProjektDaten = GetProjektDaten();
            if (_ProjektDaten == null)
                return null;

            return _ProjektDaten.m_XmlPrjKalkDaten;
        }
    }
}
