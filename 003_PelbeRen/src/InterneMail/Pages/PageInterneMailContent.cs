/*
 * A tabbed page that shows one internal mail. The content tab is always added first, and tabs for
 * customers, other files and attached documents are added only when their lists are non-empty.
 * Closing the page marks an unread mail as read: it queues a set-read update unless one already
 * exists, runs a direct sync, then looks the mail up again and shows a toast if it is missing or
 * still unread. The shortcut buttons for reply (received mails only), forward and delete close the
 * page first and then run the view's action on the mail. The "als ungelesen" menu entry stores the
 * mail in the view and closes without the read step.
 */
using PelbeRen.Dokument.Pages;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.XMLElement;
using PelbeRen.Kunden.Pages;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using PlattformSpecific.NotificationImpl;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.InterneMail.Pages
{
    public class PageInterneMailContent : CBaseTabbedView 
    {
        protected XmlElementInterneMailItem m_Content;
        CInterneMailView m_InterneMailView;


        public PageInterneMailContent(CInterneMailView _InterneMailView,
                                                           XmlElementInterneMailItem _Content)
        {
            m_Content = _Content;
            m_InterneMailView = _InterneMailView;
            // The menu option is only offered for received mails, the same condition under which
            // AddMenueEintraege can add an entry.
            m_ToolbarOben.m_bHasMenuOption = m_Content.IstEmpfangeneIMail();
        }

        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            Array.Add(new CTabHeaderCtrlItem_Content_InterneMail(this, m_Content));
            if (m_Content.m_XmlKunden.GetList().Count > 0)
                Array.Add(new CTabHeaderCtrlItem_Content_ExterneKunden(this, m_Content.m_XmlKunden));
            if (m_Content.m_XmlSonstDateien.GetList().Count > 0)
                Array.Add(new PelbeRen.Dokument.Pages.CTabHeaderCtrlItem_DokSonstDateien(this, m_Content.m_XmlSonstDateien, "IntMail"));
            if (m_Content.m_XmlDocListe.GetList().Count > 0)
            {
                // Each document name becomes an attached-document item with only its name set.
                XmlElementAngehaengteDokumente Docs = new XmlElementAngehaengteDokumente();
                foreach (string Name in m_Content.m_XmlDocListe.GetList())
                {
                    var Doc = new XmlElementAngehaengtesDokumentItem();
                    Doc.m_XmlName.Value = Name;
                    Docs.GetList().Add(Doc);
                }
                Array.Add(new PelbeRen.Dokument.Pages.CTabHeaderCtrlItem_AngehaengteDokumente(this, Docs));
            }
            // The first list entry is selected; this is the content tab when the list arrives
            // empty.
            return Array[0];
        }

        async Task OnUngeleseneMail_SetzeGelesen()
        {
            // Mails that do not show the unread icon need no server update, so closing goes on
            // unchanged.
            if (!m_Content.IsIconUngelesenVisible()) return;

            // Schritt 1: Wenn der Eintrag noch nicht in der Liste ist => hinzufügen
            XmlElement_IMailUpdateAtServer? ExistingItem = m_InterneMailView.FindAddIMailItemGuidSetzeGelesen(m_Content.m_XmlGuid.Value);
            // An already queued set-read update for this GUID is reused, so repeated closes do not
            // queue duplicates.
            if (ExistingItem == null)
            {
                XmlElement_IMailUpdateAtServer NewItem = new XmlElement_IMailUpdateAtServer();
                NewItem.m_XmlGuidSetzeGelesen.Value = m_Content.m_XmlGuid.Value;
                CSuccessResult Result = await m_InterneMailView.AddIMailUpdateAtServerItem(NewItem);
                if (!CSuccessResult.Success(Result))
                {
                    CNotificator.DoShowToast(CSuccessResult.GetFehlermeldung(Result));
                    return;
                }
            }

            // Schritt 2: Aktualisieren und lokal in iMail als "Gelesen" setzen
            m_InterneMailView.m_bDoAktualisierungInOnAppAppearing = false; // Damit das Update im OnAppearing nicht auch passiert. Den Mist sollte man halt nicht Asynchron aufrufen
            // The sync runs right away, so the lookup below sees the mail list after the server
            // has answered.
            await m_InterneMailView.DoAktualisierungDirect(false);

            // Schritt 3: prüfen ob der Eintrag noch Ungelesen ist      => Fehler, wenn ja
            XmlElementInterneMailItem? Item = m_InterneMailView.FindAnhandGUID(m_Content.m_XmlGuid.Value);
            // The mail may be missing from the refreshed list; this only shows a toast, and
            // closing still goes on.
            if (Item == null) 
            {
                CNotificator.DoShowToast("Der Eintrag wurde nicht gefunden");
                return;
            }
            // Still unread after the sync means the server did not accept the change; this is only
            // a warning.
            if (Item.IsIconUngelesenVisible()) 
            {
                CNotificator.DoShowToast("Der Eintrag ist am Server weiterhin als \"Ungelesen\" markiert!"); 
            }
        }

        protected override async Task CloseNow()
        {
            // Any failure in the read step ends in a toast, and the base close runs afterwards in
            // every case.
            await OnUngeleseneMail_SetzeGelesen();

            await base.CloseNow();
        }

        delegate void T_ItemAction(XmlElementInterneMailItem Item);

        /// <summary>
        /// async void with an optional yes/no question. The page, including its read step, is
        /// closed before the action, so the action runs after that sync.
        /// </summary>
        async void OnItemAction(T_ItemAction Action, string? ZusatzAbfrage = null)
        {
            if (ZusatzAbfrage != null)
            {
                bool bYes = await m_InterneMailView.DisplayAlert("Achtung", ZusatzAbfrage, "Ja", "Nein");
                if (!bYes) return;
            }
            await CloseNow();

            // The mail object passed to the constructor is handed on, not the one found again
            // after the sync.
            Action(m_Content);
        }


        protected virtual void AddBearbeitungInterneMailShortcutMenueEintraege()
        {
            // Reply is offered only for received mails, while forward and delete are always
            // offered; only delete asks for confirmation first.
            if (m_Content.IstEmpfangeneIMail()) AddShortcutImageButton("ic_imailantw.png", delegate () { OnItemAction(m_InterneMailView.OnAntworten); });
            AddShortcutImageButton("ic_imailweiter.png", delegate () { OnItemAction(m_InterneMailView.OnWeiterleiten); });
            AddShortcutImageButton("trash.png", delegate () { OnItemAction(m_InterneMailView.OnLoeschen_InterneMailItem, "Wirklich den Eintrag löschen?"); });
        }

        protected override void AddMenueEintraege()
        {
            // Shown only for received mails whose m_XmlGelesen is false.
            if (m_Content.IstEmpfangeneIMail() && !m_Content.m_XmlGelesen.Value)
            {
                AddMenuButton("als ungelesen", OnAlsUngelesen);
            }
        }

        protected override void AddShortcutMenueEintraege()
        {
            base.AddShortcutMenueEintraege();
            AddBearbeitungInterneMailShortcutMenueEintraege();
        }

        public override string GetPageSubTitle()
        {
            // Produces the timestamp as "dd.MM.yy HH:mm", then "von" and the short sender name for
            // received mails, or "an" and the short recipient name otherwise.
            return string.Format("{0:dd.MM.yy HH:mm} {1} {2}", m_Content.m_XmlTimestamp.Value,
                                                                (m_Content.IstEmpfangeneIMail() ? "von" : "an"),
                                                                (m_Content.IstEmpfangeneIMail() ? m_Content.SenderNameKurz
                                                                                                                        : m_Content.EmpfaengerNameKurz));
        }

        private void OnAlsUngelesen()
        {
            m_InterneMailView.m_SetAlsUngelesen = m_Content;
            // Calls the base close directly, so this class's override and its read step are
            // skipped and the view can pick up m_SetAlsUngelesen; the call is not awaited.
            base.CloseNow();
        }


    }



}
