/*
 * List tab titled "Daten" for a master-data view. Its data, template, row action, extra filter and
 * show handling all go to the owning view.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace PelbeRen.DocView
{
    public class CTabHeaderCtrlItem_BaseStammdatenListe<TItem> : CTabHeaderCtrlItem_ListViewMitSuche<TItem>
        where TItem : XmlElementStammdaten, new()
    {
        private CStammdatenView<TItem> m_StammdatenView;

        public CTabHeaderCtrlItem_BaseStammdatenListe(CStammdatenView<TItem> _StammdatenView)
            : base("Daten", "")
        {
            m_StammdatenView = _StammdatenView;
        }

        protected override DataTemplate CreateDataTemplate()
        {
            return m_StammdatenView.CreateDataTemplate();
        }

        protected override IList<TItem> GetBaseDataArray()
        {
            return m_StammdatenView.GetDataArray();
        }

        /// <summary>
        /// Reports that data is loaded without checking, because the items come from the already
        /// open document.
        /// </summary>
        protected override CSuccessResult HabeDatenGeladen()
        {
            return CSuccessResult.OK();
        }

        protected override void Execute(TItem Item)
        {
            m_StammdatenView.Execute(Item);
        }

        protected override List<TItem> AnwendenZusatzfilter(List<TItem> Array, System.Threading.CancellationToken cancelToken)
        {
            return m_StammdatenView.AnwendenZusatzfilter(Array, cancelToken);
        }

        /// <summary>
        /// Calls the view hook without calling the base OnShow.
        /// </summary>
        public override void OnShow()
        {
            m_StammdatenView.AfterUpdateUIListView();
        }
    }
}
