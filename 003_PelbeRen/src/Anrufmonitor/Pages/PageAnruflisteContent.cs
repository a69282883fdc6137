/*
 * Detail page for one call entry. It builds an action list with the time, the phone number and the
 * participant, then appends the reminder actions. The participant row can only be tapped when a
 * number exists, and tapping it opens the customer document with a search term built from that
 * number. A static helper builds the reminder text from the three XML values alone and needs no
 * page instance.
 */
using PelbeRen.Anrufmonitor.XMLElement;
using PelbeRen.Base;
using ObbeNex;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Download;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using SkiaSharp;
using System.Collections.Generic;
using System.Text;

namespace PelbeRen.Anrufmonitor.Pages
{
    public class PageAnruflisteContent : CContentView, IErinnerungErstellen
    {
        PageBaseWithProgress m_ParentContentPage;
        protected XmlElementAnrufItem m_Content;

        public PageAnruflisteContent(PageBaseWithProgress _Parent, XmlElementAnrufItem _Content)
        {
            m_ParentContentPage = _Parent;
            m_Content = _Content;
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> Array = new List<CFrameContent_ActionListItem>();
            // Shows the time first, then the date with a two-digit year.
            Array.Add(new CFrameContent_ActionListItem("Uhrzeit", string.Format("{0:HH:mm dd.MM.yy}", m_Content.m_XmlTimestamp.Value), null));

            // Stays null unless a number exists, so without a number the participant row is shown
            // with no action.
            System.Action eSuche = null;

            string RnAnzeige = m_Content.m_XmlTeilnehmer.Value;
            // A null, empty or whitespace-only participant is shown as "nicht vorhanden".
            if (string.IsNullOrWhiteSpace(RnAnzeige))
                RnAnzeige = "nicht vorhanden";

            if (string.IsNullOrWhiteSpace(m_Content.m_XmlRufnummer.Value))
                Array.Add(new CFrameContent_ActionListItem("Rufnummer", "nicht vorhanden", null));
            else
            {
                Array.Add(new CFrameContent_ActionListItem_Tel(m_ParentContentPage, "Rufnummer", m_Content.m_XmlRufnummer.Value));
                eSuche = OnShowTeilnehmer;
            }

            Array.Add(new CFrameContent_ActionListItem("Teilnehmer", RnAnzeige, eSuche));


            content.Add(new CFrameContent_ActionList(this, Array, "", null));

            // Creates a fresh reminder data object, which then adds its own actions after the
            // action list.
            GetErinnerungErstellenDaten().AddAktionen(this, content);
        }

        void OnShowTeilnehmer()
        {
            // Puts "tel:" before the number to form the search term that the customer document
            // receives on start.
            CMobilStartButtonInfo_Kunden_MitSuche Info = new CMobilStartButtonInfo_Kunden_MitSuche("tel:" + m_Content.m_XmlRufnummer.Value);

            Info.OpenDocument(this);
        }

        public static string GetErinnerungErstellenText(ObbeNex.XMLHelper.XmlElementDataValueZeitstempel XmlTimestamp, XmlElementDataValueString XmlTeilnehmer, XmlElementDataValueString XmlRufnummer)
        {
            StringBuilder sb = new StringBuilder();
            // The same timestamp is passed twice: once formatted as the date and once as the time.
            sb.AppendFormat("Gesprächsnotiz zu Anruf {0:dd.MM.yy} um {1:HH:mm}", XmlTimestamp.Value, XmlTimestamp.Value);
            string Ansp = XmlTeilnehmer.Value;
            // Participant and number are added only when they are not blank, each on a new line.
            if (!string.IsNullOrWhiteSpace(Ansp))
                sb.AppendFormat("\n{0}", Ansp);
            if (!string.IsNullOrWhiteSpace(XmlRufnummer.Value))
                sb.AppendFormat("\nRufnummer {0}", XmlRufnummer.Value);
            return sb.ToString();
        }

        public CErinnerungErstellenDaten GetErinnerungErstellenDaten()
        {
            // Returns a new object on each call. The timestamp display is switched off because the
            // text already holds the call's date and time.
            return new CErinnerungErstellenDaten_Direkt(this) { m_bShowZeitstempel = false, m_Text = GetErinnerungErstellenText(m_Content.m_XmlTimestamp, m_Content.m_XmlTeilnehmer, m_Content.m_XmlRufnummer) };
        }
    }
}
