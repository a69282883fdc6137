/*
 * Shows the brochure files in a list sorted by name with the alphabetic-numeric flag set, and
 * opens a selected file in the PDF viewer. The constructor installs the brochure update steps and
 * the download page factory. The available list actions are extended with sharing and, where the
 * platform allows it, opening in an external app.
 */
using PelbeRen.Pages;
using PelbeRen.Prospekte.DocView;
using ObbeNex.Base;
using ObbeNex.Pages;

namespace PelbeRen.Prospekte.Pages
{
    class PageProspekteDateiListe : PageStammdatenDateiListe<CProspektDocument>
    {
        public PageProspekteDateiListe() :
            base()
        {
            m_bSortFileNameAlphabetischNumerisch = true;

            m_CurrentSortierSpalte = "Name";
            // The start direction is not fixed here; it comes from the base default for the Name
            // column.
            m_CurrentSortierRichtungAufsteigend = IstDefaultSortierRichtungAufsteigend("Name");

            m_AktualisierungDirect = new Datenaktualisierung.CAktualisierungDirect_Prospekte();
            m_CreateDownloadPage = new CCreateDownloadPage_Prospekte();
        }

        protected override async void OpenDocumentFile(ObbeNex.AcrIOReplacement.MFFSFile FileItem)
        {
            await ObbeNex.PDF.CPDFViewerHelper.ShowPDF(this, FileItem.FullName);
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return PelbeRen.Base.CInfoUeberDatenstand.Current.m_PropProspekte;
        }

        protected override void InitVerfuegbareListenActions()
        {
            base.InitVerfuegbareListenActions();
            // The base actions are kept and the share action is appended after them; the external
            // open action is offered only when the platform reports support.
            m_VerfuegbareListenActions.Add(new PelbeRen.Prospekte.Pages.CListViewListenModus_Teilen(this));

            if (PlattformSpecific.CPlattformSpecific.SupportOpenInExternalApp())
                m_VerfuegbareListenActions.Add(new CListViewListenModus_ExternOeffnen(this));
        }

        protected override string GetSimpleItemText(string Text)
        {
            // When Text equals the name of a directory in the loaded list, it is returned
            // unchanged. All other text, and any text when no list or no data is loaded, goes to
            // the base implementation.
            if (m_ItemListSource != null)
                if (m_ItemListSource.HasData())
                {
                    foreach (CListViewItemFile Item in m_ItemListSource.GetGesamtArray())
                    {
                        if (Item.m_IsDirectory)
                        {
                            if (Item.GetName() == Text)
                            {
                                return Text;
                            }
                        }
                    }
                }
            return base.GetSimpleItemText(Text);
        }

        /// <summary>
        /// Lets the list page create the brochure-specific download page.
        /// </summary>
        internal class CCreateDownloadPage_Prospekte : PelbeRen.Base.CCreateDownloadPage
        {
            public override PelbeRen.Pages.PageStammdatenDateiDownload CreatePageStammdatenDateiDownload()
            {
                return new PageStammdatenDateiDownload_Prospekte();
            }
        }
    }
}
