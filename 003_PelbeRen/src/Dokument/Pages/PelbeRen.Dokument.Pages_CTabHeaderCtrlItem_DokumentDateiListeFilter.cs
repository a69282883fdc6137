/*
 * Implements the filter tab of a document file list and the extra per-file checks the list
 * applies. The base tab always registers a time filter and rejects files whose last write date
 * lies outside it. The subclass adds a Baustelle status filter, and it rejects files whose index
 * entry carries a BstID of a site with the wrong imBau state. The UI, background loading and saved
 * state are delegated to the CFilterItemGrid that holds all registered filters. The filter
 * management class at the end creates the subclass and presets the status filter to "aktiv".
 */
using System;
using System.Collections.Generic;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;


namespace PelbeRen.Dokument.Pages
{
    // -----------------------------------------------------------------------------------------------------------------------------
    public class CTabHeaderCtrlItem_DokumentDateiListeFilter : CTabHeaderCtrlItem, IFilterMainPage
    {
        /// <summary>
        /// Holds every filter registered through AddFilter and provides the view, the background
        /// work and the saved state for this tab.
        /// </summary>
        public CFilterItemGrid m_FilterItems = new CFilterItemGrid();
        /// <summary>
        /// Kept as a field because MatchtZusatzfilter reads it directly.
        /// </summary>
        protected CFilterItemView_Zeit m_FilterZeit;

        protected PelbeRen.Dokument.DocView.PageDokumentDateiListe m_PageDokumentDateiListe;

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_DokumentDateiListeFilter(PelbeRen.Dokument.DocView.PageDokumentDateiListe _PageDokumentDateiListe)
            : base("Filter", "Filter.png")
        {
            m_PageDokumentDateiListe = _PageDokumentDateiListe;

            // The time filter is registered in every instance, so every derived filter tab has it
            // too.
            AddFilter(m_FilterZeit = new CFilterItemView_Zeit(m_PageDokumentDateiListe));
        }

        //---------------------------------------------------------------------------------------
        public void AddFilter(CFilterItemView Filter)
        {
            // Each filter adds itself to the grid's filter array; the grid then handles it
            // together with the others.
            Filter.AddFilter(m_FilterItems.m_FilterArray);
        }


        //---------------------------------------------------------------------------------------
        public override void OnFirstEnterPage()
        {
            base.OnFirstEnterPage();

            // The tab's view is built from the filter grid the first time the tab is entered.
            m_Content = m_FilterItems.GetMainView();
        }

        //---------------------------------------------------------------------------------------
        public bool NeedsDataProcessingInBackgroundMain()
        {
            return m_FilterItems.NeedsDataProcessingInBackgroundMain();
        }

        //---------------------------------------------------------------------------------------
        // der Rest greift auf NeedsDataProcessingInBackgroundMain zurück
        public override bool NeedsDataProcessingInBackground()
        {
            return NeedsDataProcessingInBackgroundMain();
        }

        //---------------------------------------------------------------------------------------
        public override bool NeedsDataProcessingInBackground_ReEnterTab()
        {
            return NeedsDataProcessingInBackgroundMain();
        }

        //---------------------------------------------------------------------------------------
        // das ist für den Reset, responsible bleiot auf MainThread)
        public override void InitDataBk()
        {
            // The filter grid performs the reset work in the background step.
            m_FilterItems.InitDataBk();
        }

        //---------------------------------------------------------------------------------------
        public override void UpdateUI()
        {
            m_FilterItems.UpdateUI();
        }

        //---------------------------------------------------------------------------------------
        public override void OnShow()
        {
            base.OnShow();
            // Each time the tab is shown, the changed flag is cleared, so only edits made during
            // this visit count as changes.
            m_FilterItems.m_bFilterChanged = false;
        }

        //------------------------------------------------------------------------------------
        public virtual bool MatchtZusatzfilter(CListViewItemFile Item)
        {
            // Files without a last write time always pass the time filter; otherwise the time is
            // converted to a T_Datum and must lie in the selected range.
            if (Item.m_LastWriteTime != null)
            {
                T_Datum Datum = new T_Datum();
                Datum.InitFrom(Item.m_LastWriteTime.Value);

                if (!m_FilterZeit.Enthaelt(Datum))
                {
                    return false;
                }
            }

            return true;
        }

        //------------------------------------------------------------------------------------
        public void SetNewPageParent(PageBaseWithProgress Page)
        {
            // Passes the new page to the filter grid.
            m_FilterItems.SetNewPageParent(Page);
        }

        //------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem GetTab()
        {
            // Lets IFilterMainPage callers reach the tab object itself.
            return this;
        }

        //------------------------------------------------------------------------------------
        public void SaveState()
        {
            // SaveState and ResetFromSavedState are passed to the grid, so all filters are saved
            // and restored together.
            m_FilterItems.SaveState();
        }

        //------------------------------------------------------------------------------------
        public void ResetFromSavedState()
        {
            m_FilterItems.ResetFromSavedState();
        }
    }

    // ------------------------------------------
    public class CFilterItemView_Baustellenzustand : CFilterItemView_StringPicker
    {
        private PelbeRen.Dokument.DocView.PageDokumentDateiListe m_PageDokumentDateiListe;

        public CFilterItemView_Baustellenzustand(PelbeRen.Dokument.DocView.PageDokumentDateiListe _Parent)
            : base(_Parent, "Status")
        {
            m_PageDokumentDateiListe = _Parent;
        }

        //---------------------------------------------------------------------------------------
        protected override void AddValues(List<string> Array)
        {
            // The order of the entries fixes what each m_SelectedIndex means in Match(int): 0
            // Alles, 1 aktiv, 2 inaktiv.
            Array.Add("Alles");
            Array.Add("aktiv");
            Array.Add("inaktiv");
        }

        //---------------------------------------------------------------------------------------
        public bool Match(int BstID, bool imBau)
        {
            // Looks up the site for the ID; an unknown ID makes the file fail both the aktiv and
            // the inaktiv choice.
            PelbeRen.ZeitmgmtBase.XMLElement.XmlElementBaustellenItem? BaustellenItem =
                PelbeRen.ZeitmgmtBase.Base.CSeriennummernHelper.Current.GetBaustellenItemZuID(BstID);

            if (BaustellenItem == null)
                return false;

            return (BaustellenItem.imBau == imBau);
        }

        //---------------------------------------------------------------------------------------
        public bool Match(int BstID)
        {
            // Index 0 accepts everything, 1 requires imBau true, 2 requires imBau false; any other
            // index also accepts.
            if (m_SelectedIndex == 0)
            {
                return true;
            }
            else if (m_SelectedIndex == 1)
            {
                return Match(BstID, true);
            }
            else if (m_SelectedIndex == 2)
            {
                return Match(BstID, false);
            }

            return true;
        }
    }

    // ------------------------------------------
    class CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst : CTabHeaderCtrlItem_DokumentDateiListeFilter
    {
       /// <summary>
       /// Internal so that the filter management below can preset its selection after creating the
       /// tab.
       /// </summary>
       internal CFilterItemView_Baustellenzustand m_FilterBaustellenzustand;

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst(PelbeRen.Dokument.DocView.PageDokumentDateiListe _PageDokumentDateiListe)
            : base(_PageDokumentDateiListe)
        {
            // Registered after the time filter that the base constructor adds.
            AddFilter(m_FilterBaustellenzustand = new CFilterItemView_Baustellenzustand(m_PageDokumentDateiListe));
        }


        //---------------------------------------------------------------------------------------
        public override bool MatchtZusatzfilter(CListViewItemFile Item)
        {
            // The time filter is checked first, and a file it rejects is never looked up in the
            // index.
            if (!base.MatchtZusatzfilter(Item))
            {
                return false;
            }


            // Only index entries of the type that carries a BstID are checked against the status
            // filter; files without such an entry pass.
            PelbeRen.Dokument.Base.XmlElementIndexDBItemMitBstID? x = m_PageDokumentDateiListe.FindIndexDBItem(Item.m_IFile) as PelbeRen.Dokument.Base.XmlElementIndexDBItemMitBstID;
            if (x != null)
            {
                if (!m_FilterBaustellenzustand.Match(x.m_XmlBstID.Value))
                {
                    return false;
                }
            }

            return true;
        }
    }

    // ------------------------------------------
    abstract class CFilterVerwaltungDokumentDateiListeMitBst : PelbeRen.Dokument.Base.CFilterVerwaltungDokumentDateiListe
    {
        //---------------------------------------------------------------------------------------
        public CFilterVerwaltungDokumentDateiListeMitBst(PelbeRen.Dokument.DocView.PageDokumentDateiListe _Parent)
            :
            base(_Parent)
        {
        }


        //------------------------------------------------------------------------------------
        public abstract CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst CreateFilterMitBst();

        //------------------------------------------------------------------------------------
        public override IFilterMainPage CreateFilter()
        {
            // The plain factory returns the MitBst variant, so every filter created here has the
            // status filter.
            return CreateFilterMitBst();
        }

        //---------------------------------------------------------------------------------------
        public override void SetzeInitialenFilter()
        {
            // The initial filter starts with status index 1 ("aktiv"), so the list first shows
            // only files of sites whose imBau is true.
            m_CurFilter = CreateFilter();
            CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst? x = m_CurFilter as CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst;
            if (x != null)
            {
                x.m_FilterBaustellenzustand.m_SelectedIndex = 1;
            }
        }
    }
}
