/*
 * Switches a page between a month view and its other view. In month view it adds a search shortcut
 * that starts the page made by the parent's CreateOtherView. OnShowView does nothing when the
 * requested view type matches the current one.
 */
using ObbeNex;
using ObbeNex.Pages;
using System;
using Microsoft.Maui.Controls;

namespace PelbeRen.Base
{
    public class CMonthYearListHelper
    {
        IMonthYearListHelper m_Parent;
        public CMonthYearListHelper(IMonthYearListHelper _Parent)
        {
            m_Parent = _Parent;
        }
        public void AddShortcutMenueEintraege()
        {
            if (m_Parent.IsMonthView())
                m_Parent.GetPage().AddShortcutImageButton("suchen.png", () => OnShowView(false));
        }

        async void OnShowView(bool bBtnMonthView)
        {
            PageBaseWithProgress Page = m_Parent.GetPage();
            if (bBtnMonthView == m_Parent.IsMonthView())
                return;  //es soll nicht die passende View angezeigt werden

            PageBaseWithProgress NewPage = m_Parent.CreateOtherView();
            await Page.StartNewPage(NewPage);
        }
    }
}
