/*
 * Fills the Baustelle tab with three address blocks (Baustelle, Auftraggeber, Architekt) followed
 * by one overview action list. Either of the two constructors wraps its XML source in an
 * IBaustellenMantel, so every content method reads both XmlElementBaustellenDaten and
 * XmlElementBaustellenItem through the same calls. GetFrameContentList fixes the display order by
 * the order of its Add calls. The "geplante Bauzeit" row gets a tap action only when the current
 * user has main access to the Zeitliste, and that action opens the planned build time document for
 * the record's BstID.
 */
using System;
using System.Collections.Generic;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using WebServerBase.Zugriffsrechte;


namespace PelbeRen.Dokument.Pages
{
    // -----------------------------------------------------------------------------------------------------------------------------
    public class CTabHeaderCtrlItem_BaustellenData : CTabHeaderCtrlItem_FrameContentList
    {
        /// <summary>
        /// Set by whichever constructor ran and never null afterwards; every content method and the
        /// tap handler read the record only through this wrapper.
        /// </summary>
        private IBaustellenMantel m_Daten;

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_BaustellenData(PageBaseWithProgress _ParentContentPage, XmlElementBaustellenDaten _Daten)
            : base(_ParentContentPage, "Baustelle")
        {
            // The wrapper adapts the XmlElementBaustellenDaten to IBaustellenMantel, so the rest
            // of the class needs no branch per source type.
            m_Daten = new CBaustellenDatenMantel(_Daten);
        }

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_BaustellenData(PageBaseWithProgress _ParentContentPage, XmlElementBaustellenItem _Daten)
            : base(_ParentContentPage, "Baustelle")
        {
            // Same as the other constructor, but for a XmlElementBaustellenItem source.
            m_Daten = new CBaustellenItemMantel(_Daten);
        }

        //---------------------------------------------------------------------------------------
        private void AddUeberblick(List<CFrameContent> content)
        {
            // Stays null for users without main Zeitliste access, so the planned build time row is
            // then shown without a tap action.
            Action onGeplanteBauzeit = null;
            if (CZugangsrecht.Current.ZugangsInformation_Zeitliste.m_MainZugang)
            {
                onGeplanteBauzeit = OnGeplanteBauzeit;
            }

            List<CFrameContent_ActionListItem> items = new List<CFrameContent_ActionListItem>();
            items.Add(new CFrameContent_ActionListItem("Zustand", m_Daten.GetZustand()));

            // The date row is added only when a date exists; "" + turns the T_Datum into its
            // string form.
            T_Datum? bearbeitet_am = m_Daten.GetDatum();
            if (bearbeitet_am != null)
            {
                items.Add(new CFrameContent_ActionListItem("bearbeitet ab", "" + bearbeitet_am));
            }
            // The row is skipped when no build time is set. The value is formatted by
            // CCommon.FormatLocale with the arguments 2 and true, and " h" is appended.
            double? geplanteBauzeit = m_Daten.GetBauzeit();
            if (geplanteBauzeit != null)
            {
                items.Add(new CFrameContent_ActionListItem("geplante Bauzeit", "" + CCommon.FormatLocale(geplanteBauzeit.Value, 2, true) + " h", onGeplanteBauzeit));
            }

            // Zustand and Anmerkung rows are added unconditionally, so they appear even when their
            // text is empty.
            items.Add(new CFrameContent_ActionListItem("Anmerkung", m_Daten.GetAnmerkung()));

            // Concatenating with "" turns the Kostenstelle value into text for the row.
            items.Add(new CFrameContent_ActionListItem("Kostenstelle", "" + m_Daten.GetKostenstelle()));

            content.Add(new CFrameContent_ActionList(m_ParentContentPage, items));
        }

        //---------------------------------------------------------------------------------------
        private void AddAdresse(List<CFrameContent> content, string Title, XmlElementBstAnschrift Anschrift)
        {
            // The address element builds its own frame content under the given title; this method
            // only passes the page along.
            Anschrift.AddFrameContentAdresse(content, m_ParentContentPage, Title);
        }

        //------------------------------------------------------------------------------------------------
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // The address blocks come first and the overview list last, because content is shown
            // in the order it is added.
            AddAdresse(content, "Baustelle", m_Daten.GetAnschrift_Bau());
            AddAdresse(content, "Auftraggeber", m_Daten.GetAnschrift_AufGeber());
            AddAdresse(content, "Architekt", m_Daten.GetAnschrift_Architekt());

            AddUeberblick(content);
        }

        //------------------------------------------------------------------------------------------------
        private void OnGeplanteBauzeit()
        {
            // Each tap builds a new document for the record's BstID and opens its view on the
            // parent page.
            new CZeitlisteDocGeplanteBauZeit(m_Daten.GetBstID()).LoadDocumentAndOpenView(m_ParentContentPage);
        }
    }

}
