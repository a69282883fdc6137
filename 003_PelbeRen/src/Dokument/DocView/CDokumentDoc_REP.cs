/*
 * Document class for data of type XmlElementDokumentDoc_REP, which refers to a Baustelle only by
 * ID. After the document opens, a separate CBaustellenDoc is opened when that ID is not negative.
 * GetBaustellenItem looks up the matching item in that CBaustellenDoc; if opening it failed, the
 * object is dropped and the lookup gives null. The ID also reaches the index item through
 * GetBaustellenID, and the view is CDokView_REP.
 */
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;

namespace PelbeRen.Dokument.DocView
{
    public class CDokumentDoc_REP : CDokumentDoc_TabBaseMitBst
    {
        /// <summary>
        /// Null until a document with a non-negative Baustellen ID opens, and again after a failed
        /// open.
        /// </summary>
        CBaustellenDoc m_BaustellenDoc;
        public CDokumentDoc_REP(CDocumentTyp_REP _DocumentTyp) : base(_DocumentTyp)
        {
        }

        protected override CDokView_TabBase CreateTabView()
        {
            return new CDokView_REP(this);
        }

        public XmlElementDokumentDoc_REP GetReparaturDaten()
        {
            if (this.m_Daten is XmlElementDokumentDoc_REP)
                return this.m_Daten as XmlElementDokumentDoc_REP;

            return null;
        }

        public override CSuccessResult OnOpenDocumentNow(string _Filename)
        {
            CSuccessResult _Created = base.OnOpenDocumentNow(_Filename);
            if (CSuccessResult.Success(_Created))
            {
                var _ReparaturDaten = GetReparaturDaten();
                if (_ReparaturDaten != null)
                {
                    // A negative ID means no Baustelle is referenced, so nothing more is loaded.
                    if (_ReparaturDaten.m_XmlBaustellenID.Value >= 0)
                    {
                        m_BaustellenDoc = new CBaustellenDoc();
                        if (!CSuccessResult.Success(m_BaustellenDoc.OnOpenDocumentNow()))
                            m_BaustellenDoc = null;
                    }
                }
            }
            return _Created;
        }

        protected override int GetBaustellenID()
        {
            XmlElementDokumentDoc_REP _Daten = GetReparaturDaten();
            if (_Daten == null)
                return -1;

            return _Daten.m_XmlBaustellenID.Value;
        }

        public XmlElementBaustellenItem GetBaustellenItem()
        {
            XmlElementDokumentDoc_REP _Daten = GetReparaturDaten();
            if(_Daten != null)
            {
                if(_Daten.m_XmlBaustellenID.Value >= 0 && m_BaustellenDoc != null)
                {
                    // Linear search for the first item whose ID equals the stored ID; gives null
                    // if none matches.
                    foreach(XmlElementBaustellenItem _Bst in m_BaustellenDoc.m_Daten.GetList())
                    {
                        if (_Bst.m_XmlID.Value == _Daten.m_XmlBaustellenID.Value)
                            return _Bst;
                    }

                }
            }

            return null;
        }
    }
}
