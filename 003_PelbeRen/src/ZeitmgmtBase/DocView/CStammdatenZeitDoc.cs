/*
 * Local document for time-management master data: regular working hours, activities and general
 * settings, stored as three XML elements in the file "StDatZeitV2". A static cache is created on
 * first access and serves the static label and unit properties; UpdateCache replaces it after a
 * new download has been saved. The Ist...Zeitraum methods check a date against yearly periods from
 * the settings. When the date lies outside them, they hand back the period text through
 * strZeitraum.
 */
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.Base;
using ObbeNex.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;

namespace PelbeRen.ZeitmgmtBase.DocView
{
    public class CStammdatenZeitDoc : CSimpleOnlyDataDocument
    {
        #region Cache
        private static CStammdatenZeitDoc? _Cache = null;
        /// <summary>
        /// The first read creates the document and opens it. Later reads return the same instance
        /// until UpdateCache replaces it.
        /// </summary>
        public static CStammdatenZeitDoc m_Cache
        {
            get
            {
                if (_Cache == null)
                {
                    _Cache = new CStammdatenZeitDoc();
                    _Cache.OnOpenDocumentNow();
                }
                return _Cache;
            }
        }
        /// <summary>
        /// This always builds and opens a new instance, even if no cache existed yet, so later
        /// reads see the file as it is on disk now.
        /// </summary>
        public static void UpdateCache()
        {
            _Cache = new CStammdatenZeitDoc();
            _Cache.OnOpenDocumentNow();
        }
        #endregion

        public static string m_FreieEingabe1Text
        {
            // If the stored text is empty, the default "Freie Eingabe 1" is passed to
            // GetFirstOrOtherIfEmpty as the alternative.
            get { return m_Cache.m_StammdatenZeitmgmtXml.m_XmlFreieEingabe1Text.Value.GetFirstOrOtherIfEmpty("Freie Eingabe 1"); }
        }
        public static string m_FreieEingabe2Text
        {
            get { return m_Cache.m_StammdatenZeitmgmtXml.m_XmlFreieEingabe2Text.Value.GetFirstOrOtherIfEmpty("Freie Eingabe 2"); }
        }
        public static string m_FreieEingabe1Einheit
        {
            // The unit has an empty string as its alternative, so an unset unit stays empty.
            get { return m_Cache.m_StammdatenZeitmgmtXml.m_XmlFreieEingabe1Einheit.Value.GetFirstOrOtherIfEmpty(""); }
        }
        public static string m_FreieEingabe2Einheit
        {
            get { return m_Cache.m_StammdatenZeitmgmtXml.m_XmlFreieEingabe2Einheit.Value.GetFirstOrOtherIfEmpty(""); }
        }

        public XmlElementRegelarbeitszeitenStammdatenItem m_DatenRegelarbeitszeiten = new XmlElementRegelarbeitszeitenStammdatenItem();
        public XmlElementTaetigkeitenItemArray m_DatenTaetigkeiten = new XmlElementTaetigkeitenItemArray();
        public CStammdatenZeitmgmtXml m_StammdatenZeitmgmtXml = new CStammdatenZeitmgmtXml();

        public CStammdatenZeitDoc() : base("XINI", "Zeitmgmt", "StDatZeitV2") { }

        public override string GetProjektTitle()
        {
            return "Stammdaten Zeit";
        }

        /// <summary>
        /// bSave and Version are ignored, so loading and saving always register the same three
        /// elements in the same order.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_DatenRegelarbeitszeiten);
            AddXmlElement(m_DatenTaetigkeiten);
            AddXmlElement(m_StammdatenZeitmgmtXml);
        }

        public override bool HabeZugangsrecht()
        {
            return WebServerBase.Zugriffsrechte.CZugangsrecht.HabeZugangsrecht_StammdatenZeit();
        }

        internal XmlElementRegelarbeitszeit GetRegelarbeitszeit(T_Datum Datum)
        {
            return m_DatenRegelarbeitszeiten.GetRegelarbeitszeit(Datum);
        }



        #region Zeitraum

        #region NEU 15.02.2024
        private static string ZeitraumToStringOhneJahr(T_Datum Datum)
        {
            // Formats the day with two digits, followed by the month's short text and no year; for
            // example, day 5 gives "05. " followed by that short text.
            return string.Format("{0:00}. {1}", Datum.Tag, Datum.GetMonatAlsKurztext());
        }
        private static string ZeitraumToStringOhneJahr(T_Datum von, T_Datum bis)
        {
            return string.Format("{0} - {1}", ZeitraumToStringOhneJahr(von), ZeitraumToStringOhneJahr(bis));
        }
        #endregion

        /// <summary>
        /// Each enabled AFG period is checked in turn. If GetVonBis fails for it, the date counts
        /// as inside. If the date lies within von to bis, both ends included, the method returns
        /// true. Otherwise that period's text is kept. If no period matches, the texts are joined
        /// with "und" and false is returned. With neither period enabled, the result is false.
        /// </summary>
        public bool IstImAFGZeitraum(T_Datum Datum, ref string strZeitraum)
        {
            string strZeitraum1 = "";
            string strZeitraum2 = "";

            if (m_StammdatenZeitmgmtXml.m_XmlHabeZeitraumNeuAFG1.Value)
            {
                T_Datum von, bis;
                if (!m_StammdatenZeitmgmtXml.m_XmlZeitraumNeuAFG1.GetVonBis(out von, out bis, Datum.Jahr))
                    return true;
                else
                {
                    if (Datum.Compare(von) >= 0 && Datum.Compare(bis) <= 0)
                        return true;
                    else
                        strZeitraum1 = ZeitraumToStringOhneJahr(von, bis);
                }
            }

            if (m_StammdatenZeitmgmtXml.m_XmlHabeZeitraumNeuAFG2.Value)
            {
                T_Datum von, bis;
                if (!m_StammdatenZeitmgmtXml.m_XmlZeitraumNeuAFG2.GetVonBis(out von, out bis, Datum.Jahr))
                {
                    return true;
                }
                else
                {
                    if (Datum.Compare(von) >= 0 && Datum.Compare(bis) <= 0)
                        return true;
                    else
                        strZeitraum2 = ZeitraumToStringOhneJahr(von, bis);
                }
            }

            strZeitraum = CCommon.Concat("und", strZeitraum1, strZeitraum2);
            return false;
        }

        /// <summary>
        /// A single SKUG period is always checked. If GetVonBis fails, the date counts as inside.
        /// The last line covers a period that wraps past the year's end. Example: von 01.12, bis
        /// 31.03, date 15.01. The first check fails because 15.01 comes before 01.12, so
        /// strZeitraum is set. Since von comes after bis and 15.01 lies between 01.01 and 31.03,
        /// the result is true anyway.
        /// </summary>
        public bool IstImSKUGZeitraum(T_Datum Datum, ref string strZeitraum)
        {
            var DesJahresEnde = new T_Datum(31, 12, Datum.Jahr);
            var DesJahresAnfang = new T_Datum(1, 1, Datum.Jahr);

            T_Datum von, bis;
            if (!m_StammdatenZeitmgmtXml.m_XmlZeitraumNeuSKUG.GetVonBis(out von, out bis, Datum.Jahr))
            {
                return true;
            }
            else
            {
                if (Datum.Compare(von) >= 0 && Datum.Compare(bis) <= 0)
                    return true;
                else
                    strZeitraum = ZeitraumToStringOhneJahr(von, bis);
            }
            // If von is after bis, no date can pass the direct check above. The date is then
            // inside when it lies between von and 31 December, or between 1 January and bis, all
            // within the date's year.
            return von.Compare(bis) > 0 && ((Datum.Compare(von) >= 0 && Datum.Compare(DesJahresEnde) <= 0) || (Datum.Compare(DesJahresAnfang) >= 0 && Datum.Compare(bis) <= 0));
        }

        /// <summary>
        /// This works like IstImSKUGZeitraum, but with the ZWG period, including the same handling
        /// of periods that wrap past the year's end.
        /// </summary>
        public bool IstImZWGZeitraum(T_Datum Datum, ref string strZeitraum)
        {
            var DesJahresEnde = new T_Datum(31, 12, Datum.Jahr);
            var DesJahresAnfang = new T_Datum(1, 1, Datum.Jahr);

            T_Datum von, bis;
            if (!m_StammdatenZeitmgmtXml.m_XmlZeitraumNeuZWG.GetVonBis(out von, out bis, Datum.Jahr))
            {
                return true;
            }
            else
            {
                if (Datum.Compare(von) >= 0 && Datum.Compare(bis) <= 0)
                    return true;
                else
                    strZeitraum = ZeitraumToStringOhneJahr(von, bis);
            }
            return von.Compare(bis) > 0 && ((Datum.Compare(von) >= 0 && Datum.Compare(DesJahresEnde) <= 0) || (Datum.Compare(DesJahresAnfang) >= 0 && Datum.Compare(bis) <= 0));

        }

        #endregion

    }
}
