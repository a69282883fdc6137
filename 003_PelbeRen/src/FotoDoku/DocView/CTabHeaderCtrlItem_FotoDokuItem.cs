/*
 * List tab inside an item page. It shows the single entries of the item currently held by the
 * owning item view, draws rows with that view's template, lets rows vary in height, and does
 * nothing through Execute when an entry is chosen.
 */
using PelbeRen.FotoDoku.DataTemplates;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using System.Collections.Generic;

namespace PelbeRen.FotoDoku.DocView
{
    public class CTabHeaderCtrlItem_FotoDokuItem : CTabHeaderCtrlItem_ListViewMitSuche<XmlElement_FotoDoku_SingleItem>
    {
        private CFotoDokuItemBaseView m_FotoDokuItemBaseView;
        private XmlElement_FotoDokuItem m_Item;

        public CTabHeaderCtrlItem_FotoDokuItem(CFotoDokuItemBaseView _FotoDokuItemBaseView, XmlElement_FotoDokuItem _Item) : base("Foto-Doku", null)
        {
            m_FotoDokuItemBaseView = _FotoDokuItemBaseView;
            m_Item = _Item;
        }

        protected override DataTemplate CreateDataTemplate()
        {
            return DataTemplate_FotoDokuItem.Create(m_FotoDokuItemBaseView);
        }

        protected override CSuccessResult HabeDatenGeladen()
        {
            // The entries are already in memory, so there is nothing to load and success is
            // reported.
            return CSuccessResult.OK();
        }

        protected override IList<XmlElement_FotoDoku_SingleItem> GetBaseDataArray()
        {
            // Reads the entries through the view's item on each call, not through the m_Item field
            // set in the constructor, so it follows whichever item the view holds.
            return m_FotoDokuItemBaseView.m_Item.m_XmlSingleItemArray.GetList();
        }

        protected override string GetTextEmptyList()
        {
            return "Noch keine Daten.\nTexteingabe / Foto siehe oben.";
        }

        protected override void Execute(XmlElement_FotoDoku_SingleItem Item)
        {
        }

        protected override MFListViewMitSuche<XmlElement_FotoDoku_SingleItem> CreateListViewMitSuche()
        {
            MFListViewMitSuche<XmlElement_FotoDoku_SingleItem> retVal = base.CreateListViewMitSuche();
            retVal.HasUnevenRows = true;
            return retVal;
        }

    }
}
