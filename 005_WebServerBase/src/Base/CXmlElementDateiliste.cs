/*
 * Holds a file list read from XML and offers two lazily sorted views of it: by case-insensitive
 * file name, and by timestamp with the newest first. Each view is a sorted copy, so m_Dateien
 * keeps its own order. Assigning m_Dateien drops both views, while changing the list in place
 * leaves any view already built as it was. Find binary-searches the name view for the full name,
 * extension included.
 */
using System;
using System.Collections.Generic;
using ObbeNex.Base;
using WebServerBase.XMLElement;

namespace WebServerBase.Base
{
    public class CXmlElementDateiliste
    {
        public List<XmlElement_Dateiliste_Item> _DateienSortiertNachDateiname;
        public List<XmlElement_Dateiliste_Item> _DateienSortiertNachZeitstempelJungAlt;
        public List<XmlElement_Dateiliste_Item> _Dateien;

        public List<XmlElement_Dateiliste_Item> m_DateienSortiertNachDateiname
        {
            get
            {
                if (_DateienSortiertNachDateiname == null)
                {
                    // With _Dateien null the view stays null and is rebuilt on the next access.
                    // Find needs m_Dateien to be set, since it searches this view directly.
                    _DateienSortiertNachDateiname = _Dateien != null ? new List<XmlElement_Dateiliste_Item>(_Dateien) : null;
                    _DateienSortiertNachDateiname?.Sort(new CDateinameComperator());
                }

                return _DateienSortiertNachDateiname;
            }
        }

        public List<XmlElement_Dateiliste_Item> m_DateienSortiertNachZeitstempelJungAlt
        {
            get
            {
                if (_DateienSortiertNachZeitstempelJungAlt == null)
                {
                    _DateienSortiertNachZeitstempelJungAlt = _Dateien != null ? new List<XmlElement_Dateiliste_Item>(_Dateien) : null;
                    _DateienSortiertNachZeitstempelJungAlt?.Sort(new CZeitstempelJungAltComperator());
                }

                return _DateienSortiertNachZeitstempelJungAlt;
            }
        }

        public List<XmlElement_Dateiliste_Item> m_Dateien
        {
            get { return _Dateien; }
            set
            {
                _Dateien = value;
                _DateienSortiertNachDateiname = null;
                _DateienSortiertNachZeitstempelJungAlt = null;
            }
        }

        public XmlElement_Dateiliste_Item Find(string FName)
        {
            XmlElement_Dateiliste_Item SearchItem = new XmlElement_Dateiliste_Item();
            // Only the name field of the probe is filled, which is all the name comparer reads.
            SearchItem.m_XmlFName.Value = FName;
            int Pos = m_DateienSortiertNachDateiname.BinarySearch(SearchItem, new CDateinameComperator());
            if (Pos < 0)
                return null;

            return m_DateienSortiertNachDateiname[Pos];
        }

        private class CDateinameComperator : IComparer<XmlElement_Dateiliste_Item>
        {
            public int Compare(XmlElement_Dateiliste_Item lhs, XmlElement_Dateiliste_Item rhs)
            {
                return CCompare.CompareNoCase(lhs.m_XmlFName.Value, rhs.m_XmlFName.Value);
            }
        }

        private class CZeitstempelJungAltComperator : IComparer<XmlElement_Dateiliste_Item>
        {
            public int Compare(XmlElement_Dateiliste_Item lhs, XmlElement_Dateiliste_Item rhs)
            {
                // Negating CompareTo reverses the order. With timestamps 10 and 20, CompareTo
                // gives a negative value and its negation a positive one, so 20 comes first.
                return -lhs.m_XmlZeitstempel.Value.CompareTo(rhs.m_XmlZeitstempel.Value);
            }
        }
    }
}
