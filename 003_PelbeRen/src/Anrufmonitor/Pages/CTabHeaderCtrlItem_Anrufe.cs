/*
 * Tab item that lists call entries with timestamps and renders each row with the call-list data
 * template. Loading always reports success at once, because the items arrive through the
 * constructor. Executing a row opens a detail page for that call on the same call-list view.
 */
using PelbeRen.Anrufmonitor.DocView;
using PelbeRen.Anrufmonitor.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace PelbeRen.Anrufmonitor.Pages
{
    public class CTabHeaderCtrlItem_Anrufe : CTabHeaderCtrlItem_ListeMitZeitstempel<XmlElementAnrufItem>
    {
        CAnruflisteView m_AnruflisteView;
        public CTabHeaderCtrlItem_Anrufe(CAnruflisteView _AnruflisteView, List<XmlElementAnrufItem> _Data)
            : base(_AnruflisteView, _Data)
        {
            m_AnruflisteView = _AnruflisteView;
        }

        protected override DataTemplate CreateDataTemplate()
        {
            return PelbeRen.Anrufmonitor.DataTemplates.DataTemplate_Anrufliste.Create();
        }
        protected override CSuccessResult HabeDatenGeladen()
        {
            return CSuccessResult.OK(null);
        }


        protected override void Execute(XmlElementAnrufItem Item)
        {
            // Opens the detail page for the chosen call on the view that was given to the
            // constructor.
            m_AnruflisteView.StartNewPage(new PageAnruflisteContent(m_AnruflisteView, Item));
        }
    }

}
