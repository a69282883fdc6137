/*
 * A page that shows one XML string value as a single titled text frame. The static Show builds the
 * page and starts it on the given parent. Because Show is async void, callers cannot await it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PlattformSpecific;
using Microsoft.Maui.Media;
using ObbeNex.DocView;
using ObbeNex.Controls;
using ObbeNex.Pages;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace ObbeNex.Pages
{
    public class PageShowLangtext : CContentView
    {
        XmlElementDataValueString m_Content;
        string m_Title;

        public PageShowLangtext(string _Title, XmlElementDataValueString _Content)
        {
            m_Title = _Title;
            m_Content = _Content;
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // m_Content.Value is read each time the frame list is built, not when the page is
            // constructed.
            content.Add(new CFrameContent_SimpleText(this, m_Title, m_Content.Value));
        }

        public static async void Show(PageBaseWithProgress Parent, string Title, XmlElementDataValueString Content)
        {
            await Parent.StartNewPage(new PageShowLangtext(Title, Content));
        }
    }
}
