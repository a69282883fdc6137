/*
 * Index database for PRJ documents, built from items that carry a BSTID.
 */
using PelbeRen.Dokument.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.Base
{
    #region XmlElementIndexDBItem_PRJ
    class XmlElementIndexDBItem_PRJ : XmlElementIndexDBItemMitBstID
    {
        public XmlElementIndexDBItem_PRJ()
        {
        }
    }
    #endregion

    internal class CIndexDatenbank_PRJ : Dokument.IndexDatenbank.CDokumentIndexDatenbank
    {
        /// <summary>
        /// Passed to the base as the index database version, together with the document type.
        /// </summary>
        static int CurrentVersionPrjIndexDB = 1;

        public CIndexDatenbank_PRJ(CDokumentBaseDoc Doc)
            : base(Doc.m_DocumentTyp, CurrentVersionPrjIndexDB)
        {
        }

        #region Create
        /// <summary>
        /// Gives the base the item type to create when it loads or adds entries.
        /// </summary>
        protected override Dokument.IndexDatenbank.XmlElementDokumentIndexDBItem CreateIndexDBItem()
        {
            return new XmlElementIndexDBItem_PRJ();
        }
        #endregion
    }

}
