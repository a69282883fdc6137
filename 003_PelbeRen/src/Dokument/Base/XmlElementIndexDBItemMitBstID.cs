/*
 * Index entry extended by an integer BSTID field that is saved and loaded with the other fields.
 * The search matches on the linked Baustellen item's m_strItemKstStelle.
 */
using PelbeRen.Dokument.IndexDatenbank;
using PelbeRen.ZeitmgmtBase.Base;
using ObbeNex.XMLHelper;
using System;

namespace PelbeRen.Dokument.Base
{
    #region XmlElementIndexDBItemMitBstID
    class XmlElementIndexDBItemMitBstID : XmlElementDokumentIndexDBItem
    {
        /// <summary>
        /// Defaults to -1 when the value is not set.
        /// </summary>
        public XmlElementDataValueInteger m_XmlBstID = new XmlElementDataValueInteger("BSTID", -1);

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            // Registered before the base fields for both loading and saving.
            AddXmlElement(m_XmlBstID);
            base.UpdateComponentsForLoadOrSave(bSave, Version);
        }

        /// <summary>
        /// True only if an item exists for the ID and its m_strItemKstStelle contains the search
        /// term, which stristr reports as an index of 0 or more. The base match is not consulted.
        /// </summary>
        public override bool MatchSuchbegriff(PelbeRen.Dokument.DocView.PageDokumentDateiListe Page, string Suchbegriff)
        {
            PelbeRen.ZeitmgmtBase.XMLElement.XmlElementBaustellenItem BstItem = CSeriennummernHelper.Current.GetBaustellenItemZuID(m_XmlBstID.Value);
            if (BstItem != null)
            {
                if (ObbeNex.Base.CCommon.stristr(BstItem.m_strItemKstStelle, Suchbegriff) >= 0) return true;
            }
            return false;
        }
    }
    #endregion

}
