/*
 * Detail view for one phone call. It shows an overview list with the call type, time, number,
 * participant and duration, followed by the actions that the data from GetErinnerungErstellenDaten
 * adds. The participant row starts the customer lookup by number, but only when the call has a
 * number. GetErinnerungErstellenDaten builds its text from the call's timestamp, participant and
 * number.
 */
using System;
using System.Collections.Generic;
using MFAnrufliste.Base;
using MFAnrufliste.XMLElement;
using PelbeRen.Anrufmonitor.Pages;
using PelbeRen.Base;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace MFAnrufliste.Pages
{
    public class PageAnruflisteHandyContent
        : CContentView
        , IErinnerungErstellen
    {
        PageBaseWithProgress m_ParentContentPage;
        protected XmlElementAnrufHandyItem m_Content;

        public PageAnruflisteHandyContent(PageBaseWithProgress _Parent, XmlElementAnrufHandyItem _Content)
        {
            m_ParentContentPage = _Parent;
            m_Content = _Content;
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            AddUeberblick(content);
            GetErinnerungErstellenDaten().AddAktionen(this, content);
        }

        protected void AddUeberblick(List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> ListItems = new List<CFrameContent_ActionListItem>();
            // The first row has an empty label and shows only the call type text.
            ListItems.Add(new CFrameContent_ActionListItem("", m_Content.m_CallTypeAsString));
            // The time comes first, then a two-digit day, month and year.
            ListItems.Add(new CFrameContent_ActionListItem("Uhrzeit", string.Format("{0:HH:mm dd.MM.yy}", m_Content.m_XmlTimestamp.Value)));
            Action action = null;
            string Teilnehmer = m_Content.m_XmlTeilnehmer.Value;
            if (string.IsNullOrWhiteSpace(Teilnehmer))
                Teilnehmer = "nicht vorhanden";
            // Without a number, the number row is plain text and action stays null, so the
            // participant row cannot be tapped.
            if (string.IsNullOrWhiteSpace(m_Content.m_XmlRufnummer.Value))
                ListItems.Add(new CFrameContent_ActionListItem("Rufnummer", "nicht vorhanden"));
            else
            {
                ListItems.Add(new CFrameContent_ActionListItem_Tel(m_ParentContentPage, "Rufnummer", m_Content.m_XmlRufnummer.Value));
                action = OnShowTeilnehmer;
            }
            ListItems.Add(new CFrameContent_ActionListItem("Teilnehmer", Teilnehmer, action));
            // Seconds become minutes with one decimal; 90 seconds give 1.5, written in the locale
            // format by CCommon.FormatLocale.
            ListItems.Add(new CFrameContent_ActionListItem("Dauer", string.Format("{0} min", CCommon.FormatLocale(m_Content.m_XmlDauerInSekunden.Value / 60.0, 1))));
            content.Add(new CFrameContent_ActionList(
                this,
                ListItems));
        }

        private void OnShowTeilnehmer()
        {
            CSpecialAnruflisteFeatures.StarteKundeMitTelNr(m_Content.m_XmlRufnummer.Value);
        }

        public CErinnerungErstellenDaten GetErinnerungErstellenDaten()
        {
            // The timestamp is hidden in this data because the text already contains it.
            CErinnerungErstellenDaten Result = new MFAnrufliste.Pages.CErinnerungErstellenDaten_ViaPelbeRen(this)
            {
                m_bShowZeitstempel = false,
                m_Text = PageAnruflisteContent.GetErinnerungErstellenText(
                    m_Content.m_XmlTimestamp,
                    m_Content.m_XmlTeilnehmer,
                    m_Content.m_XmlRufnummer)
            };
            return Result;
        }
    }
}
