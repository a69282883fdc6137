/*
 * Target information for a FotoDoku record, a name and a type serialized under ZIT. HasData
 * requires both to be non-empty. GetText shows the name only in that case and a fixed placeholder
 * text otherwise.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using System;
using System.Linq;

namespace PelbeRen.FotoDoku.XmlElement
{
    public class XmlElement_ZielInfo : XmlElementComplexData, IMatchSuchbegriff
    {
        #region Xml-Struktur
        public XmlElementDataValueString m_XmlName = new XmlElementDataValueString("N");
        public XmlElementDataValueString m_XmlTyp = new XmlElementDataValueString("T");
        #endregion


        public XmlElement_ZielInfo() : base("ZIT")
        {
        }

        public XmlElement_ZielInfo(XmlElement_ZielInfo Other) : this()
        {
            CopyFrom(Other);
        }

        public void CopyFrom(XmlElement_ZielInfo Other)
        {
            if (this == Other)
                return;

            this.m_XmlName.Value = Other.m_XmlName.Value;
            this.m_XmlTyp.Value = Other.m_XmlTyp.Value;
        }

        /// <summary>
        /// Only the name is searched; the type never produces a match.
        /// </summary>
        public bool Match(string Suchbegriff)
        {
            if (CCommon.Contains(this.m_XmlName.Value, Suchbegriff))
                return true;

            return false;
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlName);
            AddXmlElement(m_XmlTyp);
        }

        /// <summary>
        /// Example: a name that is set with an empty type gives false, so GetText shows the
        /// placeholder even though a name exists.
        /// </summary>
        public bool HasData()
        {
            if (string.IsNullOrEmpty(m_XmlTyp.Value))
                return false;
            if (string.IsNullOrEmpty(m_XmlName.Value))
                return false;
            return true;
        }

        #region UI-Werte
        public string GetText()
        {
            if (HasData())
                return m_XmlName.Value;

            return "noch nicht festgelegt";
        }
        #endregion


        /// <summary>
        /// Equal when name and type compare equal; two empty infos therefore count as equal, even
        /// though neither has data.
        /// </summary>
        public bool IsEqual(XmlElement_ZielInfo Other)
        {
            if (this == Other)
                return true;

            if (CCompare.Compare(this.m_XmlName, Other.m_XmlName) != 0)
                return false;
            if (CCompare.Compare(this.m_XmlTyp, Other.m_XmlTyp) != 0)
                return false;

            return true;
        }

    }


}
