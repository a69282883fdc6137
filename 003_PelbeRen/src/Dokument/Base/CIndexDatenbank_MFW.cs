/*
 * Index database for MFW documents, built from items that carry a BSTID.
 */
using PelbeRen.Dokument.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.Base
{
    #region XmlElementIndexDBItem_MFW
    class XmlElementIndexDBItem_MFW : XmlElementIndexDBItemMitBstID
    {
        public XmlElementIndexDBItem_MFW()
        {
        }
    }
    #endregion

    internal class CIndexDatenbank_MFW : Dokument.IndexDatenbank.CDokumentIndexDatenbank
    {
        /// <summary>
        /// Passed to the base as the index database version, together with the document type.
        /// </summary>
        static int CurrentVersionMFWIndexDB = 1;

        public CIndexDatenbank_MFW(CDokumentBaseDoc Doc)
            : base(Doc.m_DocumentTyp, CurrentVersionMFWIndexDB)
        {
        }

        #region Create
        /// <summary>
        /// Gives the base the item type to create when it loads or adds entries.
        /// </summary>
        protected override Dokument.IndexDatenbank.XmlElementDokumentIndexDBItem CreateIndexDBItem()
        {
            return new XmlElementIndexDBItem_MFW();
        }
        #endregion
    }

}
