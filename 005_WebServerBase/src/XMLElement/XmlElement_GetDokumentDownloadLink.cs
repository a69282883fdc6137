/*
 * Reads the server's answer for a document download: the URL, the last-modified time and the file
 * length. It also decides whether a local copy can be kept instead of downloading again.
 */
using System;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using ObbeNex.AcrIOReplacement;

namespace WebServerBase.XMLElement
{
  public class XmlElement_GetDokumentDownloadLink : XmlElementComplexData
  {
    public XmlElementDataValueString m_XmlDownloadURL = new XmlElementDataValueString("URL");
    public XmlElementDataValueZeitstempel m_XmlLastModifiedTime = new XmlElementDataValueZeitstempel("LMT");
    public XmlElementDataValueInteger m_XmlFileLength = new XmlElementDataValueInteger("FL", 0);

    public XmlElement_GetDokumentDownloadLink() : base("Result")
    {
    }

    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
      AddXmlElement(m_XmlDownloadURL);
      AddXmlElement(m_XmlLastModifiedTime);
      AddXmlElement(m_XmlFileLength);
    }

    /// <summary>
    /// The local copy counts as current only if it exists, its length equals FL within the 0.001
    /// tolerance given to CCompare, and CCompare does not rate LMT as greater than the local write
    /// time. For example, with equal lengths and LMT 10:00 against a local write at 10:05 the
    /// result is true. A local write at 9:55 gives false.
    /// </summary>
    public bool LokalFileIsUpToDate( MFFSFile LokalFile )
    {
      if (!LokalFile.Exists)
        return false;

      if (CCompare.Compare(m_XmlFileLength.Value, LokalFile.Length, 0.001) != 0)
        return false;

      if (CCompare.Compare(m_XmlLastModifiedTime.Value, LokalFile.LastWriteTime) > 0) 
        return false;

      return true;
    }
  }
}
