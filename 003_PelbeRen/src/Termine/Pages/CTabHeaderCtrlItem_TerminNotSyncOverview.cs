/*
 * Shows the appointment document's pending server updates as list entries on three tabs. The
 * abstract base class rebuilds its data in UpdateDataArray from PendingUpdateData, keeps the items
 * its subclass accepts through IsItemVisible, and turns each one into a describing text. Each
 * CNotSyncItemTermin wraps one pending update and returns commands that call back into its tab,
 * either to delete the update or to open its old or new version on a read-only page. The
 * subclasses filter by error message, by warning message, or by having neither, so an item with
 * both an error and a warning appears on both the error and the warning tab.
 */
#pragma warning disable IDE1006, RCS1090, CS1591
using System.Windows.Input;
using PelbeRen.Pages;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
namespace PelbeRen.Termine.Pages
{
    /// <summary>
    /// This is a list entry for one pending update. It keeps its parent tab so the commands can
    /// call the tab's execute methods.
    /// </summary>
    public class CNotSyncItemTermin : CNotSyncInfoBase
    {
        public XmlElementTerminUpdateAtServerItem m_UpdateAtServerItem;
        private CTabHeaderCtrlItem_TerminNotSyncOverview_Base m_ParentTab;
        public CNotSyncItemTermin(string _NotSyncText,
            XmlElementTerminUpdateAtServerItem _UpdateAtServerItem, CTabHeaderCtrlItem_TerminNotSyncOverview_Base _ParentTab)
            : base(_NotSyncText)
        {
            m_UpdateAtServerItem = _UpdateAtServerItem;
            m_ParentTab = _ParentTab;
        }

        /// <summary>
        /// Each call creates a new Command that forwards to the tab's ExecuteLoeschen, which asks
        /// for confirmation first.
        /// </summary>
        public override ICommand? GetLoeschenAction()
        {
            return
                new Command(() =>
                {
                    m_ParentTab.ExecuteLoeschen(this);
                });
        }

        public ICommand GetAnzeigenItem( string Tile, XmlElementTermin Data )
        {
            return
                new Command(() =>
                {
                    m_ParentTab.ExecuteAnzeigenItem(Tile, Data);
                });
        }

        /// <summary>
        /// Returns null when the update has no new data, and likewise for old data in
        /// GetAnzeigenOldItem below, so no show command exists for a missing side.
        /// </summary>
        public override ICommand? GetAnzeigenNewItem()
        {
            if (!m_UpdateAtServerItem.m_XmlHasNewData.Value)
                return null;
            return GetAnzeigenItem("neuer Eintrag", m_UpdateAtServerItem.m_XmlNewData);
        }

        public override ICommand? GetAnzeigenOldItem()
        {
            if (!m_UpdateAtServerItem.m_XmlHasOldData.Value)
                return null;
            return GetAnzeigenItem("alter Eintrag", m_UpdateAtServerItem.m_XmlOldData);
        }
    }

    public abstract class CTabHeaderCtrlItem_TerminNotSyncOverview_Base : CTabHeaderCtrlItem_NotSyncBase<CNotSyncItemTermin>
    {
        private CTerminView m_TerminView;
        public CTabHeaderCtrlItem_TerminNotSyncOverview_Base(
            PageBaseWithProgress _ParentContentPage,
            string _Title, CTerminView _TerminView) : base(_ParentContentPage, _Title)
        {
            m_TerminView = _TerminView;
        }

        /// <summary>
        /// The text is the appointment date followed by GetZeilenInfo(99, true), and it is used
        /// both for display and for detecting a change.
        /// </summary>
        private static string GetItemText( XmlElementTermin Item )
        {
            return Item.GetDatum().ToString() + " " +
                   Item.GetZeilenInfo(99,true);
        }

        /// <summary>
        /// Returns true when the old entry, copied with its reminder removed, equals the new one,
        /// meaning the only difference is that the reminder was removed.
        /// </summary>
        private bool IstNurErrinnerungAusgeschaltet(XmlElementTermin Old, XmlElementTermin New) 
        {
            XmlElementTermin OldOhne = XmlElementTermin.MakeCopyOhneErinnerung(Old);
            return (OldOhne.isEqual(New));
        }

        /// <summary>
        /// An update counts as an error (or a warning, below) when the matching server message is
        /// non-empty.
        /// </summary>
        protected bool IstSyncFehler(XmlElementTerminUpdateAtServerItem Item)
        {
            return !string.IsNullOrEmpty(Item.m_XmlFehlermeldungSyncServer.Value);
        }

        protected bool IstSyncWarnung(XmlElementTerminUpdateAtServerItem Item)
        {
            return !string.IsNullOrEmpty(Item.m_XmlWarnungSyncServer.Value);
        }

        protected abstract bool IsItemVisible(XmlElementTerminUpdateAtServerItem Item);

        /// <summary>
        /// Appends one entry per visible pending update to m_Data.
        /// </summary>
        protected override void UpdateDataArray()
        {
            {
                foreach (var Item in m_TerminView.m_TerminDoc.PendingUpdateData)
                {
                    if (IsItemVisible(Item))
                    {
                        System.Text.StringBuilder TextStrBld = new System.Text.StringBuilder();
                        // Both old and new data present means a change. If the short texts match,
                        // only the old text is shown, because the difference lies outside the date
                        // and line info.
                        if (Item.m_XmlHasOldData.Value && Item.m_XmlHasNewData.Value)
                        {
                            TextStrBld.Append("Änderung am Server ");
                            string OldText = GetItemText(Item.m_XmlOldData);
                            string NewText = GetItemText(Item.m_XmlNewData);
                            // For a reminder-only change, only the old text is shown; otherwise
                            // the text reads "von old auf new".
                            if (CCompare.Compare(OldText, NewText) != 0)
                            {
                                if (IstNurErrinnerungAusgeschaltet(Item.m_XmlOldData, Item.m_XmlNewData))
                                {
                                    TextStrBld.Append("Erinnerung ausschalten von ");
                                    TextStrBld.Append(OldText);
                                }
                                else
                                {
                                    TextStrBld.Append("von ");
                                    TextStrBld.Append(OldText);
                                    TextStrBld.Append(" auf ");
                                    TextStrBld.Append(NewText);
                                }
                            }
                            else
                            {
                                TextStrBld.Append(OldText);
                            }
                        }
                        else if (!Item.m_XmlHasOldData.Value && Item.m_XmlHasNewData.Value)
                        {
                            TextStrBld.Append("Hinzufügen am Server ");
                            TextStrBld.Append(GetItemText(Item.m_XmlNewData));
                        }
                        else if (Item.m_XmlHasOldData.Value && !Item.m_XmlHasNewData.Value)
                        {
                            TextStrBld.Append("Lösche am Server ");
                            TextStrBld.Append(GetItemText(Item.m_XmlOldData));
                        }
                        else
                        {
                            TextStrBld.Append("interner Fehler");
                        }

                        // Each server message goes on its own line, with the warning first and
                        // then the error.
                        if (IstSyncWarnung(Item))
                        {
                            TextStrBld.Append("\n");
                            TextStrBld.Append(Item.m_XmlWarnungSyncServer.Value);
                        }

                        if (IstSyncFehler(Item))
                        {
                            TextStrBld.Append("\n");
                            TextStrBld.Append(Item.m_XmlFehlermeldungSyncServer.Value);
                        }
                        m_Data.Add(new CNotSyncItemTermin(TextStrBld.ToString(), Item, this));
                    }
                }
            }

        }
        /// <summary>
        /// The prompt says "ignorieren" on warning tabs and "löschen" elsewhere. Nothing happens on
        /// "Nein"; otherwise the update is removed through the view and the tab content is rebuilt.
        /// </summary>
        public async void ExecuteLoeschen( CNotSyncItemTermin Item)
        {
            string Was = IsWarnung_NotSyncTabType() ? "\"ignorieren\"" : "löschen";
            bool Ok = await m_TerminView.DisplayAlert("Achtung", "Wirklich den Eintrag " + Was + "?", "Ja", "Nein");
            if (!Ok)
                return;

            await m_TerminView.OnLoeschen_DataUpdateAtServer(Item.m_UpdateAtServerItem);
            UpdateContent();
        }

        /// <summary>
        /// Opens a read-only page for the given appointment, with Tile as its subtitle.
        /// </summary>
        public async void ExecuteAnzeigenItem(string Tile, XmlElementTermin Data)
        {
            await m_ParentContentPage.StartNewPage(
                new PageTerminContent_ShowOnly(m_TerminView, Tile, Data));
        }
    }

    /// <summary>
    /// Lists only the updates that have a server error message.
    /// </summary>
    public class CTabHeaderCtrlItem_TerminNotSyncOverview_Fehler : CTabHeaderCtrlItem_TerminNotSyncOverview_Base
    {
        public CTabHeaderCtrlItem_TerminNotSyncOverview_Fehler(
            PageBaseWithProgress _ParentContentPage,
             CTerminView _TerminView) : base(_ParentContentPage, "Fehler", _TerminView)
        {
        }
        protected override string GetHinweisText()
        {
            return Hinweis_NotSyncFehler;
        }
        protected override bool IsItemVisible(XmlElementTerminUpdateAtServerItem Item)
        {
            return IstSyncFehler(Item);
        }
    }

    /// <summary>
    /// Lists only the updates that have neither an error nor a warning.
    /// </summary>
    public class CTabHeaderCtrlItem_TerminNotSyncOverview_Normal : CTabHeaderCtrlItem_TerminNotSyncOverview_Base
    {
        public CTabHeaderCtrlItem_TerminNotSyncOverview_Normal(
            PageBaseWithProgress _ParentContentPage,
             CTerminView _TerminView) : base(_ParentContentPage, "Ausstehend", _TerminView)
        {
        }
        protected override string GetHinweisText()
        {
            return Hinweis_NotSyncNormalMitLoeschen;
        }

        protected override bool IsItemVisible(XmlElementTerminUpdateAtServerItem Item)
        {
            return !IstSyncFehler(Item) && !IstSyncWarnung(Item);
        }
    }

    /// <summary>
    /// Lists only the updates that have a server warning message.
    /// </summary>
    public class CTabHeaderCtrlItem_TerminNotSyncOverview_Warnung : CTabHeaderCtrlItem_TerminNotSyncOverview_Base
    {
        public CTabHeaderCtrlItem_TerminNotSyncOverview_Warnung(
            PageBaseWithProgress _ParentContentPage,
             CTerminView _TerminView) : base(_ParentContentPage, "Warnung", _TerminView)
        {
        }
        protected override string GetHinweisText()
        {
            return Hinweis_NotSyncWarnung;
        }
        protected override bool IsItemVisible(XmlElementTerminUpdateAtServerItem Item)
        {
            return IstSyncWarnung(Item);
        }
    }
}
