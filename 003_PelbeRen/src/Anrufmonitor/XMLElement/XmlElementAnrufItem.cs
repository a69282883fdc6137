/*
 * Defines one call record, made of a number, a participant and a timestamp, as an XML element,
 * plus the list element that holds such records. The three values are registered as child elements
 * for loading and saving, and the timestamp also serves as the element's own timestamp for the
 * base class. Several text forms are built from the same values: a three-line name, two display
 * lines with an "Unbekannt" fallback, and a one-line widget text.
 */
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Widgets;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using System.Text;

namespace PelbeRen.Anrufmonitor.XMLElement
{
    public class XmlElementAnrufItem : XmlElementStammdatenMitZeitstempel, IItemMitWidgetView
    {
        /// <summary>
        /// The list tag and the item tag are also used by XmlElementAnrufItemArray's constructor,
        /// so changing them changes how stored lists are read.
        /// </summary>
        public static readonly string XMLName_Monitors = "AnrListe";
        public static readonly string XMLName_MonitorItem = "AI";

        public static readonly string XMLName_MonitorItem_Rufnummer = "RN";
        public static readonly string XMLName_MonitorItem_Teilnehmer = "TM";
        public static readonly string XMLName_MonitorItem_Timestamp = "T";


        public XmlElementDataValueString m_XmlRufnummer = new XmlElementDataValueString(XMLName_MonitorItem_Rufnummer);
        public XmlElementDataValueString m_XmlTeilnehmer = new XmlElementDataValueString(XMLName_MonitorItem_Teilnehmer);
        public XmlElementDataValueZeitstempel m_XmlTimestamp = new XmlElementDataValueZeitstempel(XMLName_MonitorItem_Timestamp);


        public override void GetStrukturbaumZuordnung(List<string> Array)
        {
        }
        public XmlElementAnrufItem():base(XMLName_MonitorItem)
        {
        }

        public override int Compare(ICompareItem _rhs)
        {
            // Returns 0 for every pair, so this comparison treats all calls as equal.
            return 0;
        }

        /// <summary>
        /// Puts the timestamp text, number and participant on separate lines. An empty value leaves
        /// a blank line, because no fallback is used here.
        /// </summary>
        public override string GetName()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(m_XmlTimestamp.GetZeitstempelAlsText());
            sb.Append("\n");
            sb.Append(m_XmlRufnummer.Value);
            sb.Append("\n");
            sb.Append(m_XmlTeilnehmer.Value);
            return sb.ToString();
        }
        /// <summary>
        /// Checks the participant first, then the number. A hit in either returns true.
        /// </summary>
        public override bool Match(string Suchbegriff)
        {
            if (CCommon.Contains(m_XmlTeilnehmer.Value, Suchbegriff))
                return true;
            if (CCommon.Contains(m_XmlRufnummer.Value, Suchbegriff))
                return true;
            return false;                
        }

        /// <summary>
        /// Registers all three values in the same order for both loading and saving. bSave and
        /// Version are not checked.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlRufnummer);
            AddXmlElement(m_XmlTeilnehmer);
            AddXmlElement(m_XmlTimestamp);
        }
        protected override XmlElementDataValueZeitstempel GetXmlZeitstempel()
        {
            return m_XmlTimestamp;
        }

        String GetValueOderUnbekannt(string Text)
        {
            // Only null or empty text falls back to "Unbekannt". Whitespace-only text is returned
            // as it is.
            if (!String.IsNullOrEmpty(Text))
                return Text;
            return "Unbekannt";
        }

        public string m_Zeile1Text
        {
            get { return GetZeile1Text(); }
        }
        string GetZeile1Text()
        {
            // Gives the timestamp text, three spaces, then the participant or "Unbekannt".
            return string.Format("{0}   {1}", m_XmlTimestamp.GetZeitstempelAlsText(), GetValueOderUnbekannt(m_XmlTeilnehmer.Value));
        }
        public string m_Zeile2Text
        {
            get { return GetZeile2Text(); }
        }
        string GetZeile2Text()
        {
            return GetValueOderUnbekannt(m_XmlRufnummer.Value);
        }

        public int GetWidgetItemIcon()
        {
            return 0;
        }
        public virtual StringBuilder GetWidgetZeilenInfo(out bool bBold)
        {
            // Bold is never set. The widget line joins both display lines with a single space.
            bBold = false;
            StringBuilder sb = new StringBuilder(m_Zeile1Text);
            sb.Append(" ");
            sb.Append(m_Zeile2Text);
            return sb;
        }

        public virtual string GetItemRefData()
        {
            bool bBold;
            // Uses the widget line as reference data and discards the bold flag.
            return GetWidgetZeilenInfo(out bBold).ToString();
        }
    }

    public class XmlElementAnrufItemArray : XmlElementValueList_ComplexData<XmlElementAnrufItem>
    {
        public XmlElementAnrufItemArray()
                    : base(XmlElementAnrufItem.XMLName_Monitors,XmlElementAnrufItem.XMLName_MonitorItem)
        {
        }

        public void UpdateDataArray()
        {
            // Passes the item list and the limit 1000 to the shared helper.
            CCommon.SortiereJungAltUndEntferneAelteste(GetList(),1000);
        }
    }
}
