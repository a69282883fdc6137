/*
 * Describes one resource attached to a planner item: a name, a type code from the ELEMENTETYP
 * constants and a flag. GetMitarbeiterAngestelltenName builds the display name used for entries of
 * types 1 and 2.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;

namespace PelbeRen.BstPlaner.XMLElement
{
    public class XmlElementBstPlanerResource : ObbeNex.XMLHelper.XmlElementComplexData
    {
        public const string XMLNAME_BSTPLANERRESARRAY = "BPRA";
        public const string XMLNAME_BSTPLANERRESITEM = "IT";
        public const string XMLNAME_BSTPLANERRES_NAME = "N";
        public const string XMLNAME_BSTPLANERRES_TYP = "T";
        public const string XMLNAME_BSTPLANERRES_ISTVORARBEITER = "VORA";

        /// <summary>
        /// Type codes stored in m_XmlTyp; the planner and list helpers act only on types 1, 2 and
        /// 3.
        /// </summary>
        public const int ELEMENTETYP_NONE = -1;
        public const int ELEMENTETYP_BAUSTELLE = 0;
        public const int ELEMENTETYP_MITARBEITER = 1;
        public const int ELEMENTETYP_ANGESTELLTE = 2;
        public const int ELEMENTETYP_RESOURCEN = 3;
        public const int ELEMENTETYP_KOLONNEN = 4;
        public const int ELEMENTETYP_REPARATURAUFTRAGALSBAUSTELLE = 5;

        public ObbeNex.XMLHelper.XmlElementDataValueString m_XmlName = new ObbeNex.XMLHelper.XmlElementDataValueString(XMLNAME_BSTPLANERRES_NAME);
        public ObbeNex.XMLHelper.XmlElementDataValueInteger m_XmlTyp = new ObbeNex.XMLHelper.XmlElementDataValueInteger(XMLNAME_BSTPLANERRES_TYP);
        public ObbeNex.XMLHelper.XmlElementDataValueBoolean m_XmlIstVorarbeiter = new ObbeNex.XMLHelper.XmlElementDataValueBoolean(XMLNAME_BSTPLANERRES_ISTVORARBEITER);

        public XmlElementBstPlanerResource() : base(XMLNAME_BSTPLANERRESITEM)
        {

        }

        /// <summary>
        /// Sets the order in which the name, type and flag are saved and loaded.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlName);
            AddXmlElement(m_XmlTyp);
            AddXmlElement(m_XmlIstVorarbeiter);
        }

        /// <summary>
        /// For a flagged entry, a leading "(V) " is removed from the stored name; then (M) is
        /// appended for type 1 and (A) for type 2, and other types get no suffix. Example: stored
        /// "(V) X", flag set and type 1 give "X (M)".
        /// </summary>
        public string GetMitarbeiterAngestelltenName()
        {
            string displayName = this.m_XmlName.Value;
            if (m_XmlIstVorarbeiter.Value)
            {
                string VorarbeiterText = "(V) ";
                if (displayName.StartsWith(VorarbeiterText))
                {
                    displayName = displayName.Remove(0, VorarbeiterText.Length);
                }
            }
            if (m_XmlTyp.Value== ELEMENTETYP_MITARBEITER)
            {
                displayName += " (M)";
            }else if (m_XmlTyp.Value == ELEMENTETYP_ANGESTELLTE)
            {
                displayName += " (A)";
            }
            return displayName;
        }
    }
}
