/*
 * A searchable list tab titled "Kunden" that shows the CKundeDirekt entries in m_Data with a
 * one-line left/right template. It reports that it has data whenever m_Data is non-empty, never
 * requires data, and its load step always succeeds because the list is filled from outside and not
 * loaded here.
 */
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.XMLElement;
using PelbeRen.Kunden.Pages;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using PlattformSpecific;
using PlattformSpecific.NotificationImpl;
using System.Collections.Generic;

namespace PelbeRen.InterneMail.Pages
{
    public class CTabHeaderCtrlItem_KundenDirekt : CTabHeaderCtrlItem_ListViewMitSuche<CKundeDirekt>, ITabbedDialogBaseTab, ITabbedDialogBase
    {
        /// <summary>
        /// Not filled by this class; whoever creates the tab supplies the entries, and
        /// GetBaseDataArray hands this same list to the list view.
        /// </summary>
        public List<CKundeDirekt> m_Data = new List<CKundeDirekt>();
        PageBaseWithProgress m_Parent;

        public CTabHeaderCtrlItem_KundenDirekt(PageBaseWithProgress _Parent) : base("Kunden", null)
        {
            m_Parent = _Parent;
        }

        public CTabHeaderCtrlItem GetTab()
        {
            return this;
        }

        public CDialogSuccessResult HasData()
        {
            // Always succeeds; the flag only tells whether any customer is in the list.
            return CDialogSuccessResult.OK(m_Data.Count > 0, "");
        }

        public bool NeedData()
        {
            return false;
        }

        protected override Microsoft.Maui.Controls.DataTemplate CreateDataTemplate()
        {
            return CSimpleListEntry_OneLineLeftRight.CreateDataTemplate();
        }

        protected override IList<CKundeDirekt> GetBaseDataArray()
        {
            return m_Data;
        }

        protected override CSuccessResult HabeDatenGeladen()
        {
            return CSuccessResult.OK();
        }

    }



}
