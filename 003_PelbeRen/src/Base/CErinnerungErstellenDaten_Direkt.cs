/*
 * Sends a reminder's collected text, documents and customers straight into either the appointment
 * planner or the internal-mail module and pre-fills a new item there. OnNeuerTermin, OnInterneMail
 * and OnInterneMailDocChat each create the module's document and pass this instance to it as the
 * start-with-data handler. BehandleTerminStart and BehandleInterneMailStart are the interface
 * callbacks that receive the module's view and start the pre-filled creation page on it. The mail
 * variant depends on the flag set just before the document was loaded, so the On... method must
 * run before its matching Behandle... callback.
 */
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.XMLElement;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using PelbeRen.InterneMail.Base;

namespace PelbeRen.Base
{
    public class CErinnerungErstellenDaten_Direkt : CErinnerungErstellenDaten, ITerminWidgetStartApplicationWithData, IInterneMailWidgetStartApplicationWithData
    {
        ObbeNex.Pages.PageBaseWithProgress m_Parent;
        /// <summary>
        /// Set to false by OnInterneMail and to true by OnInterneMailDocChat before the document
        /// loads; BehandleInterneMailStart reads it to choose between chat mode and a new mail.
        /// </summary>
        bool m_bInterneMailDocChat;

        /// <summary>
        /// These are properties rather than cached fields, so every read asks the start-button info
        /// for the current access right again.
        /// </summary>
        static bool m_bHabeZugriffTermin { get { return CMobilStartButtonInfo_Termine.Current.HabeZugangsrecht(); } }
        static bool m_bHabeZugriffInterneMail { get { return CMobilStartButtonInfo_InterneMail.Current.HabeZugangsrecht(); } }

        public static bool m_bHabeEinenZugriff { get { return m_bHabeZugriffTermin || m_bHabeZugriffInterneMail; } }

        protected override bool HabeZugriffTermin()
        {
            return m_bHabeZugriffTermin;
        }

        protected override bool HabeZugriffInterneMail()
        {
            return m_bHabeZugriffInterneMail;
        }

        /// <summary>
        /// Doc chat has no separate right; it uses the same internal-mail access check.
        /// </summary>
        protected override bool HabeZugriffInterneMailDocChat()
        {
            return m_bHabeZugriffInterneMail;
        }

        public CErinnerungErstellenDaten_Direkt(PageBaseWithProgress _Parent)
        {
            m_Parent = _Parent;
        }

        public override void OnNeuerTermin()
        {
            CTerminDoc doc = new CTerminDoc(this);
            m_Parent.StartNewPage(doc.CreateView());
        }

        public override void OnInterneMail()
        {
            m_bInterneMailDocChat = false;
            CInterneMailDoc doc = new(this);
            doc.LoadDocumentAndOpenView(m_Parent);
        }

        public override void OnInterneMailDocChat()
        {
            m_bInterneMailDocChat = true;
            CInterneMailDoc doc = new(this);
            doc.LoadDocumentAndOpenView(m_Parent);
        }

        public void BehandleTerminStart(CTerminView pg)
        {
            // The new appointment is typed as a memo, uses the reminder text as its occasion, and
            // has the held documents and customers appended to its lists.
            var Erstellung = new CTerminView_CreateNewTermin(pg.m_TerminDoc);
            Erstellung.InitalItem.m_XmlKategorie.Value = XmlElementTermin.TERMINTYP_MEMO;
            Erstellung.InitalItem.m_XmlAnlass.Value = GetText();
            Erstellung.InitalItem.m_XmlDokumente.GetList().AddRange(m_Dokumente);
            Erstellung.m_KundenDirekt.AddRange(m_Kunden);
            this.OnStartNewPage(pg, Erstellung);
        }

        public void BehandleInterneMailStart(CInterneMailView pg)
        {
            if (m_bInterneMailDocChat)
            {
                // Chat mode works on a single document; with zero or several documents an alert is
                // shown and no page is started.
                if (m_Dokumente.Count != 1)
                {
                    pg.DisplayAlert("Fehler", "Es wird exakt ein Dokument erwartet.", "OK");
                    return;
                }
                pg.ChangeToDocChatMode(m_Dokumente[0]);
            }
            else
            {
                CReceivedDataForNewInterneMail Vorgabedaten = new CReceivedDataForNewInterneMail();
                Vorgabedaten.m_Text = GetText();
                Vorgabedaten.m_Kunden.AddRange(m_Kunden);
                Vorgabedaten.m_Dokumente.AddRange(m_Dokumente);

                CInterneMailView_CreateNew NewMail = new CInterneMailView_CreateNew(pg, pg.m_InterneMailDoc, null, null, Vorgabedaten, null);
                this.OnStartNewPage(pg, NewMail);
            }
        }

        /// <summary>
        /// Sets m_bCloseInOnAppAppearing on the view that received the callback, then starts the
        /// creation page from that view.
        /// </summary>
        private void OnStartNewPage(CView NewView, PageBaseWithProgress NewPage)
        {
            NewView.m_bCloseInOnAppAppearing = true;
            NewView.StartNewPage(NewPage);
        }

    }
}
