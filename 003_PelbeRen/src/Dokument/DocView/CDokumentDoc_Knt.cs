/*
 * Gives typed access to contact document data. When m_Daten is an XmlElementDokumentDoc_Knt, the
 * getters return its variable list and object data, otherwise null. The Habe methods turn these
 * into yes/no answers, treating null as absent and, for variables, an empty list as absent too.
 * CreateTabView supplies CDokView_Knt as the view.
 */
using PelbeRen.Dokument.XMLElement;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.DocView
{
    public class CDokumentDoc_Knt : CDokumentDoc_TabBase
    {
        public CDokumentDoc_Knt(Base.CDocumentTyp _DocumentTyp) : base(_DocumentTyp)
        {
        }


        protected override CDokView_TabBase CreateTabView()
        {
            return new CDokView_Knt(this);
        }

        /// <summary>
        /// Returns null when the loaded data has another type, and every getter passes that null
        /// on.
        /// </summary>
        XmlElementDokumentDoc_Knt GetKontaktDaten()
        {
            if (this.m_Daten is XmlElementDokumentDoc_Knt)
                return this.m_Daten as XmlElementDokumentDoc_Knt;

            return null;
        }

        public XmlElementValueList_ComplexData<XmlElementKontaktVariable> GetKontaktVariablen()
        {
            XmlElementDokumentDoc_Knt _KontaktDaten = GetKontaktDaten();
            if (_KontaktDaten == null)
                return null;

            return _KontaktDaten.m_XmlKontaktVariablen;
        }

        public XmlElementKontaktObjektdaten GetKontaktObjektdaten()
        {
            XmlElementDokumentDoc_Knt _KontaktDaten = GetKontaktDaten();
            if (_KontaktDaten == null)
                return null;

            return _KontaktDaten.m_XmlKontaktObjektdaten;
        }

        public bool HabeKontaktVariablen()
        {
            XmlElementValueList_ComplexData<XmlElementKontaktVariable> _Variablen = GetKontaktVariablen();
            if (_Variablen == null)
                return false;

            return _Variablen.GetList().Count > 0;
        }

        public bool HabeKontaktObjektdaten()
        {
            if (GetKontaktObjektdaten() == null)
                return false;

            return true;
        }
    }
}
