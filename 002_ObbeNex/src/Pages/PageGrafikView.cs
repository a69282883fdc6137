/*
 * Two image viewer pages that each supply one image stream. One decodes a base64 string held in
 * memory; the other opens a file by name through MFFSFileSystem. Both pass null to the base
 * constructor.
 */
using ObbeNex.AcrIOReplacement;
using System;
using System.IO;

namespace ObbeNex.Pages
{
  public class PageGrafikFromBase64 : PageShowImages
  {
    protected string m_JpgGrafikBase64;

    public PageGrafikFromBase64(string _JpgGrafikBase64)
      : base(null)
    {
      this.m_JpgGrafikBase64 = _JpgGrafikBase64;
    }

    public override Stream GetImage()
    {
      return new MemoryStream(Convert.FromBase64String(m_JpgGrafikBase64));
    }
  }

  public class PageGrafikFromFile : PageShowImages
  {
    protected string m_Filename;

    public PageGrafikFromFile(string _Filename)
      : base(null)
    {
      this.m_Filename = _Filename;
    }

    public override Stream GetImage()
    {
      var pFile = AcrIOReplacement.MFFSFileSystem.GetFile(m_Filename);
      return pFile.OpenRead();
    }
  }
}
