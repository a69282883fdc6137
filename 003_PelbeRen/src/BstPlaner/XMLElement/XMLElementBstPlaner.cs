/*
 * Defines one planner entry, which is a site, a repair order or a mobile order, and the list that
 * holds a month of such entries. The short XMLNAME constants are the element names used when an
 * entry is saved or loaded, and UpdateComponentsForLoadOrSave fixes which values belong to it. The
 * helpers turn an entry into display text: its kind, name, time range, resources, personnel and
 * the name of the entry marked by m_XmlIstVorarbeiter. They fall back to fixed texts when data is
 * missing.
 */
using ObbeNex.Base;
using ObbeNex.Widgets;
using PelbeRen.ZeitmgmtBase.XMLElement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PelbeRen.BstPlaner.XMLElement
{

    public class XmlElementBstPlaner : ObbeNex.XMLHelper.XmlElementStammdaten, IItemMitWidgetView
    {
        public const string XMLNAME_BSTPLANERARRAY = "BPA";
        public const string XMLNAME_BSTPLANERITEM = "IT";
        public const string XMLNAME_BSTID = "I";
        public const string XMLNAME_REP = "R";
        public const string XMLNAME_GUID = "G";
        public const string XMLNAME_GUIDWIEDERKEHREND = "W";
        public const string XMLNAME_DATUM = "D";
        public const string XMLNAME_ZEITVON = "V";
        public const string XMLNAME_ZEITBIS = "B";
        public const string XMLNAME_PLANETNOTIZ = "PN";
        public const string XMLNAME_MOBILERAUFTRAG_BSTID = "MAB";
        public const string XMLNAME_MOBILERAUFTRAG_AUFTRAGTYP = "MAT";
        public const string XMLNAME_MOBILERAUFTRAG_SRCGUID = "MASG";
        public const string XMLNAME_MOBILERAUFTRAG_SRCNAME = "MASN";
        /// <summary>
        /// Marks placeholder entries made by Get_KeinePlanung_BstPlaner; it is not part of the
        /// saved data.
        /// </summary>
        public bool bTempMarkierungIstKeinePlanungItem = false;
        public XmlElementBstPlaner() : this(XMLNAME_BSTPLANERITEM)
        {
        }

        public ObbeNex.XMLHelper.XmlElementDataValueInteger m_XmlBstID = new ObbeNex.XMLHelper.XmlElementDataValueInteger(XMLNAME_BSTID);
        public ObbeNex.XMLHelper.XmlElementDataValueString m_XmlReparatur = new ObbeNex.XMLHelper.XmlElementDataValueString(XMLNAME_REP);
        public ObbeNex.XMLHelper.XmlElementDataValueString m_XmlGuid = new ObbeNex.XMLHelper.XmlElementDataValueString(XMLNAME_GUID);
        public ObbeNex.XMLHelper.XmlElementDataValueString m_XmlGuidWiederkehrend = new ObbeNex.XMLHelper.XmlElementDataValueString(XMLNAME_GUIDWIEDERKEHREND);
        public ObbeNex.XMLHelper.XmlElementDataValueDatum m_XmlDatum = new ObbeNex.XMLHelper.XmlElementDataValueDatum(XMLNAME_DATUM);
        public ObbeNex.XMLHelper.XmlElementDataValueZeit m_XmlZeitVon = new ObbeNex.XMLHelper.XmlElementDataValueZeit(XMLNAME_ZEITVON);
        public ObbeNex.XMLHelper.XmlElementDataValueZeit m_XmlZeitBis = new ObbeNex.XMLHelper.XmlElementDataValueZeit(XMLNAME_ZEITBIS);
        public ObbeNex.XMLHelper.XmlElementDataValueString m_XmlPlanerNotiz = new ObbeNex.XMLHelper.XmlElementDataValueString(XMLNAME_PLANETNOTIZ);
        public XmlElementBstPlanerResourceList m_XmlPlanerResourceListe = new XmlElementBstPlanerResourceList();
        public XmlElementBstPlaner_MobilerAuftrag m_MobilerAuftrag = new XmlElementBstPlaner_MobilerAuftrag();

        /// <summary>
        /// Lets an item be stored under an element name other than IT.
        /// </summary>
        public XmlElementBstPlaner(string _XmlName) : base(_XmlName)
        {
        }

        /// <summary>
        /// Orders by date, then start time, then end time; when all three match, or the other item
        /// is not an XmlElementBstPlaner, the result is 0.
        /// </summary>
        public override int Compare(ICompareItem _rhs)
        {
            if (_rhs is XmlElementBstPlaner)
            {
                XmlElementBstPlaner rhs = (_rhs as XmlElementBstPlaner);

                int retVal = CCompare.Compare(this.m_XmlDatum, rhs.m_XmlDatum);
                if (retVal != 0) return retVal;
                retVal = CCompare.Compare(this.m_XmlZeitVon, rhs.m_XmlZeitVon);
                if (retVal != 0) return retVal;
                retVal = CCompare.Compare(this.m_XmlZeitBis, rhs.m_XmlZeitBis);
                if (retVal != 0) return retVal;

            }
            return 0;
        }

        public override string GetName() { return ""; }

        public override void GetStrukturbaumZuordnung(List<string> Array)
        {
            return;
        }

        /// <summary>
        /// Year, month and day padded to 4, 2 and 2 digits, then the GUID string: year 123, month
        /// 4, day 5 and GUID abc give 01230405abc.
        /// </summary>
        public string GetItemRefData()
        {
            return string.Format("{0:0000}{1:00}{2:00}{3}", m_XmlDatum.Value.Jahr, m_XmlDatum.Value.Monat, m_XmlDatum.Value.Tag, m_XmlGuid.Value);
        }

        /// <summary>
        /// These widget members return fixed values: icon 0, empty row text and not bold.
        /// </summary>
        public int GetWidgetItemIcon()
        {
            return 0;
        }

        public StringBuilder GetWidgetZeilenInfo(out bool bBold)
        {
            bBold = false;
            return new StringBuilder("");
        }

        public override bool Match(string Suchbegriff)
        {
            return false;
        }

        /// <summary>
        /// The mobile-order values are registered one by one on this element, so they are stored
        /// beside the other values rather than in a child element; m_MobilerAuftrag itself is not
        /// added.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlBstID);
            AddXmlElement(m_XmlReparatur);
            AddXmlElement(m_XmlGuid);
            AddXmlElement(m_XmlGuidWiederkehrend);
            AddXmlElement(m_XmlDatum);
            AddXmlElement(m_XmlZeitVon);
            AddXmlElement(m_XmlZeitBis);
            AddXmlElement(m_XmlPlanerResourceListe);
            AddXmlElement(m_XmlPlanerNotiz);
            AddXmlElement(m_MobilerAuftrag.m_XmlBstID);
            AddXmlElement(m_MobilerAuftrag.m_XmlAuftragTyp);
            AddXmlElement(m_MobilerAuftrag.m_XmlSrcGuid);
            AddXmlElement(m_MobilerAuftrag.m_XmlSrcName);

        }
        /// <summary>
        /// Creates an unsaved placeholder for a day without planning: only the date is set, and the
        /// marker flag is on.
        /// </summary>
        public static XmlElementBstPlaner Get_KeinePlanung_BstPlaner(T_Datum Datum)
        {
            XmlElementBstPlaner item = new XmlElementBstPlaner();
            item.m_XmlDatum.Value.CopyFrom(Datum);
            item.bTempMarkierungIstKeinePlanungItem = true;
            return item;
        }

        public bool m_IstMobilerAuftrag
        {
            get { return m_MobilerAuftrag.m_IstMobilerAuftrag; }
        }

        /// <summary>
        /// A site ID of 0 or above marks a site; a negative ID marks a repair order.
        /// </summary>
        internal bool IstBaustelle()
        {
            return (m_XmlBstID.Value >= 0);
        }
        internal string GetKategorieAlsString()
        {
            // The mobile-order check comes first, so a mobile order is not reported by its site
            // ID.
            if (m_IstMobilerAuftrag)
            {
                return "mobiler Auftrag";
            }
            return (IstBaustelle()) ? "Baustelle" : "Reparaturauftrag";
        }

        /// <summary>
        /// Tries, in order: the mobile-order source name, the site's m_strNameMitKstStelle, the
        /// site ID in angle brackets when the site is unknown, the repair text, and finally a fixed
        /// placeholder for a repair without text.
        /// </summary>
        internal string GetNameRepOderBst()
        {
            if (m_IstMobilerAuftrag)
            {
                return this.m_MobilerAuftrag.m_XmlSrcName.Value;
            }
            if (IstBaustelle())
            {
                XmlElementBaustellenItem item = null;
                item = PelbeRen.ZeitmgmtBase.Base.CSeriennummernHelper.Current.GetBaustellenItemZuID(m_XmlBstID.Value);
                if (item!=null)
                {
                    return item.m_strNameMitKstStelle;
                }
                else
                {
                    return string.Format("Baustelle <{0}>", m_XmlBstID.Value);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(m_XmlReparatur.Value))
                {
                    return m_XmlReparatur.Value;
                }
            }
            return "Reparatur ?????";
        }

        internal string GetZeitbereichAlsText()
        {
            StringBuilder Zeit = new StringBuilder();
            Zeit.Append(m_XmlZeitVon.Value.ToString());
            Zeit.Append("-");
            Zeit.Append(m_XmlZeitBis.Value.ToString());
            return Zeit.ToString();
        }

        internal string GetResourcenAlsText()
        {
            return m_XmlPlanerResourceListe.GetResourcenAlsText();
        }
        internal string GetPersonalAlsText()
        {
            return m_XmlPlanerResourceListe.GetPersonalAlsText();
        }

        /// <summary>
        /// Returns the first entry of type ELEMENTETYP_MITARBEITER or ELEMENTETYP_ANGESTELLTE whose
        /// m_XmlIstVorarbeiter is set, formatted by GetMitarbeiterAngestelltenName, or k.A. when
        /// there is no such entry.
        /// </summary>
        public string GetNameVorarbeiter()
        {
            for (int i=0; i<m_XmlPlanerResourceListe.GetList().Count; i++)
            {
                XmlElementBstPlanerResource one = m_XmlPlanerResourceListe.GetList()[i];
                if ((one.m_XmlTyp.Value == XmlElementBstPlanerResource.ELEMENTETYP_MITARBEITER)
                    || (one.m_XmlTyp.Value == XmlElementBstPlanerResource.ELEMENTETYP_ANGESTELLTE))
                {
                    if (one.m_XmlIstVorarbeiter.Value)
                    {
                        return one.GetMitarbeiterAngestelltenName();
                    }
                }
            }
            return "k.A.";
        }
    }

    /// <summary>
    /// A month's list of items, saved under the element name BPA.
    /// </summary>
    public class XmlElementBstPlanerDoc : ObbeNex.XMLHelper.XmlElementValueList_ComplexData<XmlElementBstPlaner>
    {
        public XmlElementBstPlanerDoc() : base(XmlElementBstPlaner.XMLNAME_BSTPLANERARRAY, "")
        {
        }
    }
}
