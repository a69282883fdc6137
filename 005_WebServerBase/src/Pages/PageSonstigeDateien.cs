/*
 * Shows a list of other files, either as a list view or, when the list is empty, as a plain text
 * saying no files are stored. The same static builders are used by this page, without a frame
 * title, and by other pages that want the default title.
 */
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using WebServerBase.Base;


namespace WebServerBase.Pages
{
  public class PageSonstigeDateien : CContentView
  {
    private XmlElementValueList_String m_Content;
    private const string DefaultTitle = "sonstige Dateien";
    private string m_CacheType;

    public PageSonstigeDateien( XmlElementValueList_String _Content, string _CacheType )
    {
      m_Content = _Content;
      m_CacheType = _CacheType;
    }

    /// <summary>
    /// Only the entry count decides between the two frames. Title is empty or the default text
    /// depending on which public builder is called.
    /// </summary>
    private static void BuildFrameContent_H( PageBaseWithProgress Parent, List<CFrameContent> content, XmlElementValueList_String strContent, string CacheType, string Title)
    {
      if (strContent.GetList().Count == 0)
      {
        content.Add(new CFrameContent_SimpleText(Parent, Title, "Keine Dateien hinterlegt."));
      }
      else
      {
        content.Add(new CFrameContent_ListView_SonstDateien(Parent, CacheType, strContent.GetList(), Title));
      }
    }

    public static void BuildFrameContent_WithoutFrameTitle(PageBaseWithProgress Parent, List<CFrameContent> content, XmlElementValueList_String strContent, string CacheType)
    {
      BuildFrameContent_H(Parent, content, strContent, CacheType, "");
    }

    public static void BuildFrameContent_WithFrameTitle(PageBaseWithProgress Parent, List<CFrameContent> content, XmlElementValueList_String strContent, string CacheType)
    {
      BuildFrameContent_H(Parent, content, strContent, CacheType, DefaultTitle);
    }

    /// <summary>
    /// The page's own frame has no title, because GetPageSubTitle already shows the default title
    /// text.
    /// </summary>
    protected override void GetFrameContentList(List<CFrameContent> content)
    {
      BuildFrameContent_WithoutFrameTitle( this, content, m_Content, m_CacheType);
    }

    public override string GetPageSubTitle()
    {
      return DefaultTitle;
    }
  }
}
