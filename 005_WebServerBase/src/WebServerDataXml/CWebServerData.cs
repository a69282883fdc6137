/*
 * Reads the server's XML answer, rooted at "MFResult", from the temporary file of the download
 * task that fetched it. The base class always registers a version value and an error element. Each
 * subclass calls the base and then adds its own result element. CheckData turns a non-empty error
 * description into a failure, and subclasses can add further checks after the base check passes.
 */
using System;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using ObbeNex.Download;
using WebServerBase.XMLElement;
using System.IO;

namespace WebServerBase.WebServerDataXml
{
  public class CWebServerDataXml : XmlLoadAndSave
  {
    private CDownloadTask m_DownloadTask;

    public XmlElementDataValueInteger m_XmlVersion = new XmlElementDataValueInteger("Version", 0);
    public XmlElement_ErrorDesc m_ErrorDesc = new XmlElement_ErrorDesc();

    /// <summary>
    /// The empty name given to the base is irrelevant for reading, because OpenStreamForRead
    /// ignores the file name and opens the task's temp file.
    /// </summary>
    public CWebServerDataXml( CDownloadTask _DownloadTask) : base("")
    {
      m_DownloadTask = _DownloadTask;
      RootName = "MFResult";
    }

    /// <summary>
    /// Empty because all elements are registered under the root in UpdateRootComponents instead.
    /// </summary>
    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
    }

    public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
    {
      Root.AddXmlElement(m_XmlVersion);
      Root.AddXmlElement(m_ErrorDesc);
    }

    public override Stream OpenStreamForRead(string _Filename)
    {
      return m_DownloadTask.OpenTempFileForRead();
    }

    /// <summary>
    /// Any non-empty description in the error element counts as a server error, and its text
    /// becomes the failure message.
    /// </summary>
    public virtual CSuccessResult CheckData()
    {
      if (!string.IsNullOrEmpty( m_ErrorDesc.m_Descr ))
        return CSuccessResult.Fehler( m_ErrorDesc.m_Descr );

      return CSuccessResult.OK();
    }
  }

  public class CWebServerDataXml_Dateiliste : CWebServerDataXml
  {
    public XmlElement_Dateiliste m_XmlDateiliste = new XmlElement_Dateiliste();

    public CWebServerDataXml_Dateiliste(CDownloadTask _DownloadTask) : base(_DownloadTask)
    {
    }

    public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
    {
      base.UpdateRootComponents(Root, bSave, Version);
      Root.AddXmlElement(m_XmlDateiliste);
    }
  }

  public class CWebServerDataXml_GetDokumentDownloadLink : CWebServerDataXml
  {
    public XmlElement_GetDokumentDownloadLink m_Data = new XmlElement_GetDokumentDownloadLink();

    public CWebServerDataXml_GetDokumentDownloadLink(CDownloadTask _DownloadTask) : base(_DownloadTask)
    {
    }

    public override void UpdateRootComponents( XmlElementRoot Root, bool bSave, int Version )
    {
      base.UpdateRootComponents( Root, bSave, Version );
      Root.AddXmlElement(m_Data);
    }
  }

  /// <summary>
  /// Registers and checks nothing beyond the base, so only the version and the error element are
  /// read for this command.
  /// </summary>
  public class CWebServerDataXml_SendeDateiContent : CWebServerDataXml
  {
    public CWebServerDataXml_SendeDateiContent(CDownloadTask _DownloadTask) : base(_DownloadTask)
    {
    }

    public override void UpdateRootComponents( XmlElementRoot Root, bool bSave, int Version )
    {
      base.UpdateRootComponents( Root, bSave, Version );
    }

    public override CSuccessResult CheckData()
    {
      CSuccessResult Result = base.CheckData(); 
      if (!CSuccessResult.Success(Result))
        return Result;

      return CSuccessResult.OK();
    }
  }

  public class CWebServerDataXml_ServerDatum : CWebServerDataXml
  {
    public XmlElement_DatumResult m_XmlDatumResult = new XmlElement_DatumResult("SR");

    public CWebServerDataXml_ServerDatum(CDownloadTask _DownloadTask) : base(_DownloadTask)
    {
    }

    public override void UpdateRootComponents( XmlElementRoot Root, bool bSave, int Version )
    {
      base.UpdateRootComponents( Root, bSave, Version );
      Root.AddXmlElement(m_XmlDatumResult);
    }

    /// <summary>
    /// Both checks must pass: a server error description fails first, and then the date block's R
    /// flag must be true. Because R defaults to false, an answer without it also fails, with the F
    /// text as message.
    /// </summary>
    public override CSuccessResult CheckData()
    {
      CSuccessResult Result = base.CheckData(); 
      if (!CSuccessResult.Success(Result))
        return Result;

      if (!m_XmlDatumResult.m_Result)
        return CSuccessResult.Fehler(m_XmlDatumResult.m_Fehler);

      return CSuccessResult.OK();
    }
  }

  /// <summary>
  /// The list object is supplied by the caller, so loading fills the caller's own list instance.
  /// </summary>
  public class CWebServerDataXml_ValueList_ComplexData<T> : CWebServerDataXml where T : XmlElementComplexData, new()
  {
    public XmlElementValueList_ComplexData<T> m_Data;

    public CWebServerDataXml_ValueList_ComplexData( CDownloadTask _DownloadTask, XmlElementValueList_ComplexData<T> _Data) : base( _DownloadTask )
    {
      m_Data = _Data;
    }

    public override void UpdateRootComponents( XmlElementRoot Root, bool bSave, int Version )
    {
      base.UpdateRootComponents( Root, bSave, Version );
      Root.AddXmlElement(m_Data);
    }
  }

  public class CWebServerDataXml_Zugangsrecht : CWebServerDataXml
  {
    public XmlElement_Zugangsrecht m_XmlZugangsrecht = new XmlElement_Zugangsrecht();

    /// <summary>
    /// Only a Zugangsrecht download task is accepted here, though it is stored as a plain
    /// CDownloadTask.
    /// </summary>
    public CWebServerDataXml_Zugangsrecht(DownloadTask.CDownloadTaskWebServer_Zugangsrecht _DownloadTask) : base(_DownloadTask)
    {
    }

    public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
    {
      base.UpdateRootComponents(Root, bSave, Version);
      Root.AddXmlElement(m_XmlZugangsrecht);
    }
  }
}
