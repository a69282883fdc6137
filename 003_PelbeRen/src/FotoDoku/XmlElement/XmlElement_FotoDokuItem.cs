/*
 * Stores one FotoDoku entry under the tag FDI: a sync status code, an error text, a timestamp,
 * target info and an ordered list of single items. CopyFrom deep-copies the target info and each
 * single item, so a copy shares no list entries with its source. Match, IsEqual and FindIndex
 * search or compare through the nested elements. The read-only UI properties derive text and icon
 * visibility from the sync status. XmlElement_FotoDoku_Doc is the list type that holds these
 * records under FDD.
 */
using PelbeRen.FotoDoku.WebServerDataXml;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRen.FotoDoku.XmlElement
{
    public class XmlElement_FotoDokuItem : XmlElementStammdaten
    {
        /// <summary>
        /// Sync status codes stored in m_XmlStatusSync; the UI flags below test for these three
        /// values.
        /// </summary>
        public const int StatusSync_Pending = 0;
        public const int StatusSync_Ok = 1;
        public const int StatusSync_Error = 2;

        #region Xml-Struktur
        public XmlElementDataValueInteger m_XmlStatusSync = new XmlElementDataValueInteger("S");
        public XmlElementDataValueString m_XmlSyncFehlermeldung = new XmlElementDataValueString("F");
        public XmlElementDataValueZeitstempel m_XmlDate = new XmlElementDataValueZeitstempel("D");
        public XmlElement_ZielInfo m_XmlZielInfo = new XmlElement_ZielInfo();
        public XmlElementValueList_ComplexData<XmlElement_FotoDoku_SingleItem> m_XmlSingleItemArray =
                new XmlElementValueList_ComplexData<XmlElement_FotoDoku_SingleItem>("SI", "");
        #endregion

        public XmlElement_FotoDokuItem() : base("FDI")
        {
            // A new record takes the current local time as its date; the copy constructor then
            // overwrites it through CopyFrom.
            m_XmlDate.Value = DateTime.Now;
        }

        public XmlElement_FotoDokuItem(XmlElement_FotoDokuItem Other) : this()
        {
            CopyFrom(Other);
        }

        public void CopyFrom(XmlElement_FotoDokuItem Other)
        {
            // Self-copy is skipped because clearing the target list first would also empty the
            // source list.
            if (this == Other)
                return;

            this.m_XmlStatusSync.Value = Other.m_XmlStatusSync.Value;
            this.m_XmlSyncFehlermeldung.Value = Other.m_XmlSyncFehlermeldung.Value;
            this.m_XmlDate.Value = Other.m_XmlDate.Value;
            this.m_XmlZielInfo.CopyFrom(Other.m_XmlZielInfo);

            // Each single item is cloned through its copy constructor, so the copy holds new item
            // objects rather than the source's.
            this.m_XmlSingleItemArray.GetList().Clear();
            foreach (var it in Other.m_XmlSingleItemArray.GetList())
            {
                this.m_XmlSingleItemArray.GetList().Add(new XmlElement_FotoDoku_SingleItem(it));
            }
        }

        /// <summary>
        /// The order of these calls sets the element layout; bSave and Version are ignored, so load
        /// and save use the same layout.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlStatusSync);
            AddXmlElement(m_XmlSyncFehlermeldung);
            AddXmlElement(m_XmlDate);
            AddXmlElement(m_XmlZielInfo);
            AddXmlElement(m_XmlSingleItemArray);
        }

        public override string GetName()
        {
            return "FotoDoku";
        }

        /// <summary>
        /// Checks the single items first, then the target name, then the error text; the first hit
        /// returns true, and an empty item list just falls through to the other checks.
        /// </summary>
        public override bool Match(string Suchbegriff)
        {
            foreach (var it in this.m_XmlSingleItemArray.GetList())
            {
                if (it.Match(Suchbegriff))
                    return true;
            }
            if (this.m_XmlZielInfo.Match(Suchbegriff))
                return true;
            if (CCommon.Contains(m_XmlSyncFehlermeldung.Value, Suchbegriff))
                return true;

            return false;
        }

        public override void GetStrukturbaumZuordnung(List<string> Array)
        {
        }

        public override int Compare(ICompareItem rhs)
        {
            return 0;
        }


        #region UI-Werte
        public string m_ZeileDatum
        {
            get
            {
                return m_XmlDate.Datum.ToString();
            }
        }

        public string m_ZeileFuer
        {
            get
            {
                return m_XmlZielInfo.GetText();
            }
        }

        /// <summary>
        /// Returns the error text only in the error state; other states give an empty string even
        /// when a message is stored.
        /// </summary>
        public string m_ZeileFehler
        {
            get
            {
                if (this.m_XmlStatusSync.Value != XmlElement_FotoDokuItem.StatusSync_Error)
                    return "";

                return m_XmlSyncFehlermeldung.Value;
            }
        }

        /// <summary>
        /// Tests only whether an error text is stored, independent of the sync status that
        /// m_ZeileFehler checks.
        /// </summary>
        public bool m_ZeileFehlerIsVisible
        {
            get
            {
                return !string.IsNullOrEmpty(m_XmlSyncFehlermeldung.Value);
            }
        }


        /// <summary>
        /// For the three defined status values exactly one of the cancel, OK and refresh icon flags
        /// is true; any other value shows none of them.
        /// </summary>
        public bool m_IsIconCancelVisible
        {
            get
            {
                return this.m_XmlStatusSync.Value == XmlElement_FotoDokuItem.StatusSync_Error;
            }
        }

        public bool m_IsStatusSyncOk
        {
            get
            {
                return this.m_XmlStatusSync.Value == XmlElement_FotoDokuItem.StatusSync_Ok;
            }
        }

        public bool m_IsIconOKVisible
        {
            get
            {
                return m_IsStatusSyncOk;
            }
        }

        public bool m_IsIconAktualisierenVisible
        {
            get
            {
                return this.m_XmlStatusSync.Value == XmlElement_FotoDokuItem.StatusSync_Pending;
            }
        }
        #endregion


        #region Methoden

        /// <summary>
        /// Same reference returns true at once; otherwise status, error text and date are compared
        /// by value, then target info, then the single items pairwise in order, so a different
        /// count or order makes the records unequal.
        /// </summary>
        public bool IsEqual(XmlElement_FotoDokuItem Other)
        {
            if (this == Other)
                return true;

            if (CCompare.Compare(this.m_XmlStatusSync, Other.m_XmlStatusSync) != 0)
                return false;
            if (CCompare.Compare(this.m_XmlSyncFehlermeldung, Other.m_XmlSyncFehlermeldung) != 0)
                return false;
            if (CCompare.Compare(this.m_XmlDate, Other.m_XmlDate) != 0)
                return false;

            if (!this.m_XmlZielInfo.IsEqual(Other.m_XmlZielInfo))
                return false;

            var list1 = this.m_XmlSingleItemArray.GetList();
            var list2 = Other.m_XmlSingleItemArray.GetList();
            if (list1.Count != list2.Count)
                return false;
            for (int i = 0; i < list1.Count; i++)
            {
                var it1 = list1[i];
                var it2 = list2[i];
                if (!it1.IsEqual(it2))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the position of the first single item that equals Item by value, or -1; e.g.
        /// identical items at positions 1 and 3 give 1.
        /// </summary>
        public int FindIndex(XmlElement_FotoDoku_SingleItem Item)
        {
            for (int i = 0; i < this.m_XmlSingleItemArray.GetList().Count; i++)
            {
                if (this.m_XmlSingleItemArray.GetList()[i].IsEqual(Item))
                    return i;
            }
            return -1;
        }
        #endregion
    }

    public class XmlElement_FotoDoku_Doc : XmlElementValueList_ComplexData<XmlElement_FotoDokuItem>
    {
        public XmlElement_FotoDoku_Doc() : base("FDD", "")
        {
        }
    }
}
