/*
 * XML mappings for time master data. CStammdatenZeitmgmtXml holds two free-entry text/unit pairs,
 * two AFG periods each with a boolean flag defaulting to false, and SKUG and ZWG periods. Each
 * period is a CStammdatenZeitraumFlexibel that stores day and month bounds without a year, and
 * GetVonBis turns them into dates for a year given by the caller. Both classes register their
 * child elements through AddXmlElement in UpdateComponentsForLoadOrSave. That code adds the same
 * elements for loading and saving and ignores bSave and Version.
 */
using ObbeNex.XMLHelper;
using System;

namespace PelbeRen.ZeitmgmtBase.Base
{
    public class CStammdatenZeitmgmtXml : XmlElementComplexData
    {
        /// <summary>
        /// These short strings are the element names used for reading and writing. Renaming one
        /// would no longer match data saved under the old name.
        /// </summary>
        public const string XMLNAME_STAMMDATZEIT = "StdZeit";
        
        public const string XMLNAME_FREIEEINGABE_TEXT1 = "FT1";
        public const string XMLNAME_FREIEEINGABE_EINHEIT1 = "FE1";
        public const string XMLNAME_FREIEEINGABE_TEXT2 = "FT2";
        public const string XMLNAME_FREIEEINGABE_EINHEIT2 = "FE2";
        
        public const string XMLNAME_HABEZEITRAUMNEUAFG1 = "HAFG1";
        public const string XMLNAME_ZEITRAUMNEUAFG1 = "VAFG1";

        public const string XMLNAME_HABEZEITRAUMNEUAFG2 = "HAFG2";
        public const string XMLNAME_ZEITRAUMNEUAFG2 = "VAFG2";

        public const string XMLNAME_ZEITRAUMNEUSKUG = "SKUG";
        public const string XMLNAME_ZEITRAUMNEUZWG = "ZWG";

        public XmlElementDataValueString m_XmlFreieEingabe1Text = new XmlElementDataValueString(XMLNAME_FREIEEINGABE_TEXT1);
        public XmlElementDataValueString m_XmlFreieEingabe1Einheit = new XmlElementDataValueString(XMLNAME_FREIEEINGABE_EINHEIT1);

        public XmlElementDataValueString m_XmlFreieEingabe2Text = new XmlElementDataValueString(XMLNAME_FREIEEINGABE_TEXT2);
        public XmlElementDataValueString m_XmlFreieEingabe2Einheit = new XmlElementDataValueString(XMLNAME_FREIEEINGABE_EINHEIT2);

        public XmlElementDataValueBoolean m_XmlHabeZeitraumNeuAFG1 = new XmlElementDataValueBoolean(XMLNAME_HABEZEITRAUMNEUAFG1, false);
        /// <summary>
        /// Each period element gets its own name, so the four CStammdatenZeitraumFlexibel instances
        /// with identical inner tags stay distinguishable.
        /// </summary>
        public CStammdatenZeitraumFlexibel m_XmlZeitraumNeuAFG1 = new CStammdatenZeitraumFlexibel(XMLNAME_ZEITRAUMNEUAFG1);

        public XmlElementDataValueBoolean m_XmlHabeZeitraumNeuAFG2 = new XmlElementDataValueBoolean(XMLNAME_HABEZEITRAUMNEUAFG2, false);
        public CStammdatenZeitraumFlexibel m_XmlZeitraumNeuAFG2 = new CStammdatenZeitraumFlexibel(XMLNAME_ZEITRAUMNEUAFG2);

        public CStammdatenZeitraumFlexibel m_XmlZeitraumNeuSKUG = new CStammdatenZeitraumFlexibel(XMLNAME_ZEITRAUMNEUSKUG);
        public CStammdatenZeitraumFlexibel m_XmlZeitraumNeuZWG = new CStammdatenZeitraumFlexibel(XMLNAME_ZEITRAUMNEUZWG);

        public CStammdatenZeitmgmtXml() : base(XMLNAME_STAMMDATZEIT)
        {
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            // The same element list is registered whether loading or saving, so both directions
            // cover exactly these ten elements.
            AddXmlElement(m_XmlFreieEingabe1Text);
            AddXmlElement(m_XmlFreieEingabe1Einheit);

            AddXmlElement(m_XmlFreieEingabe2Text);
            AddXmlElement(m_XmlFreieEingabe2Einheit);

            AddXmlElement(m_XmlHabeZeitraumNeuAFG1);
            AddXmlElement(m_XmlZeitraumNeuAFG1);

            AddXmlElement(m_XmlHabeZeitraumNeuAFG2);
            AddXmlElement(m_XmlZeitraumNeuAFG2);

            AddXmlElement(m_XmlZeitraumNeuSKUG);
            AddXmlElement(m_XmlZeitraumNeuZWG);
        }
    }

    public class CStammdatenZeitraumFlexibel : ObbeNex.XMLHelper.XmlElementComplexData
    {
        public const string XMLNAME_ZEITRAUM_MONATBIS = "MB";
        public const string XMLNAME_ZEITRAUM_MONATVON = "MV";
        public const string XMLNAME_ZEITRAUM_TAGBIS = "TB";
        public const string XMLNAME_ZEITRAUM_TAGVON = "TV";

        /// <summary>
        /// All bounds default to 0. An unset period therefore passes day 0 and month 0 into T_Datum
        /// in GetVonBis.
        /// </summary>
        public ObbeNex.XMLHelper.XmlElementDataValueInteger m_XmlMonatBis = new ObbeNex.XMLHelper.XmlElementDataValueInteger(XMLNAME_ZEITRAUM_MONATBIS, 0);
        public ObbeNex.XMLHelper.XmlElementDataValueInteger m_XmlMonatVon = new ObbeNex.XMLHelper.XmlElementDataValueInteger(XMLNAME_ZEITRAUM_MONATVON, 0);
        public ObbeNex.XMLHelper.XmlElementDataValueInteger m_XmlTagBis = new ObbeNex.XMLHelper.XmlElementDataValueInteger(XMLNAME_ZEITRAUM_TAGBIS, 0);
        public ObbeNex.XMLHelper.XmlElementDataValueInteger m_XmlTagVon = new ObbeNex.XMLHelper.XmlElementDataValueInteger(XMLNAME_ZEITRAUM_TAGVON, 0);

        public CStammdatenZeitraumFlexibel(string _Name) : base(_Name)
        {}

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlMonatBis);
            AddXmlElement(m_XmlMonatVon);
            AddXmlElement(m_XmlTagBis);
            AddXmlElement(m_XmlTagVon);
        }

        /// <summary>
        /// Both dates use the caller's year, so with TV 1, MV 3, TB 31, MB 10 and year J the result
        /// is 1.3.J to 31.10.J. No year adjustment is made when bis lies before von. The out values
        /// are set even when the result is false, which happens when either date fails IsValid.
        /// </summary>
        public bool GetVonBis(out ObbeNex.Base.T_Datum von, out ObbeNex.Base.T_Datum bis, int Jahr)
        {
            von = new ObbeNex.Base.T_Datum(m_XmlTagVon.Value, m_XmlMonatVon.Value, Jahr);
            bis = new ObbeNex.Base.T_Datum(m_XmlTagBis.Value, m_XmlMonatBis.Value, Jahr);

            return (von.IsValid() && bis.IsValid());
        }
    }
}
