/*
 * Base for string-picker filters whose choices are the texts of the CFilterItem objects in
 * m_FilterItemArray. The picker's selected index is mapped back to the filter item at the same
 * position, so the list order and the picker order must stay identical.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using System.Collections.Generic;

namespace PelbeRen.ZeitmgmtBase.Base
{
    // Basis für die Klasse Mitarbeiter, Baustelle, (Kostenarten lassen wir aus)
    public class CFilterItemView_FilterItems : CFilterItemView_StringPicker
    {
        CZeitBaseView m_ZeitBaseView;
        public CFilterItemArray m_FilterItemArray = new CFilterItemArray();

        public CFilterItemView_FilterItems(CZeitBaseView _ZeitBaseView, string _Title) : base(_ZeitBaseView, _Title)
        {
            m_ZeitBaseView = _ZeitBaseView;
        }

        /// <summary>
        /// Adds the texts in array order, so picker entry i always shows
        /// m_FilterItemArray.m_Array[i].
        /// </summary>
        protected override void AddValues(List<string> Array)
        {
            foreach(CFilterItem f in m_FilterItemArray.m_Array)
            {
                Array.Add(f.GetAsText());
            }
        }

        protected CFilterItem GetCurFilter()
        {
            // A negative index (nothing selected) or an index past the end, for example while the
            // list is still empty, yields null instead of throwing.
            if(m_SelectedIndex < 0 || m_SelectedIndex >= m_FilterItemArray.m_Array.Count)
            {
                return null;
            }
            else
            {
                return m_FilterItemArray.m_Array[m_SelectedIndex];
            }
        }
    }
}
