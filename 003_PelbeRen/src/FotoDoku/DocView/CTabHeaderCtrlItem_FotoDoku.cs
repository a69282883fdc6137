/*
 * List tab of the photo documentation main view. It shows the item list passed in by that view,
 * draws each row with the template built for the view, and lets rows differ in height.
 */
using PelbeRen.FotoDoku.DataTemplates;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using Microsoft.Maui.Graphics.Text;
using System.Collections.Generic;

namespace PelbeRen.FotoDoku.DocView
{
    internal class CTabHeaderCtrlItem_FotoDoku : CTabHeaderCtrlItem_ListViewMitSuche<XmlElement_FotoDokuItem>
    {
        private CFotoDokuMainView m_FotoDokuView;
        private List<XmlElement_FotoDokuItem> m_Data;

        public CTabHeaderCtrlItem_FotoDoku(CFotoDokuMainView _FotoDokuView, List<XmlElement_FotoDokuItem> _Data) : base("Foto-Doku", null)
        {
            m_FotoDokuView = _FotoDokuView;
            m_Data = _Data;
        }

        protected override DataTemplate CreateDataTemplate()
        {
            return DataTemplate_FotoDoku.Create(m_FotoDokuView);
        }

        protected override CSuccessResult HabeDatenGeladen()
        {
            // The items are already in memory, so loading always reports success.
            return CSuccessResult.OK();
        }

        protected override IList<XmlElement_FotoDokuItem> GetBaseDataArray()
        {
            return m_Data;
        }

        protected override string GetTextEmptyList()
        {
            return "Mit \"+\" eine neue Foto-Dokumentation starten";
        }

        protected override MFListViewMitSuche<XmlElement_FotoDokuItem> CreateListViewMitSuche()
        {
            MFListViewMitSuche<XmlElement_FotoDokuItem> retVal = base.CreateListViewMitSuche();
            // Uneven rows let each entry take the height its template content needs.
            retVal.HasUnevenRows = true;
            return retVal;
        }
    }
}
