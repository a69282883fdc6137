/*
 * Typed master-data document that holds the loaded XML data and exposes its item list.
 */
using ObbeNex.DocView;
using ObbeNex.Pages;
using PelbeRen.XMLElement;
using ObbeNex.XMLHelper;
using System.Collections.Generic;

namespace PelbeRen.DocView
{
    abstract public class CStammdatenDocument<TItem> : CStammdatenDocumentBase where TItem : XmlElementStammdaten, new()
    {
        public XmlElementStammdatenBaseDoc<TItem> m_Daten;

        public CStammdatenDocument(XmlElementStammdatenBaseDoc<TItem> _Daten)
        {
            m_Daten = _Daten;
        }

        /// <summary>
        /// Returns the list that the XML data object supplies for its entries.
        /// </summary>
        public List<TItem> GetList()
        {
            return m_Daten.m_XmlData.GetList();
        }
    }
}
