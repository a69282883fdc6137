/*
 * Holds a document's paragraph list and five numeric settings as one XML element and answers two
 * queries over the paragraphs. UpdateComponentsForLoadOrSave registers the list and the settings
 * as child elements. GetAllePositionenZuPositon starts at a given paragraph and walks forward,
 * collecting type-102 paragraphs until it reaches a paragraph whose type closes the section it
 * started in. GetDokDatum scans the header paragraphs through EnthaeltDatum and returns the first
 * day.month.year date it finds.
 */
using PelbeRen.XMLElement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.XMLElement
{
    public class XmlElementAbsaetze : XmlElementComplexData
    {
        public static readonly string XMLName_Dokument_Absaetze = "Absaetze";

        public static readonly string XMLName_Dokument_Absaetze_AnsichtTyp = "AT";
        public static readonly string XMLName_Dokument_KalkInfo_KolonneBau = "KB";
        public static readonly string XMLName_Dokument_KalkInfo_KolonneWerk = "KW";
        public static readonly string XMLName_Dokument_KalkInfo_ArbeitszeitBau = "AB";
        public static readonly string XMLName_Dokument_KalkInfo_ArbeitszeitWerk = "AW";


        /// <summary>
        /// Paragraph items, each read and written under XmlElementAbsatzItem.XMLName_ABSATZ; both
        /// queries below read this list in stored order.
        /// </summary>
        public XmlElementValueList_ComplexData<XmlElementAbsatzItem> m_XmlAbsaetze = new XmlElementValueList_ComplexData<XmlElementAbsatzItem>(XmlElementAbsatzItem.XMLName_ABSATZ, null);
        public XmlElementDataValueInteger m_XmlAnsichtTyp = new XmlElementDataValueInteger(XMLName_Dokument_Absaetze_AnsichtTyp, 0);
        public XmlElementDataValueInteger m_XmlKolonneBau = new XmlElementDataValueInteger(XMLName_Dokument_KalkInfo_KolonneBau, 0);
        public XmlElementDataValueInteger m_XmlKolonneWerk = new XmlElementDataValueInteger(XMLName_Dokument_KalkInfo_KolonneWerk, 0);
        /// <summary>
        /// Both working-time doubles are built with the arguments -1 and 0, unlike the integer
        /// settings, which get only 0.
        /// </summary>
        public XmlElementDataValueDouble m_XmlArbeitszeitBau = new XmlElementDataValueDouble(XMLName_Dokument_KalkInfo_ArbeitszeitBau, -1, 0);
        public XmlElementDataValueDouble m_XmlArbeitszeitWerk = new XmlElementDataValueDouble(XMLName_Dokument_KalkInfo_ArbeitszeitWerk, -1, 0);

        public XmlElementAbsaetze() : base(XMLName_Dokument_Absaetze) { }

        /// <summary>
        /// Adds the same six children for both load and save, whatever bSave and Version are.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            base.AddXmlElement(m_XmlAbsaetze);
            base.AddXmlElement(m_XmlAnsichtTyp);
            base.AddXmlElement(m_XmlKolonneBau);
            base.AddXmlElement(m_XmlKolonneWerk);
            base.AddXmlElement(m_XmlArbeitszeitBau);
            base.AddXmlElement(m_XmlArbeitszeitWerk);
        }

        /// <summary>
        /// The start paragraph's type picks the stop types: 330 stops at 330; 101 stops at 330 or
        /// 101; 102 stops at 330, 101 or 102. Any other type resets the scan to index 0 with no
        /// stop types, so every type-102 paragraph in the list is returned. Example: for types
        /// [330, 101, 102, 102, 101], starting at the 101 returns both 102s and stops at the second
        /// 101.
        /// </summary>
        public List<XmlElementAbsatzItem> GetAllePositionenZuPositon(XmlElementAbsatzItem Absatz, out string Title)
        {
            int ixStart = m_XmlAbsaetze.GetList().IndexOf(Absatz);
            int tStart = Absatz.m_XmlTyp.Value;
            List<XmlElementAbsatzItem> Result = new List<XmlElementAbsatzItem>();
            int ix = ixStart;

            int tBreak1 = -1, tBreak2 = -1, tBreak3 = -1;
            if (tStart == 330)
            {
                Title = Absatz.m_XmlText.Value;
                tBreak1 = 330;
            }
            else if (tStart == 101)
            {
                Title = Absatz.m_XmlText.Value;
                tBreak1 = 330;
                tBreak2 = 101;
            }
            else if (tStart == 102)
            {
                Title = "Position " + Absatz.m_XmlPosition.GetPosNrText();
                tBreak1 = 330;
                tBreak2 = 101;
                tBreak3 = 102;
            }
            else
            {
                Title = "Gesamtüberblick";
                ix = 0;
            }

            // Remembers the start index so the start paragraph can't stop the scan, even though
            // its own type is always one of its stop types.
            int ixFirst = ix;
            List<XmlElementAbsatzItem> Absaetze = m_XmlAbsaetze.GetList();
            for (; ix < Absaetze.Count; ix++)
            {
                var Ab = Absaetze[ix];
                int t = Ab.m_XmlTyp.Value;
                //Hinweis Break sollte vor einem potenziell abzuspeichernden Item kommen
                if (ix > ixFirst)
                {
                    // The stop check comes before the add. So when the scan starts on a 102, the
                    // next 102 ends it and only the start paragraph is returned.
                    if (t == tBreak1 || t == tBreak2 || t == tBreak3) break;
                }
                if (t == 102)
                {
                    Result.Add(Ab);
                }
            }

            return Result;


        }
        /// <summary>
        /// Splits the text at spaces, and the first token with exactly two dots decides the result:
        /// either a valid date or null. Later tokens are not tried. Non-numeric or empty parts make
        /// int.Parse throw, which is caught and gives null. The month must be 1 to 12, the year
        /// 1900 to 9999, and the day must fit T_Datum.GetAnzahlTageMonat for that month and year.
        /// </summary>
        private static T_Datum EnthaeltDatum(string strDatum)
        {
           if(string.IsNullOrEmpty(strDatum))  return null;
           try
           {
                foreach (var s in strDatum.Split(' '))
                {
                    var s1 = s.Split('.');
                    if (s1.Length == 3)
                    {
                        var d = int.Parse(s1[0]);
                        var m = int.Parse(s1[1]);
                        var y = int.Parse(s1[2]);
                        if (m < 1 || m > 12) return null;
                        if (y < 1900 || y > 9999) return null;
                        if (d < 1 || d > T_Datum.GetAnzahlTageMonat(m, y)) return null;
                        return new T_Datum(d, m, y);
                    }
                }
            }
            catch (Exception)
            { 
            }
            return null;


        }
        /// <summary>
        /// Only paragraphs whose m_XmlKopf is true are searched, in list order. If none of them
        /// holds a date, it returns a T_Datum built from three zeros instead of null.
        /// </summary>
        public T_Datum GetDokDatum()
        {
            foreach (var xAbsatz in m_XmlAbsaetze.GetList())
            {
                if (xAbsatz.m_XmlKopf.Value == true)
                {
                    var datum = EnthaeltDatum(xAbsatz.m_XmlText.Value);
                    if (datum != null) return datum;
                }
            }
            return new T_Datum(0, 0, 0);
        }
    }
}
