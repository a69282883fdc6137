/*
 * Provides the shared base for time-entry records: start timestamp, gross duration, break, extra
 * hours, activity text, coordinates, hour type, overtime, two free values and an allowance index.
 * It registers these values for XML load and save, and compares or copies them field by field. It
 * also derives net time, end time, hour-type labels and the multi-line display text. The display
 * text feeds the search in Match. Subclasses supply the site and employee lines and the filter
 * entries, and can override the icon choices. The generic array at the end holds such items in an
 * XML list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelbeRen.ZeitmgmtBase.Base;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using PelbeRen.Nutzer.XMLElement;
using PelbeRen.ZeitmgmtBase.DocView;

namespace PelbeRen.ZeitmgmtBase.XMLElement
{
    public abstract class XmlElementZeitItemBase : XmlElementStammdatenMitZeitstempel
    {

        /// <summary>
        /// Hour-type codes run from 0 to 6 with no gaps. The array builders below rely on that and
        /// size their arrays by STUNDENART_LAST + 1, which gives 7 entries.
        /// </summary>
        public const int STUNDENART_NORMAL = 0;
        public const int STUNDENART_URLAUB = 1;
        public const int STUNDENART_KRANK = 2;
        public const int STUNDENART_FEIERTAG = 3;
        public const int STUNDENART_UBG_AFG = 4;
        public const int STUNDENART_WAG_SKUG = 5;
        public const int STUNDENART_PRAEMIE = 6;

        public const int STUNDENART_FIRST = STUNDENART_NORMAL;
        public const int STUNDENART_LAST = STUNDENART_PRAEMIE;


        public const String XMLName_Modified = "Modified";

        /// <summary>
        /// Array element names for subclass lists, kept here next to the item's own names.
        /// </summary>
        public const string XMLNAME_ZEITLISTENARRAY = "ZLA";
        public const string XMLNAME_STDZETTELARRAY = "SZA";
        public const string XMLNAME_STDZETTELGESARRAY = "SZGA";


        public const string XMLNAME_ITEM = "IT";
        public const string XMLNAME_TIMESTAMP = "TS";
        public const string XMLNAME_ZEIT = "Z";
        public const string XMLNAME_PAUSENZEIT = "P";
        public const string XMLNAME_LEISTUNG = "L";

        public const string XMLNAME_STUNDENART = "S";
        public const string XMLNAME_REGIESTUNDEN = "R";

        public const string XMLNAME_LATITUDE = "LAT";
        public const string XMLNAME_LONGITUDE = "LONG";

        public const string XMLNAME_BAUSTELLE = "B";

        public const string XMLNAME_MITARBEITER = "M";
        public const string XMLNAME_ANGESTELLTER = "A";

       public const string XMLNAME_UEBERSTUNDEN25 = "U25";
        public const string XMLNAME_UEBERSTUNDEN12 = "U12";

        public const string XMLNAME_AUSLOESUNGINDEX = "AI";

        public const string XMLNAME_ISTNEUZWG = "NZ";

        public const string XMLNAME_FREIERWERT1 = "F1";
        public const string XMLNAME_FREIERWERT2 = "F2";

        public const string XMLNAME_FILE_LOKAL_MODIFIED = "LocMod";
        public const string XMLNAME_ITEMVOMSERVER = "IS";


        /// <summary>
        /// Every value below is registered in UpdateComponentsForLoadOrSave and also handled in
        /// both isEqual and CopyFrom. A new field must be added to all three places, or equality
        /// and copying will silently ignore it.
        /// </summary>
        public XmlElementDataValueZeitstempel m_XmlTimestamp = new XmlElementDataValueZeitstempel(XMLNAME_TIMESTAMP);
        public XmlElementDataValueDouble m_XmlZeitCSpanne = new XmlElementDataValueDouble(XMLNAME_ZEIT);
        public XmlElementDataValueDouble m_XmlPause = new XmlElementDataValueDouble(XMLNAME_PAUSENZEIT);
        public XmlElementDataValueDouble m_XmlRegie = new XmlElementDataValueDouble(XMLNAME_REGIESTUNDEN);
        public XmlElementDataValueString m_XmlTaetigkeit = new XmlElementDataValueString(XMLNAME_LEISTUNG);
        public XmlElementDataValueDouble m_XmlLatitude = new XmlElementDataValueDouble(XMLNAME_LATITUDE);
        public XmlElementDataValueDouble m_XmlLongitude = new XmlElementDataValueDouble(XMLNAME_LONGITUDE);
        /// <summary>
        /// Defaults to STUNDENART_NORMAL, which is 0.
        /// </summary>
        public XmlElementDataValueInteger m_XmlStundenart = new XmlElementDataValueInteger(XMLNAME_STUNDENART, STUNDENART_NORMAL);

        public XmlElementDataValueDouble m_XmlUeberstunden25 = new XmlElementDataValueDouble(XMLNAME_UEBERSTUNDEN25);
        public XmlElementDataValueDouble m_XmlUeberstunden12 = new XmlElementDataValueDouble(XMLNAME_UEBERSTUNDEN12);


        public XmlElementDataValueDouble m_XmlFreierWert1 = new XmlElementDataValueDouble(XMLNAME_FREIERWERT1);
        public XmlElementDataValueDouble m_XmlFreierWert2 = new XmlElementDataValueDouble(XMLNAME_FREIERWERT2);

        public XmlElementDataValueInteger m_XmlAusloesungIndex = new XmlElementDataValueInteger(XMLNAME_AUSLOESUNGINDEX);

        public XmlElementDataValueBoolean m_XmlIstNeuZWG = new XmlElementDataValueBoolean(XMLNAME_ISTNEUZWG);



        /// <summary>
        /// The parameterless constructor uses the element name IT. The generic array below needs
        /// this constructor through its new() constraint.
        /// </summary>
        public XmlElementZeitItemBase()
           : base(XMLNAME_ITEM)
        {

        }

        public XmlElementZeitItemBase(string _XmlName) 
            : base(_XmlName) { }



        /// <summary>
        /// Sorts by timestamp through the base class's GetZeitstempel, which this class overrides
        /// to return m_XmlTimestamp. Any other item type compares as equal, returning 0, so mixed
        /// lists keep no defined order between the types.
        /// </summary>
        public override int Compare(ICompareItem _rhs)
        {
            if (_rhs is XmlElementZeitItemBase)
            {
                XmlElementZeitItemBase rhs = _rhs as XmlElementZeitItemBase;

                return CCompare.Compare(GetZeitstempel(), rhs.GetZeitstempel());

            }
            return 0;
        }

        public override string GetName()
        {
            return "";
        }

        public override void GetStrukturbaumZuordnung(List<string> Array)
        {
        }


        protected override XmlElementDataValueZeitstempel GetXmlZeitstempel()
        {
            return m_XmlTimestamp;
        }

        /// <summary>
        /// Neither bSave nor Version is used, so the same 14 values are registered for both loading
        /// and saving in every version. The m_ParentZeitBaseView field is not among them.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlTimestamp);
            AddXmlElement(m_XmlZeitCSpanne);
            AddXmlElement(m_XmlPause);
            AddXmlElement(m_XmlRegie);
            AddXmlElement(m_XmlTaetigkeit);
            AddXmlElement(m_XmlLatitude);
            AddXmlElement(m_XmlLongitude);
            AddXmlElement(m_XmlStundenart);

            AddXmlElement(m_XmlUeberstunden25);
            AddXmlElement(m_XmlUeberstunden12);

            AddXmlElement(m_XmlFreierWert1);
            AddXmlElement(m_XmlFreierWert2);
            AddXmlElement(m_XmlAusloesungIndex);
            AddXmlElement(m_XmlIstNeuZWG);
            
        }

        /// <summary>
        /// Returns true at once when both refer to the same object; otherwise Other must be
        /// non-null. Doubles match within a tolerance of 0.001, so Pause values of 0.5 and 0.5004
        /// count as equal. The string, integer, boolean and timestamp values are compared without a
        /// tolerance.
        /// </summary>
        public bool isEqual(XmlElementZeitItemBase Other)
        {
            if (this == Other) return true;

            if (CCompare.Compare(this.m_XmlTimestamp, Other.m_XmlTimestamp) != 0) return false;

            if (CCompare.Compare(this.m_XmlZeitCSpanne, Other.m_XmlZeitCSpanne, 0.001) != 0) return false;
            if (CCompare.Compare(this.m_XmlPause, Other.m_XmlPause, 0.001) != 0) return false;
            if (CCompare.Compare(this.m_XmlRegie, Other.m_XmlRegie, 0.001) != 0) return false;
            if (CCompare.Compare(this.m_XmlTaetigkeit, Other.m_XmlTaetigkeit) != 0) return false;
            if (CCompare.Compare(this.m_XmlLatitude, Other.m_XmlLatitude, 0.001) != 0) return false;
            if (CCompare.Compare(this.m_XmlLongitude, Other.m_XmlLongitude, 0.001) != 0) return false;
            if (CCompare.Compare(this.m_XmlStundenart, Other.m_XmlStundenart) != 0) return false;

            if (CCompare.Compare(this.m_XmlUeberstunden12, Other.m_XmlUeberstunden12, 0.001) != 0) return false;
            if (CCompare.Compare(this.m_XmlUeberstunden25, Other.m_XmlUeberstunden25, 0.001) != 0) return false;
            if (CCompare.Compare(this.m_XmlAusloesungIndex, Other.m_XmlAusloesungIndex) != 0) return false;


            if (CCompare.Compare(this.m_XmlIstNeuZWG, Other.m_XmlIstNeuZWG) != 0) return false;
            if (CCompare.Compare(this.m_XmlFreierWert1, Other.m_XmlFreierWert1,0.001) != 0) return false;
            if (CCompare.Compare(this.m_XmlFreierWert2, Other.m_XmlFreierWert2, 0.001) != 0) return false;

            return true;
        }

        /// <summary>
        /// Copies only the Value of each of the 14 fields, leaving this object's own element
        /// instances and m_ParentZeitBaseView in place. Copying onto itself does nothing.
        /// </summary>
        public void CopyFrom(XmlElementZeitItemBase Other)
        {
            if (this == Other) return;

            m_XmlTimestamp.Value = Other.m_XmlTimestamp.Value;

            m_XmlZeitCSpanne.Value = Other.m_XmlZeitCSpanne.Value;
            m_XmlPause.Value = Other.m_XmlPause.Value;
            m_XmlRegie.Value = Other.m_XmlRegie.Value;
            m_XmlTaetigkeit.Value = Other.m_XmlTaetigkeit.Value;
            m_XmlLatitude.Value = Other.m_XmlLatitude.Value;
            m_XmlLongitude.Value = Other.m_XmlLongitude.Value;
            m_XmlStundenart.Value = Other.m_XmlStundenart.Value;

            m_XmlFreierWert1.Value = Other.m_XmlFreierWert1.Value;
            m_XmlFreierWert2.Value = Other.m_XmlFreierWert2.Value;

            m_XmlUeberstunden12.Value = Other.m_XmlUeberstunden12.Value;
            m_XmlUeberstunden25.Value = Other.m_XmlUeberstunden25.Value;
            m_XmlAusloesungIndex.Value = Other.m_XmlAusloesungIndex.Value;

            m_XmlIstNeuZWG.Value = Other.m_XmlIstNeuZWG.Value;
        }

        public T_Zeit GetStartZeit()
        {
            return m_XmlTimestamp.Zeit;
        }
        
        
        /// <summary>
        /// Add is applied to a new T_Zeit built from the start time, not to the object returned by
        /// GetStartZeit.
        /// </summary>
        public T_Zeit GetEndeZeit(double ZeitCSpanne)
        {
            T_Zeit rv = new T_Zeit(GetStartZeit());
            rv.Add(ZeitCSpanne);
            return rv;
        }

        /// <summary>
        /// Normal hours become "(N)", or "(Z)" when IstNeuZWG is set. Each other known code maps to
        /// its own letter. An unknown code is shown as its number, so 9 becomes "SID(9)".
        /// </summary>
        protected static string GetStundenArtText(int StundenArt, bool IstNeuZWG)
        {
            switch (StundenArt)
            {
                case STUNDENART_NORMAL:
                    if (!IstNeuZWG)
                    {
                        return "(N)";
                    }
                    return "(Z)";
                case STUNDENART_URLAUB: return "(U)"; ;
                case STUNDENART_KRANK: return "(K)"; ;
                case STUNDENART_FEIERTAG: return "(F)"; ;
                case STUNDENART_UBG_AFG: return "(Ü)"; ;
                case STUNDENART_WAG_SKUG: return "(S)"; ;
                case STUNDENART_PRAEMIE: return "(P)"; ;
                default: return String.Format("SID({0})",StundenArt);
            }
        }



        /// <summary>
        /// Uses the same mapping as the short form but with long labels. For an unknown code it
        /// falls back to the same "SID(n)" text.
        /// </summary>
        public static string GetStundenArtTextLang(int StundenArt, bool IstNeuZWG)
        {
            switch (StundenArt)
            {
                case STUNDENART_NORMAL:
                    if (!IstNeuZWG)
                    {
                        return "Normal";
                    }

                    return "Ausfall (ZWG)";
                case STUNDENART_URLAUB: return "Urlaub"; ;
                case STUNDENART_KRANK: return "Krank"; ;
                case STUNDENART_FEIERTAG: return "Feiertag"; ;
                case STUNDENART_UBG_AFG: return "ÜBG/AFG"; ;
                case STUNDENART_WAG_SKUG: return "S-KUG"; ;
                case STUNDENART_PRAEMIE: return "Prämie"; ;
                default: return String.Format("SID({0})", StundenArt);
            }
        }


        public virtual double GetGesamtZeitCSpanne()
        {
            return m_XmlZeitCSpanne.Value;
        }

        /// <summary>
        /// Net is gross minus break. For example, a gross of 8.5 with a break of 0.5 gives 8.
        /// </summary>
        public virtual double GetNettoZeitCSpanne()
        {
            return (m_XmlZeitCSpanne.Value - m_XmlPause.Value);
        }

        /// <summary>
        /// Stores gross as Netto plus Pause, so Netto 8 with Pause 0.5 stores 8.5 and 0.5. The
        /// assert then reads the net value back through the virtual getter and checks that it
        /// matches Netto within 0.001. An override that changes how net is derived would trip it.
        /// </summary>
        public virtual void SetNettoZeitCSpanne(double Netto, double Pause)
        {
            m_XmlZeitCSpanne.Value = Netto + Pause;
            m_XmlPause.Value = Pause;
            CObject.ASSERT(CCompare.Compare(GetNettoZeitCSpanne(), Netto, 0.001) == 0);
        }

        /// <summary>
        /// The end time is the start time plus the gross duration, not the net duration, so the
        /// break stays inside the span.
        /// </summary>
        public T_Zeit GetEndeZeit()
        {
            return GetEndeZeit(GetGesamtZeitCSpanne());
        }

        protected string GetStundenArtText(bool IstNeuZWG)
        {
            return GetStundenArtText(m_XmlStundenart.Value, IstNeuZWG);
        }

        public T_Datum GetDatum()
        {
            return m_XmlTimestamp.Datum;
        }


        /// <summary>
        /// Adds the user only when their current employment state equals bOnlyAktiv. So true
        /// collects only employed users and false collects only non-employed ones. AddIfNotExist
        /// keeps each user from appearing twice, and a null user adds nothing.
        /// </summary>
        public void AddNutzerFilter_H(XMLElementNutzer NutzerItem, CFilterItemArray filter, bool bOnlyAktiv)
        {
            if (NutzerItem != null)
            {
               bool bIstAngestellt = NutzerItem.IstHeuteAngestellt_FuerZeiteingabe();

                if (bOnlyAktiv == bIstAngestellt)
                {
                    filter.AddIfNotExist(new CFilterItem_Nutzer(NutzerItem));
                }
            }
        }

        /// <summary>
        /// An ID of -1 means no user is set and skips the lookup. A lookup that returns null is
        /// dropped by the overload above.
        /// </summary>
        public void AddNutzerFilter_H(CFilterItemArray filter, bool bOnlyAktiv, int ID, bool IstAngestellter)
        {
            if (ID != -1)
            {
                XMLElementNutzer Nutzer = CSeriennummernHelper.Current.GetNutzerItemZuID(ID, IstAngestellter);

                AddNutzerFilter_H(Nutzer, filter, bOnlyAktiv);
            }
        }

        /// <summary>
        /// Works like the user filter, but matches the site's imBau flag against bOnlyAktiv.
        /// </summary>
        public void AddBaustellenFilter_H(XmlElementBaustellenItem BaustellenItem, CFilterItemArray filter, bool bOnlyAktiv)
        {
            if (BaustellenItem != null)
            {
                bool bIstAngestellt = BaustellenItem.imBau;

                if (bOnlyAktiv == bIstAngestellt)
                {
                    filter.AddIfNotExist(new CFilterItem_Baustellen(BaustellenItem));
                }
            }
        }


        public bool InFilterEnthalten(CFilterItemView_Zeit Filter)
        {
            return Filter.Enthaelt(GetDatum());
        }

        /// <summary>
        /// Does not look at this item's data at all. It only reports whether any entry in
        /// AlleFilter is equal to _Filter, and an empty list gives false.
        /// </summary>
        public bool InFilterEnthalten(CFilterItem _Filter, CFilterItemArray AlleFilter)
        {
            foreach (CFilterItem _a in AlleFilter.m_Array)
            {
                if (_a.isEqual(_Filter))
                {
                    return true;
                }
            }
            return false;
        }

        public bool InFilterEnthalten(CFilterItemView_Stundenart Filter)
        {
            return Filter.Enthaelt(m_XmlStundenart.Value, m_XmlIstNeuZWG.Value);
        }



        public abstract void AddNutzerFilter(CFilterItemArray filter, bool bOnlyAktiv);
        public abstract void AddBaustellenFilter(CFilterItemArray filter, bool bOnlyAktiv);


        /// <summary>
        /// Builds the long labels for codes 0 through 6, all with IstNeuZWG false. Index i
        /// therefore holds the label of code i, matching GetStundenartIndexArray entry for entry.
        /// </summary>
        public static string[] GetStundenartTextArray()
        {
            string[] rv = new string[STUNDENART_LAST + 1];

            for (int i = 0; i <= STUNDENART_LAST; i++)
            {
                rv[i] = GetStundenArtTextLang(i, false);
            }

            return rv;
        }

        public static int[] GetStundenartIndexArray()
        {
            int[] rv = new int[STUNDENART_LAST + 1];

            for (int i = 0; i <= STUNDENART_LAST; i++)
            {
                rv[i] = i;
            }

            return rv;

        }



        public String GetZeileMitAng(String ZeileMitarbeiter, String ZeileAngestellten)
        {
            return CCommon.Concat(", ", ZeileMitarbeiter, ZeileAngestellten);
        }



        public String GetStundenArtText()
        {
            return GetStundenArtText(m_XmlStundenart.Value, m_XmlIstNeuZWG.Value);
        }

        public String GetStundenArtTextLang()
        {
            return GetStundenArtTextLang(m_XmlStundenart.Value, m_XmlIstNeuZWG.Value);
        }


        /// <summary>
        /// Searches the header plus the four text lines. The lines are recomputed on each read, so
        /// a match always reflects the current values.
        /// </summary>
        public override bool Match(String Suchbegriff)
        {
            if (CCommon.Contains(this.m_UeberschriftText, Suchbegriff)) return true;
            if (CCommon.Contains(this.m_TextZeile_ZeitUndDauer, Suchbegriff)) return true;
            if (CCommon.Contains(this.m_TextZeile_Taetigkeit, Suchbegriff)) return true;
            if (CCommon.Contains(this.m_TextZeile_Baustelle, Suchbegriff)) return true;
            if (CCommon.Contains(this.m_TextZeile_MitAng, Suchbegriff)) return true;

            return false;
        }

        /// <summary>
        /// Both coordinates must exceed 0.001 in magnitude. A point lying exactly on the equator or
        /// the prime meridian therefore counts as having no location.
        /// </summary>
        public bool HasLocation()
        {
            if ((Math.Abs(m_XmlLongitude.Value) > 0.001) && (Math.Abs(m_XmlLatitude.Value) > 0.001))
                return true;
            return false;
        }

        protected override string GetUeberschriftText()
        {
            // Formats the timestamp as abbreviated weekday plus day, month and year. The weekday
            // name follows the current culture.
            return String.Format("{0:ddd dd.MM.yyyy}", m_XmlTimestamp.Value);
        }


        /// <summary>
        /// Each m_TextZeile_ property calls its builder on every read, so nothing is cached. Each
        /// m_bShow_ flag hides a line that would be empty or whitespace.
        /// </summary>
        public String m_TextZeile_ZeitUndDauer => GetTextZeile_ZeitUndDauer();
        public bool m_bShow_TextZeile_ZeitUndDauer => true;

        /// <summary>
        /// The first line holds start time, end time, gross hours and the hour-type label, plus
        /// Pause and Regie when their magnitude is at least 0.01. Allowance, overtime, free values
        /// and coordinates each get their own line, added only when relevant.
        /// </summary>
        public String GetTextZeile_ZeitUndDauer()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(String.Format("{0:HH:mm}", this.m_XmlTimestamp.Value));
            sb.Append(" - ");
            sb.Append(this.GetEndeZeit().ToString());
            sb.Append(" ");
            sb.Append(String.Format("{0} h", CCommon.FormatLocale(m_XmlZeitCSpanne.Value, 2, true)));
            if (!String.IsNullOrEmpty(this.GetStundenArtText()))
            {
                sb.Append(" ");
                sb.Append(this.GetStundenArtText());
            }

            if (Math.Abs(m_XmlPause.Value) >= 0.01)
            {
                sb.Append(" ");
                sb.Append(String.Format("Pause: {0} h", CCommon.FormatLocale(m_XmlPause.Value, 2, true)));
            }

            if (Math.Abs(m_XmlRegie.Value) >= 0.01)
            {
                sb.Append(" ");
                sb.Append(String.Format("Regie: {0} h", CCommon.FormatLocale(m_XmlRegie.Value, 2, true)));
            }


            // Any allowance index other than 1 or 2 maps to Ausloese_Ohne, so an index of 0 or 5
            // adds no line.
            var ausloese = GetAusloeseText();
            if (!ausloese.Equals(Ausloese_Ohne))
            {
                sb.Append("\n");
                sb.Append(String.Format("Auslöse: {0}", ausloese));
            }


            {
                // If either overtime value is at least 0.01, one line lists the 12.5% value before
                // the 25% value. A value below the threshold is left out of that line.
                if ((Math.Abs(m_XmlUeberstunden25.Value) >= 0.01) || (Math.Abs(m_XmlUeberstunden12.Value) >= 0.01))
                {
                    sb.Append("\n");
                    var liste = new List<string>();

                    if (Math.Abs(m_XmlUeberstunden12.Value) >= 0.01)
                    {
                        liste.Add(String.Format("Üb12.5%: {0} h", CCommon.FormatLocale(m_XmlUeberstunden12.Value, 2, true)));
                    }

                    if (Math.Abs(m_XmlUeberstunden25.Value) >= 0.01)
                    {
                        liste.Add(String.Format("Üb25%: {0} h", CCommon.FormatLocale(m_XmlUeberstunden25.Value, 2, true)));
                    }

                    sb.Append(CCommon.Concat(liste, " "));
                }

                if ((Math.Abs(m_XmlFreierWert1.Value) >= 0.01) || (Math.Abs(m_XmlFreierWert2.Value) >= 0.01))
                {
                    sb.Append("\n");
                    var liste = new List<string>();

                    if (Math.Abs(m_XmlFreierWert1.Value) >= 0.01)
                    {
                        // The label and unit come from static CStammdatenZeitDoc fields, so the
                        // same text applies to every item.
                        liste.Add(String.Format("{0}: {1} {2}", CStammdatenZeitDoc.m_FreieEingabe1Text, CCommon.FormatLocale(m_XmlFreierWert1.Value, 2, true), CStammdatenZeitDoc.m_FreieEingabe1Einheit));
                    }

                    if (Math.Abs(m_XmlFreierWert2.Value) >= 0.01)
                    {
                        liste.Add(String.Format("{0}: {1} {2}", CStammdatenZeitDoc.m_FreieEingabe2Text, CCommon.FormatLocale(m_XmlFreierWert2.Value, 2, true), CStammdatenZeitDoc.m_FreieEingabe2Einheit));
                    }

                    sb.Append(CCommon.Concat(liste, " "));
                }

                // The display threshold here is 0.01 per coordinate, while HasLocation uses 0.001
                // and requires both. With Lat 0.005 and Long 10, HasLocation is true, but this
                // line shows only Long.
                if ((Math.Abs(m_XmlLatitude.Value) >= 0.01) || (Math.Abs(m_XmlLongitude.Value) >= 0.01))
                {
                    sb.Append("\n");
                    var liste = new List<string>();

                    if (Math.Abs(m_XmlLatitude.Value) >= 0.01)
                    {
                        liste.Add(String.Format("Lat: {0}°", CCommon.FormatLocale(m_XmlLatitude.Value, 2, true)));
                    }


                    if (Math.Abs(m_XmlLongitude.Value) >= 0.01)
                    {
                        liste.Add(String.Format("Long: {0}°", CCommon.FormatLocale(m_XmlLongitude.Value, 2, true)));
                    }
                    sb.Append(CCommon.Concat(liste, " "));
                }
            }

            return sb.ToString();
        }


        public String m_TextZeile_Taetigkeit => GetTextZeile_Taetigkeit();
        public bool m_bShow_TextZeile_Taetigkeit => !string.IsNullOrWhiteSpace(m_TextZeile_Taetigkeit);

        public virtual String GetTextZeile_Taetigkeit()
        {
            return m_XmlTaetigkeit.Value;
        }

        public String m_TextZeile_Baustelle => GetTextZeile_Baustelle();
        public bool m_bShow_TextZeile_Baustelle => !string.IsNullOrWhiteSpace(m_TextZeile_Baustelle);

        public String m_TextZeile_MitAng => GetTextZeile_MitAng();
        public bool m_bShow_TextZeile_MitAng => !string.IsNullOrWhiteSpace(m_TextZeile_MitAng);



        public abstract String GetTextZeile_Baustelle();
        public abstract String GetTextZeile_MitAng();


        public bool m_bShow_IconLocation => Show_IconLocation();

        /// <summary>
        /// By default the location icon follows HasLocation; subclasses can override this.
        /// </summary>
        public virtual bool Show_IconLocation()
        {
            return HasLocation();
        }

        public String m_ResName_IconLocation => GetResName_IconLocation();
        public virtual String GetResName_IconLocation()
        {
            return "gps_blue.png";
        }

        public bool m_bShow_IconAktualisieren => Show_IconAktualisieren();

        /// <summary>
        /// The refresh icon is hidden by default, and its resource name is "empty.png" unless a
        /// subclass overrides it.
        /// </summary>
        public virtual bool Show_IconAktualisieren()
        {
            return false;
        }

        public String m_ResName_IconAktualisieren => GetResName_IconAktualisieren();
        public virtual String GetResName_IconAktualisieren()
        {
            return "empty.png";
        }

        public const String Ausloese_AnAbreise = "An-/Abreisetag";
        public const String Ausloese_Voll = "voller Arbeitstag";
        public const String Ausloese_Ohne = "ohne";

        /// <summary>
        /// Index 1 means an arrival or departure day and 2 means a full working day. Every other
        /// value, negative ones included, falls back to "ohne".
        /// </summary>
        public static string GetAusloeseText(int Index)
        {
            switch (Index)
            {
                case 1: return Ausloese_AnAbreise;
                case 2: return Ausloese_Voll;
                default: return Ausloese_Ohne;
            }
        }

        public String GetAusloeseText()
        {
            return GetAusloeseText(m_XmlAusloesungIndex.Value);
        }

        /// <summary>
        /// Not registered for XML, so it is neither saved nor loaded, and CopyFrom does not touch
        /// it.
        /// </summary>
        public CZeitBaseView m_ParentZeitBaseView;
    }

    /// <summary>
    /// T must have a parameterless constructor. The array and element names are passed in, for
    /// example the ZLA, SZA or SZGA constants with IT.
    /// </summary>
    public class XmlElementZeitItemBaseArray<T> : XmlElementValueList_ComplexData<T> where T : XmlElementZeitItemBase, new()
    {
        public XmlElementZeitItemBaseArray(string _ListArrayName, string _ListElemName)
            : base(_ListArrayName, _ListElemName)
        {

        }
    }

}
