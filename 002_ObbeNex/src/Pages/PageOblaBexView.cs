/*
 * Image viewer for a scan document. Each entry in its single-item list holds a base64 photo, the
 * number of entries is the image count, and GetImage decodes the entry at m_CurIndex.
 */
using ObbeNex.AlmeNo;
using System;
using System.IO;

namespace ObbeNex.Pages
{
  public class PageOblaBexView : PageShowImages
  {
    private CMFScanDoc m_OblaBexDoc;
    public PageOblaBexView(CMFScanDoc _OblaBexDoc)
      : base(_OblaBexDoc)
    {
      this.m_OblaBexDoc = _OblaBexDoc;
    }

    public override int GetImageCount()
    {
      return this.m_OblaBexDoc.m_XmlSingleItemArray.GetList().Count;
    }

    public override bool NeedShowPageNumber()
    {
      return true;
    }
    public override Stream GetImage()
    {
      return new MemoryStream(Convert.FromBase64String(this.m_OblaBexDoc.m_XmlSingleItemArray.GetList()[m_CurIndex].m_XmlFotoDirektBase64.Value));
    }
  }
}
