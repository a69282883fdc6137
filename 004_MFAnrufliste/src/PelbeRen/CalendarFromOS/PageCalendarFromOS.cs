/*
 * Page that gives access to the device calendar. Its first content build shows a checking message
 * and requests calendar permission; OnDoneRequestPermissions stores the answer and calls NeuLesen
 * on a background task. Later builds show one of three things: the denial text, a no-calendars
 * message with any read error, or the selected count with a link to PageChooseCalendar and, where
 * supported, a button that opens the device calendar. LadeDaten_CanBlock opens the
 * CChoosenCalendarDoc once.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;
using ObbeNex.DocView;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.CalendarFromOS
{
    public partial class PageCalendarFromOS : CContentView
    {
        /// <summary>
        /// Created lazily in LadeDaten_CanBlock and handed to PageChooseCalendar, which edits and
        /// saves this same instance.
        /// </summary>
        private CChoosenCalendarDoc m_ChoosenCalendarDoc;
        private bool m_bAccessGranted;
        /// <summary>
        /// True only until the first content build, which triggers the permission request.
        /// </summary>
        private bool m_bFirstCall = true;

        public PageCalendarFromOS() : base()
        {
            
            m_bHasShortcutPageSchliessen = true;
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // The request is made at most once per page instance. Until a result is stored,
            // m_bAccessGranted stays false, so a rebuild before the answer arrives shows the
            // denial text.
            if (m_bFirstCall)
            {
                m_bFirstCall = false;
                content.Add(new CFrameContent_SimpleText(this, "", "Prüfe Zugriffsrechte"));
                CCalendarFromOSAccess.AskForCalendarPermission(this);
            }
            else
            {
                if (!m_bAccessGranted)
                {
                    content.Add(new CFrameContent_SimpleText(this, "", "Zugriffsrechte auf Kalender wurden nicht gewährt."));
                }
                else
                {
                    // A missing document, a failed read and an empty device list all lead to the
                    // same message; the error text is appended only when the document holds one.
                    if (m_ChoosenCalendarDoc == null || 
                        !m_ChoosenCalendarDoc.m_bHasGesamtCalendarList ||
                        m_ChoosenCalendarDoc.m_GesamtCalendarList.Count == 0)
                    {
                        string Text = "Keine Kalender auf diesem Gerät gefunden.";
                        if (m_ChoosenCalendarDoc != null && !string.IsNullOrEmpty(m_ChoosenCalendarDoc.m_GesamtCalendarListFehlermeldung))
                        {
                            Text += "\n";
                            Text += m_ChoosenCalendarDoc.m_GesamtCalendarListFehlermeldung;
                        }
                        content.Add(new CFrameContent_SimpleText(this, "", Text));
                    }
                    else
                    {
                        content.Add(
                            new CFrameContent_ActionList(this,
                            new CFrameContent_ActionListItem[]
                            {
                            new CFrameContent_ActionListItem("",
                                string.Format("Bisher ausgewählt: {0}", m_ChoosenCalendarDoc.m_ChoosenCalendars.GetList().Count)),
                            new CFrameContent_ActionListItem("", "Auswahl treffen", ()=>this.OnAbonnierteKalender())
                            },
                            "zusätzliche Kalender",
                            null));

                        // The button appears only when the platform reports that it can open its
                        // calendar, and it is titled with the calendar's name.
                        if (CCalendarFromOSAccess.HasOpenOSCalendar())
                        {
                            content.Add(
                                new CFrameContent_ActionList(this,
                                new CFrameContent_ActionListItem[]
                                {
                                new CFrameContent_ActionListItem("", "starten" , ()=>CCalendarFromOSAccess.OpenOSCalendar())
                                },
                                CCalendarFromOSAccess.GetName(),
                                null));
                        }
                    }
                }
            }
        }

        public void OnDoneRequestPermissions(bool _granted)
        {
            m_bAccessGranted = _granted;
            // NeuLesen runs on a thread-pool task, not on the caller's thread.
            Task.Run(new Action(NeuLesen));
        }

        private void OnAbonnierteKalender()
        {
            StartNewPage(new PageChooseCalendar(m_ChoosenCalendarDoc));
        }

        private void OnNeuerTermin()
        {
            ToDo("");
        }

        public override string GetPageSubTitle()
        {
            return CCalendarFromOSAccess.GetName();
        }

        protected override void LadeDaten_CanBlock()
        {
            if (m_ChoosenCalendarDoc == null)
            {
                m_ChoosenCalendarDoc = new CChoosenCalendarDoc();
                m_ChoosenCalendarDoc.OnOpenDocumentNow();
            }
        }
    }
}
