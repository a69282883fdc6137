/*
 * Two filename-list document variants, one for projects and one for repairs, share
 * CDocument_FilenameListBase. Each differs only in the key passed to the base constructor, the
 * document type it reports and the access flag that decides direct access.
 */
using PelbeRen.Dokument.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using ObbeNex;
using ObbeNex.Base;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.FotoDoku.DocView
{
    class CDocument_FilenameList_PRJ : CDocument_FilenameListBase
    {
        public CDocument_FilenameList_PRJ()
            :base("FileNameListPRJ")
        {
        }

        public override CDocumentTyp GetDocumentTyp()
        {
            return CDocumentTyp_PRJ.This;
        }

        /// <summary>
        /// Direct access for the project list follows the main project access flag of the current
        /// user rights.
        /// </summary>
        protected override bool HabeZugangsrecht_DirektZugang()
        {
            return CZugangsrecht.Current.ZugangsInformation_Projekte.m_MainZugang;
        }

    }

    class CDocument_FilenameList_REP : CDocument_FilenameListBase
    {
        public CDocument_FilenameList_REP()
            : base("FileNameListREP")
        {
        }

        public override CDocumentTyp GetDocumentTyp()
        {
            return CDocumentTyp_REP.This;
        }

        /// <summary>
        /// Direct access for the repair list follows the repair flag in the document access
        /// information.
        /// </summary>
        protected override bool HabeZugangsrecht_DirektZugang()
        {
            return CZugangsrecht.Current.ZugangsInformation_Dokument.m_HabeZugangReparatur;
        }

    }
}
