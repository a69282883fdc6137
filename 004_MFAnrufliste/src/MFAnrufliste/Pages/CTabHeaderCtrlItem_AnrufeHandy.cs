/*
 * Tab entry that lists phone calls from a given list of XmlElementAnrufHandyItem, shown with
 * DataTemplate_HandyAnrufliste. It keeps the owning CAnruflisteHandyView, so executing an item
 * opens a PageAnruflisteHandyContent for that call on the same view. HabeDatenGeladen always
 * reports OK.
 */
using System.Collections.Generic;
using MFAnrufliste.DataTemplates;
using MFAnrufliste.DocView;
using MFAnrufliste.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;

namespace MFAnrufliste.Pages
{
    public class CTabHeaderCtrlItem_AnrufeHandy
        : CTabHeaderCtrlItem_ListeMitZeitstempel<XmlElementAnrufHandyItem>
    {
        CAnruflisteHandyView m_AnruflisteView;

        public CTabHeaderCtrlItem_AnrufeHandy(CAnruflisteHandyView _AnruflisteView, List<XmlElementAnrufHandyItem> _Data)
        : base(_AnruflisteView, _Data)
        {
            m_AnruflisteView = _AnruflisteView;
        }

        protected override DataTemplate CreateDataTemplate()
        {
            return DataTemplate_HandyAnrufliste.Create();
        }

        protected override CSuccessResult HabeDatenGeladen()
        {
            return CSuccessResult.OK();
        }
        
        protected override void Execute(XmlElementAnrufHandyItem Item)
        {
            m_AnruflisteView.StartNewPage(new PageAnruflisteHandyContent(m_AnruflisteView, Item));
        }
    }
}
