/*
 * Turns a note text, customers and document paths into follow-up actions: a calendar note, an
 * internal mail or a document-chat mail. An abstract base decides through three access checks
 * which actions are offered, and subclasses carry them out. The same checks, always in the order
 * note, mail, chat, filter three ways of offering the actions: page menu buttons, swipe modes in a
 * document file list and an "Aktionen" action list. Each swipe mode stores the parent list's
 * document type, asks CDokumentBaseView for a data object for the selected file, and then starts
 * one action on it.
 */
using PelbeRen.Dokument.DocView;
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System;
using System.Collections.Generic;

namespace PelbeRen.Base
{
    /// <summary>
    /// Swipe mode that creates a calendar note for the swiped file.
    /// </summary>
    class CListViewListenModus_DateiAufTermin : CListViewListenModus_DateiListe
    {
        PelbeRen.Dokument.Base.CDocumentTyp m_DocumentTyp;
        internal CListViewListenModus_DateiAufTermin(PelbeRen.Dokument.DocView.PageDokumentDateiListe _Parent)
            : base(_Parent, "Terminnotiz anlegen", "swipe_datei_auftermin.png")
        {
            m_DocumentTyp = _Parent.m_DocumentTyp;
        }
        public override void OnSelectItem(CListViewItemFile Item)
        {
            // List items without a file are ignored, so a swipe on such a row does nothing.
            if (Item.m_IFile == null)
                return;
            // A new data object is built for each selection, from the file's full path and the
            // stored document type, and the action is then started at once.
            CDokumentBaseView.GetErinnerungErstellenDaten(m_Parent, Item.m_IFile.FullName, m_DocumentTyp, null).OnNeuerTermin();
        }
    }
    class CListViewListenModus_DateiAlsInterneMail : CListViewListenModus_DateiListe
    {
        PelbeRen.Dokument.Base.CDocumentTyp m_DocumentTyp;
        internal CListViewListenModus_DateiAlsInterneMail(PelbeRen.Dokument.DocView.PageDokumentDateiListe _Parent)
            : base(_Parent, "iMail senden", "swipe_datei_imail.png")
        {
            m_DocumentTyp = _Parent.m_DocumentTyp;
        }
        public override void OnSelectItem(CListViewItemFile Item)
        {
            if (Item.m_IFile == null)
                return;
            CDokumentBaseView.GetErinnerungErstellenDaten(m_Parent, Item.m_IFile.FullName, m_DocumentTyp, null).OnInterneMail();
        }
    }
    class CListViewListenModus_DateiAlsInterneMailDocChat : CListViewListenModus_DateiListe
    {
        PelbeRen.Dokument.Base.CDocumentTyp m_DocumentTyp;
        internal CListViewListenModus_DateiAlsInterneMailDocChat(PelbeRen.Dokument.DocView.PageDokumentDateiListe _Parent)
            : base(_Parent, "iMail senden", "swipe_datei_imail_chat.png")
        {
            m_DocumentTyp = _Parent.m_DocumentTyp;
        }
        public override void OnSelectItem(CListViewItemFile Item)
        {
            if (Item.m_IFile == null)
                return;
            CDokumentBaseView.GetErinnerungErstellenDaten(m_Parent, Item.m_IFile.FullName, m_DocumentTyp, null).OnInterneMailDocChat();
        }
    }
    /// <summary>
    /// Subclasses decide through the HabeZugriff methods which actions are offered, and carry out
    /// the matching On methods. Callers fill m_Text, m_Kunden and m_Dokumente before an action
    /// runs.
    /// </summary>
    public abstract class CErinnerungErstellenDaten
    {
        /// <summary>
        /// Labels shared by the menu buttons and the action list.
        /// </summary>
        internal const string m_strTermin = "Terminnotiz anlegen";
        internal const string m_strInterneMailSenden = "iMail senden";
        internal const string m_strInterneMailDocChat = "iMail Chat";

        public abstract void OnNeuerTermin();
        public abstract void OnInterneMail();
        public abstract void OnInterneMailDocChat();
        protected abstract bool HabeZugriffTermin();
        protected abstract bool HabeZugriffInterneMail();
        protected abstract bool HabeZugriffInterneMailDocChat();

        public string m_Text = "";
        public List<XmlElementKunde> m_Kunden = new List<XmlElementKunde>();
        public List<string> m_Dokumente = new List<string>();
        /// <summary>
        /// When true, GetText puts a local timestamp above the text.
        /// </summary>
        public bool m_bShowZeitstempel = true;
        public CErinnerungErstellenDaten()
        {
        }
        /// <summary>
        /// The lambdas call the abstract methods only when a button is pressed, so the subclass
        /// override in effect at that time is used.
        /// </summary>
        public void AddMenueEintraege(PageBaseWithProgress Parent)
        {
            if (HabeZugriffTermin())
                Parent.AddMenuButton(m_strTermin, () => OnNeuerTermin(), false);

            if (HabeZugriffInterneMail())
                Parent.AddMenuButton(m_strInterneMailSenden, () => OnInterneMail(), false);

            if (HabeZugriffInterneMailDocChat())
                Parent.AddMenuButton(m_strInterneMailDocChat, () => OnInterneMailDocChat(), false);
        }
        /// <summary>
        /// Adds one swipe mode per allowed action to the list the caller passes in. Each mode keeps
        /// a reference to the file list page.
        /// </summary>
        internal void InitVerfuegbareListenActions(PelbeRen.Dokument.DocView.PageDokumentDateiListe DokumentDateiListe, List<CAction> VerfuegbareListenActions)
        {
            if (HabeZugriffTermin())
                VerfuegbareListenActions.Add(new CListViewListenModus_DateiAufTermin(DokumentDateiListe));
            if (HabeZugriffInterneMail())
                VerfuegbareListenActions.Add(new CListViewListenModus_DateiAlsInterneMail(DokumentDateiListe));
            if (HabeZugriffInterneMailDocChat())
                VerfuegbareListenActions.Add(new CListViewListenModus_DateiAlsInterneMailDocChat(DokumentDateiListe));
        }
        /// <summary>
        /// Collects the allowed actions first, so the "Aktionen" frame is added only when at least
        /// one action is allowed.
        /// </summary>
        public void AddAktionen(PageBaseWithProgress Parent, List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> buttons = new List<CFrameContent_ActionListItem>();
            if (HabeZugriffTermin())
                buttons.Add(new CFrameContent_ActionListItem("", m_strTermin, new Action(OnNeuerTermin), false));
            if (HabeZugriffInterneMail())
                buttons.Add(new CFrameContent_ActionListItem("", m_strInterneMailSenden, new Action(OnInterneMail), false));
            if (HabeZugriffInterneMailDocChat())
                buttons.Add(new CFrameContent_ActionListItem("", m_strInterneMailDocChat, new Action(OnInterneMailDocChat), false));
            if (buttons.Count > 0)
                content.Add(new CFrameContent_ActionList(Parent, buttons, "Aktionen", null));
        }
        /// <summary>
        /// With the timestamp on, the result is hour:minute, a space, day.month.two-digit year, a
        /// newline, m_Text and a blank line. With it off, m_Text is returned as it is, with no
        /// newlines added.
        /// </summary>
        protected string GetText()
        {
            if (m_bShowZeitstempel)
                return $"{System.DateTime.Now:HH:mm dd.MM.yy}\n{m_Text}\n\n";

            return m_Text;
        }
    }
}
