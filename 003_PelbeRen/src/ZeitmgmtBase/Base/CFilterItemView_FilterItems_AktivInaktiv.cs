/*
 * Builds the filter list once from the view's data and tests single items against the selected
 * entry. Subclasses decide in AddFilter which filter items one data element contributes.
 * BuildFilter collects the contributions of every element from GetDaten and then finishes the list
 * with DoneAndInsertFilterGesamt. Enthaelt runs the same AddFilter on one element and checks
 * whether the selected entry is among its contributions.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using System;

namespace PelbeRen.ZeitmgmtBase.Base
{
    public abstract class CFilterItemView_FilterItems_AktivInaktiv : CFilterItemView_FilterItems
    {
        protected bool m_bAktiv;

        CZeitBaseView m_ZeitBaseView;

        /// <summary>
        /// The title gets the state appended, e.g. "Mitarbeiter" with _bAktiv true becomes
        /// "Mitarbeiter (aktiv)".
        /// </summary>
        public CFilterItemView_FilterItems_AktivInaktiv(CZeitBaseView _ZeitBaseView, string _Title, bool _bAktiv)
            : base(_ZeitBaseView, String.Format("{0} ({1})", _Title, _bAktiv ? "aktiv" : "inaktiv"))
        {
            m_bAktiv = _bAktiv;
            m_ZeitBaseView = _ZeitBaseView;
        }

        abstract protected void AddFilter(CFilterItemArray FilterItemArray, XmlElementZeitItemBase Item);

        override public void BuildFilter()
        {
            // A non-empty list counts as already built, so repeated calls keep the first list and
            // the picker indices stay stable.
            if(m_FilterItemArray.m_Array.Count > 0)
            {
                // Wir müssen die Liste nur 1x erstellen
                return;
            }

            foreach(XmlElementZeitItemBase Item in m_ZeitBaseView.GetDaten())
            {
                AddFilter(m_FilterItemArray, Item);
            }

            m_FilterItemArray.DoneAndInsertFilterGesamt();
        }

        public bool Enthaelt(XmlElementZeitItemBase Item)
        {
            CFilterItem current = GetCurFilter();
            // Without a valid selection every item passes the filter.
            if(current == null)
            {
                // Filter nicht auswählbar
                return true;
            }
            if(current.m_bIstGesamt)
            {
                return true;
            }

            // A separate array collects only this item's contributions, leaving the shared
            // m_FilterItemArray untouched.
            CFilterItemArray tempFilterItemArray = new();
            AddFilter(tempFilterItemArray, Item);

            return tempFilterItemArray.ItemExists(current);
        }
    }
}
