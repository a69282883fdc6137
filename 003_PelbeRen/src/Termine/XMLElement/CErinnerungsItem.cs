/*
 * Holds one appointment reminder as an XML element "IT" with date, time, guid, occasion,
 * participants and a holiday flag. It is built from an appointment, and that step also takes a
 * reminder time that is never stored. CompareTo gives an order and an equality test across all
 * fields except the holiday flag, and CErinnerungsItemArray.Find relies on it to locate identical
 * entries. The display text joins date, time, participants and occasion.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Termine.XMLElement
{
    public class CErinnerungsItem : XmlElementComplexData
    {
        public XmlElementDataValueDatum m_XmlDatum = new XmlElementDataValueDatum("D");
        public XmlElementDataValueZeit m_XmlZeit = new XmlElementDataValueZeit("Z");
        public XmlElementDataValueString m_XmlGuid = new XmlElementDataValueString("G");
        public XmlElementDataValueString m_XmlAnlass = new XmlElementDataValueString("A");
        public XmlElementDataValueString m_XmlBeteiligte = new XmlElementDataValueString("B");
        public XmlElementDataValueBoolean m_XmlTempIstFeiertagEintrag = new XmlElementDataValueBoolean("T", false);

        // nur für Weitergabe an den für die Erinnerung zuständigen Kalender; wird nicht gepeichert
        public T_Zeit m_RealZeitErinnerung;

        public CErinnerungsItem() : base("IT")
        {
        }

        /// <summary>
        /// Besides the six stored values, this takes the appointment's real reminder time, which
        /// the trace prefers over the start time.
        /// </summary>
        public CErinnerungsItem(XmlElementTermin Termin) : this()
        {
            m_XmlTempIstFeiertagEintrag.Value = Termin.bTempIstFeiertagEintrag;
            m_XmlDatum.Value.CopyFrom(Termin.GetDatum());
            m_XmlZeit.Value.CopyFrom(Termin.GetStartzeit());
            m_XmlGuid.Value = Termin.m_XmlGuid.Value;
            m_XmlAnlass.Value = Termin.m_XmlAnlass.Value;
            m_XmlBeteiligte.Value = Termin.GetZeilenInfoBeteiligte();

            m_RealZeitErinnerung = Termin.GetRealZeitErinnerung();
        }

        /// <summary>
        /// Registers the same six elements for loading and saving, whatever bSave and Version are.
        /// m_RealZeitErinnerung is not among them, so it is null on loaded items.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlDatum);
            AddXmlElement(m_XmlZeit);
            AddXmlElement(m_XmlGuid);
            AddXmlElement(m_XmlAnlass);
            AddXmlElement(m_XmlBeteiligte);
            AddXmlElement(m_XmlTempIstFeiertagEintrag);
        }

        /// <summary>
        /// Compares field by field and returns the first non-zero result: date, then time, then
        /// guid, occasion and participants without regard to case. Two items with the same date and
        /// time and guids "ab" and "AB" therefore go on to compare by occasion. A result of 0 is
        /// what Find treats as identical.
        /// </summary>
        public int CompareTo(CErinnerungsItem Other)
        {
            int Compare = CCompare.Compare(m_XmlDatum, Other.m_XmlDatum);
            if (Compare != 0)
            {
                return Compare;
            }

            Compare = CCompare.Compare(m_XmlZeit, Other.m_XmlZeit);
            if (Compare != 0)
            {
                return Compare;
            }

            Compare = CCompare.CompareNoCase(m_XmlGuid, Other.m_XmlGuid);
            if (Compare != 0)
            {
                return Compare;
            }

            Compare = CCompare.CompareNoCase(m_XmlAnlass, Other.m_XmlAnlass);
            if (Compare != 0)
            {
                return Compare;
            }

            Compare = CCompare.CompareNoCase(m_XmlBeteiligte, Other.m_XmlBeteiligte);
            if (Compare != 0)
            {
                return Compare;
            }

            // XmlTempIstFeiertagEintrag vernachlässigen
            return 0;
        }

        public string GetAnwenderErinnerungText()
        {
            // For example: date, a space, time, a space, the participants line, then the occasion.
            return $"{m_XmlDatum.Value.ToString()} {m_XmlZeit.Value.ToString()} {m_XmlBeteiligte.Value} {m_XmlAnlass.Value}";
        }
    }
}
