/*
 * Builds tabs listing entries that are not yet synchronized with the server. A subclass fills
 * m_Data in UpdateDataArray and supplies the hint text; the tab shows that hint, or a "no data"
 * note when the list is empty, followed by one frame per entry. Each entry frame asks its
 * CNotSyncInfoBase for delete and show commands and offers only those that are not null, with
 * labels depending on which commands exist and on the tab type. The tab type is derived by
 * comparing the hint text with the predefined hint constants.
 */
using System.Collections.Generic;
using System.Windows.Input;

using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace PelbeRen.Pages
{
    #region CNotSyncInfoBase

    /// <summary>
    /// One unsynchronized entry; subclasses override the getters to enable actions, and a null
    /// command means that action is not offered.
    /// </summary>
    public abstract class CNotSyncInfoBase
    {
        public string m_NotSyncText;

        public CNotSyncInfoBase(string _NotSyncText)
        {
            m_NotSyncText = _NotSyncText;
        }

        public virtual ICommand GetLoeschenAction()
        {
            return null;
        }

        public virtual ICommand GetAnzeigenNewItem()
        {
            return null;
        }

        public virtual ICommand GetAnzeigenOldItem()
        {
            return null;
        }
    }

    #endregion

    #region CFrameContent_NotSync

    internal class CFrameContent_NotSync : CFrameContent_SimpleText
    {
        private CNotSyncInfoBase m_Item;
        private T_NotSyncTabType m_NotSyncTabType;

        public CFrameContent_NotSync(PageBaseWithProgress _Parent, string _FrameTitle, string _Text, CNotSyncInfoBase _Item, T_NotSyncTabType _NotSyncTabType) : base(_Parent, _FrameTitle, _Text)
        {
            m_Item = _Item;
            m_NotSyncTabType = _NotSyncTabType;
        }

        protected override void AddOptionActions(List<CAction> Liste)
        {
            ICommand CommandLoeschen = m_Item.GetLoeschenAction();
            ICommand CommandAnzeigenNew = m_Item.GetAnzeigenNewItem();
            ICommand CommandAnzeigenOld = m_Item.GetAnzeigenOldItem();

            if (CommandLoeschen != null)
            {
                // In a warning tab the delete command is labelled "Ignorieren", matching the
                // warning hint that asks the user to ignore warnings; in all other tabs it is
                // "Löschen".
                Liste.Add(new CAction(CommandLoeschen, (m_NotSyncTabType == T_NotSyncTabType.NotSyncWarung) ? "Ignorieren" : "Löschen"));
            }
            if (CommandAnzeigenNew != null)
            {
                // With both commands present the labels tell new and old entry apart; with only
                // one of them it is simply "Anzeigen".
                Liste.Add(new CAction(CommandAnzeigenNew, (CommandAnzeigenOld == null) ? "Anzeigen" : "neuen Eintrag anzeigen"));
            }
            if (CommandAnzeigenOld != null)
            {
                Liste.Add(new CAction(CommandAnzeigenOld, (CommandAnzeigenNew == null) ? "Anzeigen" : "alten Eintrag anzeigen"));
            }
        }
    }

    #endregion

    #region CTabHeaderCtrlItem_NotSyncBase

    public abstract class CTabHeaderCtrlItem_NotSyncBase<T> : CTabHeaderCtrlItem_FrameContentList where T : CNotSyncInfoBase
    {
        public const string Title_NotSyncNormal = "Ausstehend";
        public const string Title_NotSyncFehler = "Fehler";
        public const string Title_NotSyncWarnung = "Warnung";

        public const string Hinweis_NotSyncNormalOhneLoeschen = "Diese Einträge werden bei der nächsten Verbindung mit dem Server synchronisiert.";
        public const string Hinweis_NotSyncNormalMitLoeschen = "Diese Einträge werden bei der nächsten Verbindung mit dem Server synchronisiert.\nDiese Einträge nur dann löschen wenn diese mittlerweile obsolet sind.";

        public const string Hinweis_NotSyncFehler = "Diese Einträge konnten nicht mit dem Server synchronisiert werden.\nAbhilfe i.d.R. diese Einträge alle löschen, dann Synchronisieren und Änderung - sofern noch aktuell - erneut vornehmen.";
        public const string Hinweis_NotSyncWarnung = "Diese Einträge wurden mit dem Server synchronisiert, es gibt allerdings Warnungen.\nWarnungen jeweils durchlesen und diese \"ignorieren\".";

        /// <summary>
        /// Cleared and refilled by UpdateDataArray on every frame-list build.
        /// </summary>
        protected List<CNotSyncInfoBase> m_Data = new List<CNotSyncInfoBase>();

        protected abstract void UpdateDataArray();

        public CTabHeaderCtrlItem_NotSyncBase(PageBaseWithProgress _ParentContentPage, string _Title) : base(_ParentContentPage, _Title, null)
        {
        }

        /// <summary>
        /// The type is found by comparing the subclass's hint text by value with the constants:
        /// both normal hints map to NotSyncNormal, and any other text gives Other. GetHinweisText
        /// must not return null here, because Equals is called on its result.
        /// </summary>
        protected T_NotSyncTabType GetNotSyncTabType()
        {
            string Text = GetHinweisText();
            if (Text.Equals(Hinweis_NotSyncNormalOhneLoeschen)) return T_NotSyncTabType.NotSyncNormal;
            if (Text.Equals(Hinweis_NotSyncNormalMitLoeschen)) return T_NotSyncTabType.NotSyncNormal;
            if (Text.Equals(Hinweis_NotSyncFehler)) return T_NotSyncTabType.NotSyncFehler;
            if (Text.Equals(Hinweis_NotSyncWarnung)) return T_NotSyncTabType.NotSyncWarung;

            return T_NotSyncTabType.Other;
        }

        protected bool IsWarnung_NotSyncTabType() { return GetNotSyncTabType() == T_NotSyncTabType.NotSyncWarung; }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // Clearing before UpdateDataArray keeps entries of an earlier build from appearing
            // twice.
            m_Data.Clear();
            UpdateDataArray();
            string Text = GetHinweisText();
            // An empty list replaces the hint with a no-data note; a null or empty hint with data
            // present shows no hint frame at all.
            if (m_Data.Count == 0) Text = "In dieser Rubrik sind keine Daten enthalten";

            if (!string.IsNullOrEmpty(Text))
            {
                CFrameContent_SimpleText cFrameContent_SimpleText = new CFrameContent_SimpleText(m_ParentContentPage, "Hinweis", Text);
                content.Add(cFrameContent_SimpleText);
            }

            foreach (CNotSyncInfoBase Item in m_Data)
            {
                // The tab type is computed again for each entry, calling GetHinweisText once more
                // per entry.
                CFrameContent_NotSync cFrameContent_NotSync = new CFrameContent_NotSync(m_ParentContentPage, "", Item.m_NotSyncText, Item, GetNotSyncTabType());
                content.Add(cFrameContent_NotSync);
            }
        }

        protected abstract string GetHinweisText();
    }

    #endregion
}
