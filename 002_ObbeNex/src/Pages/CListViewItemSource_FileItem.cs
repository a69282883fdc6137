/*
 * Chooses how a list of file entries is sorted when a column title is picked, and keeps the page
 * that owns a file-list display mode. GetComperator maps the title to one of three virtual factory
 * methods, and each returns a new comparer. Each comparer wraps one static comparison from
 * CListViewItemFile. The constructor flag decides once which of the two name comparisons every
 * later name sort uses.
 */
using Microsoft.Maui.Controls;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using System;
using System.Collections.Generic;
using SkiaSharp;
using static ObbeNex.Base.CListViewItemFile;

namespace ObbeNex.Pages
{
    /// <summary>
    /// The list source for file entries, which chooses the sort order by column name.
    /// </summary>
    public class CListViewItemSource_FileItem : CListViewItemSource<CListViewItemFile>
    {
        /// <summary>
        /// Set only in the constructor and read only by GetComperator_FileName, so every name sort
        /// of this source uses the same mode.
        /// </summary>
        bool m_bSortFileNameAlphabetischNumerisch;
        public CListViewItemSource_FileItem(List<CListViewItemFile> _ItemSource, bool _bSortFileNameAlphabetischNumerisch) : base(_ItemSource)
        {
            m_bSortFileNameAlphabetischNumerisch = _bSortFileNameAlphabetischNumerisch;
        }
        /// <summary>
        /// The factories are virtual so a derived source can swap one sort order and keep the
        /// column matching in GetComperator. Each call builds a new comparer instance.
        /// </summary>
        protected virtual IComparer<CListViewItemFile> GetComperator_LastWriteTimeDate()
        {
            return new CListViewItemComperator_FileItem_LastWriteTimeDate();
        }
        protected virtual IComparer<CListViewItemFile> GetComperator_FileSize()
        {
            return new CListViewItemComperator_FileItem_Groesse();
        }
        protected virtual IComparer<CListViewItemFile> GetComperator_FileName()
        {
            // True selects Compare_Name_AlphabetischNumerisch, false selects the plain
            // Compare_Name.
            if (m_bSortFileNameAlphabetischNumerisch)
            {
                return new CListViewItemComperator_FileItem_Name_AlphabetischNumerisch();
            }
            return new CListViewItemComperator_FileItem_Name();
        }
        /// <summary>
        /// The column titles are matched exactly and are case-sensitive. Any other title, including
        /// the name column, sorts by file name.
        /// </summary>
        protected override IComparer<CListViewItemFile> GetComperator(string Spalte)
        {
            // Equals is called on Spalte itself, so a null column title throws a
            // NullReferenceException instead of falling through to the name sort.
            if (Spalte.Equals("Datum"))
            {
                return GetComperator_LastWriteTimeDate();
            }
            else if (Spalte.Equals("Größe"))
            {
                return GetComperator_FileSize();
            }
            return GetComperator_FileName();
        }
        /// <summary>
        /// Adapts a Comparison delegate to IComparer, so each sort order needs only a constructor.
        /// </summary>
        private class CListViewItemComperator_FileItem_Base : IComparer<CListViewItemFile>
        {
            Comparison<CListViewItemFile> m_Compare;
            public CListViewItemComperator_FileItem_Base(Comparison<CListViewItemFile> _Compare)
            {
                m_Compare = _Compare;
            }
            /// <summary>
            /// Forwards the call unchanged, so the sign, the handling of equal items and any null
            /// handling all come from the wrapped CListViewItemFile method.
            /// </summary>
            public int Compare(CListViewItemFile x, CListViewItemFile y)
            {
                return m_Compare(x, y);
            }
        }
        /// <summary>
        /// Each nested comparer only binds one static comparison through the base constructor and
        /// adds no state.
        /// </summary>
        class CListViewItemComperator_FileItem_Name : CListViewItemComperator_FileItem_Base
        {
            public CListViewItemComperator_FileItem_Name() : base(CListViewItemFile.Compare_Name)
            {
            }
        }
        class CListViewItemComperator_FileItem_Name_AlphabetischNumerisch : CListViewItemComperator_FileItem_Base
        {
            public CListViewItemComperator_FileItem_Name_AlphabetischNumerisch() : base(CListViewItemFile.Compare_Name_AlphabetischNumerisch)
            {
            }
        }
        class CListViewItemComperator_FileItem_LastWriteTimeDate : CListViewItemComperator_FileItem_Base
        {
            public CListViewItemComperator_FileItem_LastWriteTimeDate() : base(CListViewItemFile.Compare_LastWriteTimeDate)
            {
            }
        }
        class CListViewItemComperator_FileItem_Groesse : CListViewItemComperator_FileItem_Base
        {
            public CListViewItemComperator_FileItem_Groesse() : base(CListViewItemFile.Compare_Groesse)
            {
            }
        }
    }
    /// <summary>
    /// The base for file-list display modes. It keeps the owning page for derived modes.
    /// </summary>
    public abstract class CListViewListenModus_DateiListe : CListViewListenModus<CListViewItemFile>
    {
        /// <summary>
        /// Set once by the constructor and protected so derived modes can reach the page they
        /// display.
        /// </summary>
        protected PageDateiListeBase m_Parent;
        public CListViewListenModus_DateiListe(PageDateiListeBase _Parent, string _ModusBezeichnung, string _strResIcon)
            :base(_ModusBezeichnung, _strResIcon)
        {
            m_Parent     = _Parent;
        }
    }
}
