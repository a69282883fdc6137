/*
 * Describes one change sent to the server and a list of such changes. The flags HO and HN tell
 * whether the old snapshot O and the new snapshot N are present. UpdErr carries the server's error
 * text for this change. The list type uses "UpdItem" as its element name.
 */
using System;
using ObbeNex.XMLHelper;
using ObbeNex.Base;

namespace PelbeRen.ZeitmgmtStdZettel.XMLElement
{
    /// <summary>
    /// Zum Uebermitteln einer aenderung an Server
    /// Kann {oldItem, NewItem}, {NULL, newItem}, {oldItem, null} sein.
    /// </summary>
    public class XmlElementStdZettelUpdateAtServerItem
        : XmlElementComplexData
    {
        public const string XMLNAME_STDZETTEL_UPDITEM = "UpdItem";

        #region Members

        public const string XMLNAME_STDZETTEL_UPDITEM_HASOLD = "HO";
        /// <summary>
        /// Defaults to false, so a fresh item declares no old snapshot until this is set.
        /// </summary>
        public XmlElementDataValueBoolean m_XmlHasOldData = new XmlElementDataValueBoolean(XMLNAME_STDZETTEL_UPDITEM_HASOLD, false);

        public const string XMLNAME_STDZETTEL_UPDITEM_OLD = "O";
        public XmlElementStdZettelItem m_XmlOldData = new XmlElementStdZettelItem(XMLNAME_STDZETTEL_UPDITEM_OLD);

        public const string XMLNAME_STDZETTEL_UPDITEM_HASNEW = "HN";
        /// <summary>
        /// Defaults to false like HO. Setting both flags describes a modification, and setting one
        /// describes an insert or a delete.
        /// </summary>
        public XmlElementDataValueBoolean m_XmlHasNewData = new XmlElementDataValueBoolean(XMLNAME_STDZETTEL_UPDITEM_HASNEW, false);

        public const string XMLNAME_STDZETTEL_UPDITEM_NEW = "N";
        public XmlElementStdZettelItem m_XmlNewData = new XmlElementStdZettelItem(XMLNAME_STDZETTEL_UPDITEM_NEW);

        public const string XMLNAME_STDZETTEL_UPDITEM_UPDATEFEHLER = "UpdErr";
        /// <summary>
        /// Uses the same XML name "UpdErr" as the error list in CWebServerDataXml_StdZettelListe.
        /// </summary>
        public XmlElementDataValueString m_XmlFehlermeldungSyncServer = new XmlElementDataValueString(XMLNAME_STDZETTEL_UPDITEM_UPDATEFEHLER);

        #endregion

        public XmlElementStdZettelUpdateAtServerItem()
            : base(XMLNAME_STDZETTEL_UPDITEM)
        {
        }

        /// <summary>
        /// Registers each presence flag directly before its snapshot, followed by the error text.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(
            bool bSave,
            int Version
            )
        {
            AddXmlElement(m_XmlHasOldData);
            AddXmlElement(m_XmlOldData);
            AddXmlElement(m_XmlHasNewData);
            AddXmlElement(m_XmlNewData);
            AddXmlElement(m_XmlFehlermeldungSyncServer);
        }
    }

    public class XmlElementStdZettelUpdateAtServerItemArray
        : XmlElementValueList_ComplexData<XmlElementStdZettelUpdateAtServerItem>
    {
        public XmlElementStdZettelUpdateAtServerItemArray()
            : base(XmlElementStdZettelUpdateAtServerItem.XMLNAME_STDZETTEL_UPDITEM, "")
        {
        }
    }
}
