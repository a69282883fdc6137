/*
 * Writes a trace of reminder scheduling into the trace file "TraceErinnerung.txt" through one
 * shared instance. For each reminder it builds a block of text with the seconds left until the
 * reminder is due, the reminder time and the user-facing reminder text, and writes the block as a
 * single line call. It also provides two action list entries that open pages showing the current
 * reminders and this trace. A delegate supplies the current reminder information, with a "not
 * implemented" text when none is assigned.
 */
using System.Collections.Generic;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using PelbeRen.Termine.XMLElement;

using System.Text;
using ObbeNex.Pages;
using PelbeRen.Termine.Pages;

namespace PelbeRen.Termine
{
    public class CTerminErinnerungTrace : CTraceFileBase
    {
        /// <summary>
        /// Created on the first read of Current and then reused, so every caller writes into the
        /// same trace file.
        /// </summary>
        private static CTerminErinnerungTrace _Current;

        /// <summary>
        /// Tracing is always on, and the setter below ignores its value, so it cannot be switched
        /// off.
        /// </summary>
        protected override bool GetUseTraceFile()
        {
            return true;
        }

        protected override void SetUseTraceFile(bool value)
        {
        }

        public static CTerminErinnerungTrace Current
        {
            get
            {
                if (_Current == null)
                {
                    _Current = new CTerminErinnerungTrace();
                }

                return _Current;
            }
        }

        /// <summary>
        /// Private so that instances come only from Current; the base receives the trace file name.
        /// </summary>
        private CTerminErinnerungTrace()
            : base("TraceErinnerung.txt")
        {
        }

        public void UpdateInfo_ErinnerungenInZukunft(CErinnerungsItemArray Array)
        {
            StringBuilder sb = new StringBuilder();
            // The static overload only fills the builder, so the whole block goes to the file in
            // one WriteLine instead of one call per reminder.
            UpdateInfo_ErinnerungenInZukunft(sb, Array);
            WriteLine(sb.ToString());
        }

        /// <summary>
        /// The optional extra text is appended after the reminder lines, and only when it is
        /// neither null nor empty.
        /// </summary>
        public void UpdateInfo_ErinnerungInZukunft(CErinnerungsItem Item, string Zusatztext = null)
        {
            StringBuilder sb = new StringBuilder();
            UpdateInfo_ErinnerungInZukunft(sb, Item);
            if (!string.IsNullOrEmpty(Zusatztext))
            {
                sb.AppendLine(Zusatztext);
            }
            WriteLine(sb.ToString());
        }

        public static void UpdateInfo_ErinnerungenInZukunft(StringBuilder sb, CErinnerungsItemArray Array)
        {
            // The header gives the current time and the number of reminders that follow, for
            // example "05.03.24 10:00:00: Aktualisiere 3 zukünftige Erinnerungen".
            sb.AppendFormat("{0:dd.MM.yy HH:mm:ss}: Aktualisiere {1} zukünftige Erinnerungen\n", System.DateTime.Now, Array.GetList().Count);

            foreach (CErinnerungsItem Item in Array.GetList())
            {
                double Sekunden = 0;

                // Prefers the reminder time handed over from the appointment and falls back to the
                // stored start time, which is what remains after the item was loaded from XML.
                T_Zeit AnwenderZeitErinnerung = Item.m_RealZeitErinnerung;

                if (AnwenderZeitErinnerung == null)
                {
                    AnwenderZeitErinnerung = Item.m_XmlZeit.Value;
                }
                System.DateTime TerminZeitenstempel = CZeitstempelHelper.GetFromDateTime(Item.m_XmlDatum.Value, AnwenderZeitErinnerung);
                // Clamped to at least 0.1 seconds: a reminder due in 30 s logs 30.0, and one
                // already 30 s overdue logs 0.1 rather than -30.0.
                Sekunden = System.Math.Max(0.1, (TerminZeitenstempel - System.DateTime.Now).TotalSeconds);

                sb.AppendFormat("Erinnerung in {0:0.0} Sekunden: {1}\nText: {2}\n", Sekunden, AnwenderZeitErinnerung, Item.GetAnwenderErinnerungText());
            }
        }

        /// <summary>
        /// Same steps as one pass of the loop above; changes to the format must be made in both
        /// places.
        /// </summary>
        public static void UpdateInfo_ErinnerungInZukunft(StringBuilder sb, CErinnerungsItem Item)
        {
            double Sekunden = 0;

            T_Zeit AnwenderZeitErinnerung = Item.m_RealZeitErinnerung;

            if (AnwenderZeitErinnerung == null)
            {
                AnwenderZeitErinnerung = Item.m_XmlZeit.Value;
            }
            System.DateTime TerminZeitenstempel = CZeitstempelHelper.GetFromDateTime(Item.m_XmlDatum.Value, AnwenderZeitErinnerung);
            Sekunden = System.Math.Max(0.1, (TerminZeitenstempel - System.DateTime.Now).TotalSeconds);

            sb.AppendFormat("Erinnerung in {0:0.0} Sekunden: {1}\nText: {2}\n", Sekunden, AnwenderZeitErinnerung, Item.GetAnwenderErinnerungText());
        }

        public void GetFrameContentList(PageBaseWithProgress Parent, List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> ItemList = new List<CFrameContent_ActionListItem>();

            // The delegates capture Parent and this, so each page receives this trace instance
            // when its entry is chosen.
            ItemList.Add(new CFrameContent_ActionListItem("aktuelle OS-Terminerinnerungen", "anzeigen", delegate
            {
                Parent.StartNewPage(new PageShowReminder(this));
            }, false));

            ItemList.Add(new CFrameContent_ActionListItem("Trace Terminerinnerungen", "anzeigen", delegate
            {
                Parent.StartNewPage(new PageShowTrace(this));
            }, false));

            content.Add(new CFrameContent_ActionList(Parent, ItemList, ""));
        }

        public static void SetNichtImplementiert(CFormattedString str)
        {
            str.AppendFormattedText("auf dieser Plattform nicht implementiert.");
        }

        public delegate void T_CurrentReminderInformation(CFormattedString str);
        /// <summary>
        /// When no handler is assigned, GetCurrentReminderInformation writes the "not implemented
        /// on this platform" text instead.
        /// </summary>
        public T_CurrentReminderInformation m_CurrentReminderInformation;
        public void GetCurrentReminderInformation(CFormattedString str)
        {
            if (m_CurrentReminderInformation == null)
            {
                SetNichtImplementiert(str);
                return;
            }

            m_CurrentReminderInformation(str);
        }
    }
}
