/*
 * Builds the read-only detail view of one time item as a sequence of action-list groups: date,
 * users, Baustelle, times, activity and location. GetFrameContentList calls one virtual method per
 * group. Each group collects CFrameContent_ActionListItem rows into its own list and hands that
 * list to AddActions, which adds the group only when at least one row has a non-empty m_Bez.
 * Subclasses can override a group method or its Actions counterpart to replace or extend rows.
 * Titles and units of the free-value rows come from the static cache of CStammdatenZeitDoc.
 */
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;

namespace PelbeRen.ZeitmgmtBase.Pages
{
    public class PageZeitmgmtBaseContent : CContentView
    {
        protected XmlElementZeitItemBase m_ZeitItemBase;

        public PageZeitmgmtBaseContent(XmlElementZeitItemBase _Content) : base()
        {
            m_ZeitItemBase = _Content;
        }

        private void AddActions(List<CFrameContent> content, List<CFrameContent_ActionListItem> Actions)
        {
            // bEmpty becomes true as soon as any item has a non-empty m_Bez. For example, rows
            // whose m_Bez is null and "" leave it false and the group is skipped, while a single
            // row with "Zeit" adds the group.
            bool bEmpty = false;
            foreach (CFrameContent_ActionListItem item in Actions)
            {
                bEmpty |= !String.IsNullOrEmpty(item.m_Bez);
            }
            if (bEmpty)
            {
                content.Add(new CFrameContent_ActionList(this, Actions));
            }
        }

        protected virtual void GetFrameContentList_Datum(List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> Actions = new();
            // Produces one row with the text "date start - end", each part taken from ToString.
            // For example, date D, start S and end E give "D S - E".
            Actions.Add(new CFrameContent_ActionListItem("Datum", String.Format("{0} {1} - {2}",
                    m_ZeitItemBase.GetDatum().ToString(),
                    m_ZeitItemBase.GetStartZeit().ToString(),
                    m_ZeitItemBase.GetEndeZeit().ToString()),
                    null));
            AddActions(content, Actions);
        }

        private void AddContentViaFilter(List<CFrameContent_ActionListItem> Actions, Base.CFilterItemArray FilterArray, string Title)
        {
            // Adds one row per filter entry, all under the same title; an empty filter array adds
            // no rows.
            foreach (var item in FilterArray.m_Array)
            {
                Actions.Add(new CFrameContent_ActionListItem(Title, item.GetAsText(), null));
            }
        }

        protected virtual void GetFrameContentList_NutzerActions(List<CFrameContent_ActionListItem> Actions)
        {
            Base.CFilterItemArray CFilterItemArray = new Base.CFilterItemArray();

            // The true and the false variant of the filter are collected into the same array, so
            // rows from both appear under one title.
            m_ZeitItemBase.AddNutzerFilter(CFilterItemArray, true);
            m_ZeitItemBase.AddNutzerFilter(CFilterItemArray, false);

            AddContentViaFilter(Actions, CFilterItemArray, "Mitarbeiter/Angestellter");
        }

        protected virtual void GetFrameContentList_BaustelleActions(List<CFrameContent_ActionListItem> Actions)
        {
            Base.CFilterItemArray CFilterItemArray = new Base.CFilterItemArray();

            m_ZeitItemBase.AddBaustellenFilter(CFilterItemArray, true);
            m_ZeitItemBase.AddBaustellenFilter(CFilterItemArray, false);

            AddContentViaFilter(Actions, CFilterItemArray, "Baustelle");
        }

        protected virtual void GetFrameContentList_Baustelle(List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> Actions = new();

            GetFrameContentList_BaustelleActions(Actions);

            AddActions(content, Actions);
        }

        protected virtual void GetFrameContentList_Nutzer(List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> Actions = new();

            GetFrameContentList_NutzerActions(Actions);

            AddActions(content, Actions);
        }

        protected virtual void GetFrameContentList_ZeitenActions(List<CFrameContent_ActionListItem> Actions)
        {
            // The first row's unit text includes the long hours-type text, giving "h (X)" when
            // GetStundenArtTextLang returns X.
            Actions.Add(CreateZeitInfo(
                    "Zeit",
                    String.Format("h ({0})",
                    m_ZeitItemBase.GetStundenArtTextLang()),
                    m_ZeitItemBase.GetNettoZeitCSpanne()));

            Actions.Add(CreateZeitInfo("davon Regie", "h", m_ZeitItemBase.m_XmlRegie.Value));
            Actions.Add(CreateZeitInfo("zzgl. Pause", "h", m_ZeitItemBase.m_XmlPause.Value));

            // For the two free-value rows, titles and units are read from the static
            // CStammdatenZeitDoc cache, while the values come from the item.
            var Stammdaten = PelbeRen.ZeitmgmtBase.DocView.CStammdatenZeitDoc.m_Cache.m_StammdatenZeitmgmtXml;

            Actions.Add(CreateZeitInfo("Überstunden 25%", "h", m_ZeitItemBase.m_XmlUeberstunden25.Value));
            Actions.Add(CreateZeitInfo("Überstunden 12.5%", "h", m_ZeitItemBase.m_XmlUeberstunden12.Value));

            Actions.Add(CreateZeitInfo(Stammdaten.m_XmlFreieEingabe1Text.Value, Stammdaten.m_XmlFreieEingabe1Einheit.Value, m_ZeitItemBase.m_XmlFreierWert1.Value));
            Actions.Add(CreateZeitInfo(Stammdaten.m_XmlFreieEingabe2Text.Value, Stammdaten.m_XmlFreieEingabe2Einheit.Value, m_ZeitItemBase.m_XmlFreierWert2.Value));

            Actions.Add(CreateValueInfo("Auslöse", m_ZeitItemBase.GetAusloeseText()));
        }

        protected virtual void GetFrameContentList_Zeiten(List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> Actions = new();
            GetFrameContentList_ZeitenActions(Actions);
            AddActions(content, Actions);
        }

        protected virtual void GetFrameContentList_TaetigkeitActions(List<CFrameContent_ActionListItem> Actions)
        {
            Actions.Add(CreateValueInfo("Tätigkeit", m_ZeitItemBase.m_XmlTaetigkeit.Value));
        }
        protected virtual void GetFrameContentList_Taetigkeit(List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> Actions = new();
            GetFrameContentList_TaetigkeitActions(Actions);
            AddActions(content, Actions);
        }

        protected virtual void GetFrameContentList_Location(List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> Actions = new();

            // Without a location, the method returns before AddActions, so no location group is
            // added at all.
            if (!m_ZeitItemBase.HasLocation())
                return;// in diesem Fall ganz raus.

            Actions.Add(new CFrameContent_ActionListItem_ShowLatLon(
                m_ZeitItemBase.m_XmlLatitude.Value,
                m_ZeitItemBase.m_XmlLongitude.Value));

            AddActions(content, Actions);
        }

        /// <summary>
        /// Groups are appended to content in this fixed order, each through its overridable method.
        /// </summary>
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            GetFrameContentList_Datum(content);
            GetFrameContentList_Nutzer(content);
            GetFrameContentList_Baustelle(content);
            GetFrameContentList_Zeiten(content);
            GetFrameContentList_Taetigkeit(content);
            GetFrameContentList_Location(content);
        }

        static protected CFrameContent_ActionListItem CreateValueInfo(string Title, string Content)
        {
            // Null or empty content becomes a single space, so every row carries non-empty text;
            // the title is passed as given.
            return new CFrameContent_ActionListItem(Title, String.IsNullOrEmpty(Content) ? " " : Content, null);
        }

        protected CFrameContent_ActionListItem CreateZeitInfo(string Title, string Einheit, double Value)
        {
            // The value is formatted by FormatLocale with 2 and true, followed by a space and the
            // unit. For example, value text V with unit "h" gives "V h".
            return CreateValueInfo(Title, String.Format("{0} {1}", ObbeNex.Base.CCommon.FormatLocale(Value, 2, true), Einheit));
        }
    }


}
