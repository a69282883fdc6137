/*
 * Shows the pending server updates from the mail document's m_IMailUpdateAtServerArray as rows
 * that can be deleted. The abstract base builds a row text for each item and filters items through
 * IsItemVisible. The "Fehler" tab takes items whose upload already failed and the "Ausstehend" tab
 * takes all others, so each queued item is shown in exactly one of the two tabs. A row's delete
 * command calls back into its owning tab, which asks for confirmation, deletes the item through
 * the mail view and then refreshes the tab.
 */
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.XMLElement;
using PelbeRen.Pages;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System.Text;
using System.Windows.Input;

namespace PelbeRen.InterneMail.Pages
{
    /// <summary>
    /// Row for one queued update; it keeps the item and the tab that created it, so deleting can be
    /// sent back to that tab.
    /// </summary>
    public class CNotSyncItemIMail : CNotSyncInfoBase
    {
        public XmlElement_IMailUpdateAtServer m_Item;
        CTabHeaderCtrlItem_NotSyncOverview_Base m_ParentTab;

        public CNotSyncItemIMail(string _NotSyncText, XmlElement_IMailUpdateAtServer _Item, CTabHeaderCtrlItem_NotSyncOverview_Base _ParentTab) : base(_NotSyncText)
        {
            m_Item = _Item;
            m_ParentTab = _ParentTab;
        }

        /// <summary>
        /// Each call creates a new command that forwards to the owning tab's ExecuteLoeschen with
        /// this row.
        /// </summary>
        public override ICommand GetLoeschenAction()
        {
            return new Microsoft.Maui.Controls.Command(() =>
            {
                m_ParentTab.ExecuteLoeschen(this);
            });
        }

    }

    public abstract class CTabHeaderCtrlItem_NotSyncOverview_Base : CTabHeaderCtrlItem_NotSyncBase<CNotSyncItemIMail>
    {
        CInterneMailView m_InterneMailView;

        protected abstract bool IsItemVisible(XmlElement_IMailUpdateAtServer Item);

        public CTabHeaderCtrlItem_NotSyncOverview_Base(PageBaseWithProgress _ParentContentPage, string _Title, CInterneMailView _InterneMailView) : base(_ParentContentPage, _Title)
        {
            m_InterneMailView = _InterneMailView;
        }

        /// <summary>
        /// The read flag is checked before the delete flag, and any other item is described as a
        /// message. Recipients A and B with the text "Hi" give "Nachricht an A, B" followed by a
        /// new line and "Hi". Items that already failed to upload also get a warning and the stored
        /// error text.
        /// </summary>
        static string GetItemText(XmlElement_IMailUpdateAtServer Item)
        {
            StringBuilder Text = new StringBuilder("");
            if (Item.IstZumSetzenGelesenFlag())
            {
                Text.Append("Server informieren dass eine iMail gelesen");
            }
            else if (Item.IstZumLoeschenFlag())
            {
                Text.Append("Server informieren dass eine iMail gelöscht wird");
            }
            else
            {
                Text.Append("Nachricht an ");
                for (int i = 0; i < Item.m_XmlEmpfaenger.GetList().Count; i++)
                {
                    if (i > 0) Text.Append(", ");
                    Text.Append(Item.m_XmlEmpfaenger.GetList()[i]);
                }
                if (!string.IsNullOrEmpty(Item.m_XmlNachricht.Value))
                {
                    Text.Append("\n");
                    Text.Append(Item.m_XmlNachricht.Value);
                }
            }
            if (Item.WarBereitsFehlerBeimUpload())
            {
                Text.Append("\nDieser Eintrag wird nie wieder synchronisiert und muss manuell gelöscht werden!\n");
                Text.Append(Item.m_XmlFehlerBeimUpload.Value);
            }

            return Text.ToString();
        }

        protected override void UpdateDataArray()
        {
            // Only items accepted by the subclass's IsItemVisible become rows.
            foreach (var Item in m_InterneMailView.m_InterneMailDoc.m_IMailUpdateAtServerArray.GetList())
            {
                if (IsItemVisible(Item))
                    m_Data.Add(new CNotSyncItemIMail(GetItemText(Item), Item, this));
            }
        }

        /// <summary>
        /// async void, so the caller cannot await it. The content is refreshed only after the
        /// deletion has finished, so the rebuilt list no longer contains the item.
        /// </summary>
        public async void ExecuteLoeschen(CNotSyncItemIMail Item)
        {
            bool bYes = await m_InterneMailView.DisplayAlert("Achtung", "Wirklich den Eintrag löschen?", "Ja", "Nein");
            if (!bYes) return;
            await m_InterneMailView.OnLoeschen_ToAddLaterItem(Item.m_Item);
            UpdateContent();
        }

    }

    public class CTabHeaderCtrlItem_NotSyncOverview_Fehler : CTabHeaderCtrlItem_NotSyncOverview_Base
    {

        public CTabHeaderCtrlItem_NotSyncOverview_Fehler(PageBaseWithProgress _ParentContentPage, CInterneMailView _InterneMailView) : base(_ParentContentPage, "Fehler", _InterneMailView)
        {

        }

        protected override string GetHinweisText()
        {
            return Hinweis_NotSyncFehler;
        }

        protected override bool IsItemVisible(XmlElement_IMailUpdateAtServer Item)
        {
            // Complementary to the "Ausstehend" tab, which shows exactly the items this one leaves
            // out.
            return Item.WarBereitsFehlerBeimUpload();
        }

    }

    public class CTabHeaderCtrlItem_NotSyncOverview_Normal : CTabHeaderCtrlItem_NotSyncOverview_Base
    {

        public CTabHeaderCtrlItem_NotSyncOverview_Normal(PageBaseWithProgress _ParentContentPage, CInterneMailView _InterneMailView) : base(_ParentContentPage, "Ausstehend", _InterneMailView)
        {

        }

        protected override string GetHinweisText()
        {
            return Hinweis_NotSyncNormalMitLoeschen;
        }

        protected override bool IsItemVisible(XmlElement_IMailUpdateAtServer Item)
        {
            return !Item.WarBereitsFehlerBeimUpload();
        }

    }

}
