/*
 * Configuration tab for appointment defaults that embeds an appointment editor whose reminder
 * flag, reminder time, category and status start from the current planner options. Every change in
 * the editor marks the configuration tab modified; OnUpdateData writes the four values back into
 * the current options and registers those options with the parent page for saving.
 */
using System.Collections.Generic;

using PelbeRen.Termine.Base;
using PelbeRen.Termine.Pages;

using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;

namespace PelbeRen.Pages
{
    #region CTabHeaderCtrlItem_TerminMain_Konfiguration

    internal class CTabHeaderCtrlItem_TerminMain_Konfiguration : CTabHeaderCtrlItem_TerminMain
    {
        private CTabHeaderCtrlItem_KonfigurationTerminplaner m_Parent;

        /// <summary>
        /// The base editor receives the configuration tab's own parent page, so editor and tab
        /// share the same page.
        /// </summary>
        internal CTabHeaderCtrlItem_TerminMain_Konfiguration(CTabHeaderCtrlItem_KonfigurationTerminplaner _Parent) : base(_Parent.m_Parent)
        {
            m_Parent = _Parent;
            // The inherited grid is cleared so that only the three inputs added below are shown.
            m_MainGrid.ResetContent();

            m_bErinnerung = CTerminplanerOptions.Current.m_bErinnerung;
            m_Erinnerungszeit = CTerminplanerOptions.Current.m_Erinnerungszeit;
            m_Kategorie = CTerminplanerOptions.Current.m_Kategorie;
            m_Status = CTerminplanerOptions.Current.m_Status;

            AddInput("Erinnerung", GetTextErinnerung, OnClickedErinnerung, null);
            AddInput("Kategorie", GetTextKategorie, OnClickedKategorie, null);
            AddInput("Status", GetTextStatus, OnClickedStatus, null);
        }

        protected override void OnChanged()
        {
            // Every edit marks the owning configuration tab modified before the inherited change
            // handling runs.
            m_Parent.SetModified();
            base.OnChanged();
        }
    }

    #endregion

    internal class CTabHeaderCtrlItem_KonfigurationTerminplaner : CTabPageKonfigurationBase
    {
        private CTabHeaderCtrlItem_TerminMain_Konfiguration m_TerminMain;

        public CTabHeaderCtrlItem_KonfigurationTerminplaner(PageKonfigurationBase _ParentContentPage) : base(_ParentContentPage, "Termin", null)
        {
            m_TerminMain = new CTabHeaderCtrlItem_TerminMain_Konfiguration(this);
        }

        /// <summary>
        /// Left empty because this tab shows the editor's view through GetMainView instead of frame
        /// contents.
        /// </summary>
        protected override void GetFrameContentList(List<ObbeNex.DocView.CFrameContent> content)
        {
        }

        protected override Microsoft.Maui.Controls.View GetMainView()
        {
            return m_TerminMain.m_Content;
        }

        public override CSuccessResult OnUpdateData()
        {
            CTerminplanerOptions.Current.m_bErinnerung = m_TerminMain.m_bErinnerung;
            CTerminplanerOptions.Current.m_Erinnerungszeit = m_TerminMain.m_Erinnerungszeit;
            CTerminplanerOptions.Current.m_Kategorie = m_TerminMain.m_Kategorie;
            CTerminplanerOptions.Current.m_Status = m_TerminMain.m_Status;

            // The options are queued for saving only after all four values are copied back; no
            // validation takes place and the result is always OK.
            m_Parent.AddForSave(CTerminplanerOptions.Current);
            return CSuccessResult.OK();
        }
    }

}
