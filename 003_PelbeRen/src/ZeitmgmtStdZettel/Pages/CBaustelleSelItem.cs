/*
 * Wraps one construction-site item as a selectable list entry. Its display text is the site name
 * and its cost centre is exposed as m_strItemKstStelle. A search matches on either the name or the
 * cost centre.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;
using ObbeNex.Pages;
using System;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using Microsoft.Maui.Controls;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.ZeitmgmtStdZettel.Pages
{
    public class CBaustelleSelItem
        : CListViewItemForSelection
    {
        public XmlElementBaustellenItem m_Item;

        public override string GetText()
        {
            return m_Item.m_XmlName.Value;
        }

        public CBaustelleSelItem(
            XmlElementBaustellenItem _Item,
            CLabelCurrentSelections _LabelCurrentSelections
            )
            : base(_LabelCurrentSelections)
        {
            m_Item = _Item;
        }
        /// <summary>
        /// The list row template in CTabHeaderCtrlItem_Baustelle binds to this property by its name
        /// string, so renaming it breaks the right-hand column.
        /// </summary>
        public string m_strItemKstStelle
        {
            get
            {
                return m_Item.m_strItemKstStelle;
            }
        }

        /// <summary>
        /// The base match is tried first. After that, a term found only in the cost centre still
        /// keeps the entry visible in the filtered list.
        /// </summary>
        public override bool Match(string Suchbegriff)
        {
            if (base.Match(Suchbegriff))
                return true;

            if (CCommon.Contains(m_strItemKstStelle, Suchbegriff))
                return true;

            return false;
        }
    }
}
