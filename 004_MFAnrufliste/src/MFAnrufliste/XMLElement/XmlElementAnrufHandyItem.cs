/*
 * One phone call as an XML record, plus the list type that stores calls under AnrListe with one AI
 * element each. Each call holds a number, participant, timestamp, call-log id, duration in seconds
 * and type code, and UpdateComponentsForLoadOrSave registers these six values. The item also
 * supplies widget row text and an icon, a three-line name, a search on participant or number, and
 * German labels and image names for the type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MFAnrufliste.Base;
using PelbeRen.Base;
using ObbeNex.Base;
using ObbeNex.Widgets;
using ObbeNex.XMLHelper;

namespace MFAnrufliste.XMLElement
{
    public class XmlElementAnrufHandyItem
        : XmlElementStammdatenMitZeitstempel,
        IItemMitWidgetView
    {
        /// <summary>
        /// XMLName_Monitors dient dem XML Laden und Speichern.
        /// </summary>
        public static readonly string XMLName_Monitors = "AnrListe";

        /// <summary>
        /// These short element names are stored in the XML; renaming them stops previously saved
        /// values from loading.
        /// </summary>
        public static readonly string XMLName_MonitorItem = "AI";

        public static readonly string XMLName_MonitorItem_Rufnummer = "RN";
        public static readonly string XMLName_MonitorItem_Teilnehmer = "TM";
        public static readonly string XMLName_MonitorItem_Timestamp = "T";

        /// <summary>
        /// The type codes match the Android call-log type values, which are stored unchanged.
        /// </summary>
        public const int INCOMING_TYPE = 1;
        public const int OUTGOING_TYPE = 2;
        public const int MISSED_TYPE = 3;
        public const int VOICEMAIL_TYPE = 4;
        public const int REJECTED_TYPE = 5;
        public const int BLOCKED_TYPE = 6;
        public const int ANSWERED_EXTERNALLY_TYPE = 7;

        /// <summary>
        /// [2023-12-24] Handy-Datei
        /// https://stackoverflow.com/questions/54904191/how-to-get-details-of-call-log-using-content-resolver-in-android-q-10
        /// </summary>
        public XmlElementDataValueString m_XmlRufnummer = new XmlElementDataValueString(XMLName_MonitorItem_Rufnummer);
        public XmlElementDataValueString m_XmlTeilnehmer = new XmlElementDataValueString(XMLName_MonitorItem_Teilnehmer);
        public XmlElementDataValueZeitstempel m_XmlTimestamp = new XmlElementDataValueZeitstempel(XMLName_MonitorItem_Timestamp);
        /// <summary>
        /// ID holds the call-log row id, DU the duration in seconds and TY the type code, each
        /// defaulting to 0.
        /// </summary>
        public XmlElementDataValueInteger m_XmlID = new XmlElementDataValueInteger("ID", 0);
        public XmlElementDataValueInteger m_XmlDauerInSekunden = new XmlElementDataValueInteger("DU", 0);
        public XmlElementDataValueInteger m_XmlCallType = new XmlElementDataValueInteger("TY", 0);

        /// <summary>
        /// Für die Android Handy-Datei
        /// </summary>
        public string m_CallTypeAsString
        {
            get
            {
                // Voicemail, blocked, answered-externally and the default 0 all give the
                // unknown-type text.
                switch(m_XmlCallType.Value)
                {
                    case OUTGOING_TYPE:
                        return "ausgehender Anruf";
                    case INCOMING_TYPE:
                        return "eingehender Anruf";
                    case MISSED_TYPE:
                        return "verpasster Anruf";
                    case REJECTED_TYPE:
                        return "abgelehnter Anruf";
                    default:
                        return "unbekannter Anruftyp";
                }
            }
        }

        /// <summary>
        /// Für die Android Handy-Datei
        /// </summary>
        public string m_CallTypeImgRes
        {
            get
            {
                // Rejected calls and all unmapped types reuse the missed-call image.
                switch (m_XmlCallType.Value)
                {
                    case OUTGOING_TYPE:
                        return "ic_call_outgoing.png";
                    case INCOMING_TYPE:
                        return "ic_call_incoming.png";
                    case MISSED_TYPE:
                        return "ic_call_missed.png";
                    case REJECTED_TYPE:
                        return "ic_call_missed.png";
                    default:
                        return "ic_call_missed.png";
                }
            }
        }

        public XmlElementAnrufHandyItem()
            : base(XMLName_MonitorItem)
        {
        }

        /// <summary>
        /// The same six values are registered regardless of bSave and Version.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlRufnummer);
            AddXmlElement(m_XmlTeilnehmer);
            AddXmlElement(m_XmlTimestamp);
            AddXmlElement(m_XmlID);
            AddXmlElement(m_XmlDauerInSekunden);
            AddXmlElement(m_XmlCallType);
        }

        /// <summary>
        /// The icon comes from whichever implementation CSpecialAnruflisteFeatures currently holds.
        /// </summary>
        public int GetWidgetItemIcon()
        {
            return CSpecialAnruflisteFeatures.GetWidgetCallTypeIcon(m_XmlCallType.Value);
        }

        public StringBuilder GetWidgetZeilenInfo(out bool bBold)
        {
            StringBuilder sb = new StringBuilder(m_Zeile1Text);
            sb.Append(" ");
            sb.Append(m_Zeile2Text);
            bBold = false;
            return sb;
        }

        /// <summary>
        /// Every pair compares equal, so this comparison imposes no order.
        /// </summary>
        public override int Compare(ObbeNex.Base.ICompareItem _rhs)
        {
            return 0;
        }

        /// <summary>
        /// Null and empty text become "Unbekannt"; whitespace-only text is kept.
        /// </summary>
        private string GetValueOderUnbekannt(string Text)
        {
            if (string.IsNullOrEmpty(Text))
                return "Unbekannt";
            return Text;
        }

        /// <summary>
        /// Returns three lines: the timestamp, the number, then the participant. A call without a
        /// stored name ends with "Unbekannt".
        /// </summary>
        public override string GetName()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(m_XmlTimestamp.GetZeitstempelAlsText());
            sb.Append("\n");
            sb.Append(GetValueOderUnbekannt(m_XmlRufnummer.Value));
            sb.Append("\n");
            sb.Append(GetValueOderUnbekannt(m_XmlTeilnehmer.Value));
            return sb.ToString();
        }

        public override void GetStrukturbaumZuordnung(List<string> Array)
        {
        }

        /// <summary>
        /// The participant is checked first; the number is checked only when the participant does
        /// not match.
        /// </summary>
        public override bool Match(string Suchbegriff)
        {
            if (ObbeNex.Base.CCommon.Contains(m_XmlTeilnehmer.Value, Suchbegriff))
                return true;
            if (ObbeNex.Base.CCommon.Contains(m_XmlRufnummer.Value, Suchbegriff))
                return true;
            return false;
        }

        protected override XmlElementDataValueZeitstempel GetXmlZeitstempel()
        {
            return m_XmlTimestamp;
        }

        public string m_Zeile1Text
        {
            get
            {
                return GetZeile1Text();
            }
        }

        private string GetZeile1Text()
        {
            // Timestamp and participant are joined by three spaces, and each is replaced by
            // "Unbekannt" when empty.
            return string.Format("{0}   {1}",
                GetValueOderUnbekannt(m_XmlTimestamp.GetZeitstempelAlsText()),
                GetValueOderUnbekannt(m_XmlTeilnehmer.Value));
        }

        public string m_Zeile2Text
        {
            get
            {
                return GetZeile2Text();
            }
        }

        private string GetZeile2Text()
        {
            return m_XmlRufnummer.Value;
        }

        /// <summary>
        /// The reference data is the widget row text itself.
        /// </summary>
        public virtual string GetItemRefData()
        {
            bool bBold;
            return GetWidgetZeilenInfo(out bBold).ToString();
        }
    }

    public class XmlElementAnrufHandyItemArray
        : XmlElementValueList_ComplexData<XmlElementAnrufHandyItem>
    {
        public XmlElementAnrufHandyItemArray()
        : base(XmlElementAnrufHandyItem.XMLName_Monitors, XmlElementAnrufHandyItem.XMLName_MonitorItem)
        {
        }

        public void UpdateDataArray()
        {
            // Passes the list and the limit 1000 to CCommon.SortiereJungAltUndEntferneAelteste;
            // the list object is not replaced.
            ObbeNex.Base.CCommon.SortiereJungAltUndEntferneAelteste(GetList(), 1000);
        }
    }
}
