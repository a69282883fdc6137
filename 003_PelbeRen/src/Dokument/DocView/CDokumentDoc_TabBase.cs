/*
 * Two abstract document bases. CDokumentDoc_TabBase makes CreateView return whatever CreateTabView
 * builds, so subclasses only supply their tab view. CDokumentDoc_TabBaseMitBst adds a Baustellen
 * ID that each subclass computes and that is written into index database items.
 */
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.IndexDatenbank;
using PelbeRen.Dokument.XMLElement;
using ObbeNex.XMLHelper;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.DocView
{
    public abstract class CDokumentDoc_TabBase : CDokumentBaseDoc
    {
        public CDokumentDoc_TabBase(Base.CDocumentTyp _DocumentTyp) : base(_DocumentTyp)
        {
        }

        public override ObbeNex.DocView.CView CreateView()
        {
            return CreateTabView();
        }

        protected abstract CDokView_TabBase CreateTabView();
    }

    public abstract class CDokumentDoc_TabBaseMitBst : CDokumentDoc_TabBase
    {
        public CDokumentDoc_TabBaseMitBst(Base.CDocumentTyp _DocumentTyp) : base(_DocumentTyp)
        {
        }

        /// <summary>
        /// Only items of type XmlElementIndexDBItemMitBstID receive the ID; other items keep just
        /// the base initialisation.
        /// </summary>
        public override void InitIndexDBItem(XmlElementDokumentIndexDBItem _Item)
        {
            base.InitIndexDBItem(_Item);
            PelbeRen.Dokument.Base.XmlElementIndexDBItemMitBstID _ItemWarnung = _Item as PelbeRen.Dokument.Base.XmlElementIndexDBItemMitBstID;
            if (_ItemWarnung != null)
                _ItemWarnung.m_XmlBstID.Value = this.GetBaustellenID();
        }

        protected abstract int GetBaustellenID();
    }
}
