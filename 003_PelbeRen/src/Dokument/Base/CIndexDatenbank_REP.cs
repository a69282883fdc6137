/*
 * Index database for REP documents, built from items that carry a BSTID.
 */
using PelbeRen.Dokument.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.Base
{
    #region XmlElementIndexDBItem_REP
    class XmlElementIndexDBItem_REP : XmlElementIndexDBItemMitBstID
    {
        public XmlElementIndexDBItem_REP()
        {
        }
    }
    #endregion

    internal class CIndexDatenbank_REP : Dokument.IndexDatenbank.CDokumentIndexDatenbank
    {
        /// <summary>
        /// Passed to the base as the index database version, together with the document type.
        /// </summary>
        static int CurrentVersionREPIndexDB = 1;

        public CIndexDatenbank_REP(CDokumentBaseDoc Doc)
            : base(Doc.m_DocumentTyp, CurrentVersionREPIndexDB)
        {
        }

        #region Create
        /// <summary>
        /// Gives the base the item type to create when it loads or adds entries.
        /// </summary>
        protected override Dokument.IndexDatenbank.XmlElementDokumentIndexDBItem CreateIndexDBItem()
        {
            return new XmlElementIndexDBItem_REP();
        }
        #endregion
    }

}
