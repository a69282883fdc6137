/*
 * Models one hours-slip time entry as an XML element. On top of the base time item it adds a site
 * name (B), employee and staff ID lists (M, A) and a flag (IS) marking whether the entry came from
 * the server. isEqual, CopyFrom and UpdateComponentsForLoadOrSave all cover these four fields. The
 * display, filter and icon overrides use them to build list text, add user and site filters, and
 * show the refresh icon for entries not from the server.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.ZeitmgmtStdZettel.XMLElement
{
    public class XmlElementStdZettelItem : XmlElementZeitItemBase
    {
        public XmlElementDataValueString m_XmlBaustellenName = new XmlElementDataValueString("B");
        public XmlElementValueList_Integer m_XmlMitarbeiterIDArray = new XmlElementValueList_Integer("M", "");
        public XmlElementValueList_Integer m_XmlAngestelltenIDArray = new XmlElementValueList_Integer("A", "");
        /// <summary>
        /// Defaults to true, so a newly created item counts as coming from the server until this is
        /// set otherwise.
        /// </summary>
        public XmlElementDataValueBoolean m_XmlIstItemVomServer = new XmlElementDataValueBoolean("IS", true);
        public XmlElementStdZettelItem()
        {
        }
        public XmlElementStdZettelItem(
            string _XmlName
            )
            : base(_XmlName)
        {
        }
        /// <summary>
        /// Checks reference identity first, then base equality, then the site name and both ID
        /// lists. The server-origin flag is compared only when bBeachteIstItemVomServer is true, so
        /// a local copy of a server entry can still count as equal.
        /// </summary>
        public bool isEqual(
            XmlElementStdZettelItem Other,
            bool bBeachteIstItemVomServer
            )
        {
            if (this == Other)
                return true;

            if (!isEqual(Other))
                return false;

            if (CCompare.Compare(m_XmlBaustellenName, Other.m_XmlBaustellenName) != 0)
                return false;

            if (CCompare.Compare(m_XmlMitarbeiterIDArray, Other.m_XmlMitarbeiterIDArray) != 0)
                return false;

            if (CCompare.Compare(m_XmlAngestelltenIDArray, Other.m_XmlAngestelltenIDArray) != 0)
                return false;

            if (bBeachteIstItemVomServer)
            {
                if (CCompare.Compare(m_XmlIstItemVomServer, Other.m_XmlIstItemVomServer) != 0)
                    return false;
            }

            return true;
        }

        public void CopyFrom(
            XmlElementStdZettelItem Other
            )
        {
            // Needed for self-copy: clearing the own ID list would otherwise empty the source list
            // while it is being iterated, losing all IDs.
            if (this == Other)
                return;

            base.CopyFrom(Other);

            m_XmlBaustellenName.Value = Other.m_XmlBaustellenName.Value;
            m_XmlIstItemVomServer.Value = Other.m_XmlIstItemVomServer.Value;

            // The IDs are copied one by one into this item's own list instead of taking over the
            // other item's list.
            m_XmlMitarbeiterIDArray.GetList().Clear();
            foreach (int iID in Other.m_XmlMitarbeiterIDArray.GetList())
            {
                m_XmlMitarbeiterIDArray.GetList().Add(iID);
            }

            m_XmlAngestelltenIDArray.GetList().Clear();
            foreach (int iID in Other.m_XmlAngestelltenIDArray.GetList())
            {
                m_XmlAngestelltenIDArray.GetList().Add(iID);
            }
        }


        /// <summary>
        /// The base components are registered first, then the four fields of this class.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            base.UpdateComponentsForLoadOrSave(bSave, Version);

            AddXmlElement(m_XmlBaustellenName);
            AddXmlElement(m_XmlMitarbeiterIDArray);
            AddXmlElement(m_XmlAngestelltenIDArray);
            AddXmlElement(m_XmlIstItemVomServer);
        }

        public override string GetTextZeile_MitAng()
        {
            // Names are sorted before joining. For example, IDs that resolve to "Müller" and
            // "Bauer" give "Bauer, Müller".
            List<string> StringList = CSeriennummernHelper.Current.GetNutzerNamen(m_XmlMitarbeiterIDArray.GetList(), m_XmlAngestelltenIDArray.GetList());
            StringList.Sort();
            return CSeriennummernHelper.Current.GetZeileMitAngWennNichtIchOderFuerAlle(
                CCommon.Concat(StringList, ", "),
                CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeEingabeFuerBeliebigeMitarbeiter
                );
        }

        public override void AddNutzerFilter(
            CFilterItemArray filter,
            bool bOnlyAktiv)
        {
            // The last argument is false for employee IDs and true for staff IDs.
            foreach (int iID in m_XmlMitarbeiterIDArray.GetList())
            {
                AddNutzerFilter_H(filter,
                    bOnlyAktiv,
                    iID,
                    false);
            }

            foreach (int iID in m_XmlAngestelltenIDArray.GetList())
            {
                AddNutzerFilter_H(filter,
                    bOnlyAktiv,
                    iID,
                    true);
            }
        }

        public override void AddBaustellenFilter(
            CFilterItemArray filter,
            bool bOnlyAktiv
            )
        {
            // A name that resolves to a known site is filtered through that site item. An
            // unresolved, non-empty name becomes a plain string filter, but only when bOnlyAktiv
            // is true. With bOnlyAktiv false, an unresolved name adds nothing.
            XmlElementBaustellenItem? BaustelleIT = CSeriennummernHelper.Current.GetBaustellenItemZuName(m_XmlBaustellenName.Value);
            if (BaustelleIT != null)
            {
                AddBaustellenFilter_H(BaustelleIT, 
                    filter,
                    bOnlyAktiv);
            }
            else
            {
                if (bOnlyAktiv)
                {
                    if (!string.IsNullOrEmpty(m_XmlBaustellenName.Value))
                    {
                        filter.AddIfNotExist(new CFilterItem_StringBased_Baustelle(m_XmlBaustellenName.Value));
                    }
                }
            }
        }
        public override string GetTextZeile_Baustelle()
        {
            return m_XmlBaustellenName.Value;
        }

        /// <summary>
        /// The refresh icon appears exactly when the entry is not marked as coming from the server.
        /// </summary>
        public override bool Show_IconAktualisieren()
        {
            return !m_XmlIstItemVomServer.Value;
        }
        public override string GetResName_IconAktualisieren() {
            return "aktualisieren_blueonwhite.png";
        }
    }
}
