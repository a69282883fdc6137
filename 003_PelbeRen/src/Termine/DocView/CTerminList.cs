/*
 * Links the search box of a list view to the appointment view: each search stores the term on the
 * view, rebuilds the view's list and returns a copy of the resulting entries.
 */
using PelbeRen.Termine.Base;
using ObbeNex.Base;
using ObbeNex.Controls;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui;

namespace PelbeRen.Termine.DocView
{
    public class MFListViewMitSuche_Termin : MFListViewMitSuche<CTerminListEntryBase>
    {
        CTerminView m_TerminView;
        public MFListViewMitSuche_Termin(CTerminView _TerminView)
        {
            m_TerminView = _TerminView;
        }

        protected override async Task<IList<CTerminListEntryBase>> GetFilteredList(CancellationToken cancelToken, string Suchbegriff)
        {
            // The term is set before BuildListData so the rebuild can filter by it.
            m_TerminView.CurrentSuchbegriff = Suchbegriff;
            await m_TerminView.BuildListData();

            // A copy, so later rebuilds of m_TerminDataListe do not change the returned list.
            var ret = new CTerminListe();
            ret.AddRange(m_TerminView.m_TerminDataListe);
            return ret;
        }
    }

    public class CTerminListe : List<CTerminListEntryBase>
    {
        public CTerminListe()
        {
        }
    }
}
