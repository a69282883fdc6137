/*
 * Builds the form-encoded request that a mobile client posts to the web server's
 * MobilSchnittstelle.html page. The abstract base adds the command, the credentials and the
 * interface version to the post data after its own base class has filled it. It also prefixes
 * failure messages with the command name. The file-content task adds one or more file names and a
 * document-attachment flag. It then lets an optional data-update object append its own fields, so
 * the fields accumulate base-first in a single post-data array.
 */
using System;
using System.Collections.Generic;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.XMLHelper;

using WebServerBase.Zugangsdaten;
using PlattformSpecific.Download;

namespace WebServerBase.DownloadTask
{
  /// <summary>
  /// Every concrete task names its server command through GetCommand, which is sent as "cmd" and
  /// used to label error messages.
  /// </summary>
  public abstract class CDownloadTaskWebServer : CDownloadTask
  {
    protected abstract string GetCommand();

    public static string GetUrl( string MainUrl )
    {
      CPathHelper.AnhaengenDirEnde( ref MainUrl );
      MainUrl = MainUrl.Replace( '\\', '/' );

      return MainUrl + "MobilSchnittstelle.html";
    }

    protected virtual int GetVersionSchnittstelle()
    {
      return 1;
    }

    /// <summary>
    /// The logged-in multi-user name wins only when multi-user mode is on, no new password is
    /// pending and the name is non-empty; otherwise the stored access data supplies the login.
    /// </summary>
    protected virtual string GetLogin()
    {
      if (CMultiUserOptions.m_bEnabled && !CMultiUserOptions.NeedEnterNewPassword() && !string.IsNullOrEmpty(CMultiUserOptions.m_UserNameLoggedIn))
        return CMultiUserOptions.m_UserNameLoggedIn;

      return CZugangsdaten.GetLogin();
    }

    protected virtual string GetPassword()
    {
      if (CMultiUserOptions.m_bEnabled && !CMultiUserOptions.NeedEnterNewPassword() && !string.IsNullOrEmpty(CMultiUserOptions.m_UserPwdLoggedIn))
        return CMultiUserOptions.m_UserPwdLoggedIn;

      return CZugangsdaten.GetPassword();
    }

    /// <summary>
    /// Base fields are added first, and a base failure returns before any field from here is
    /// posted. The cast requires the array to be the platform-specific type, otherwise it throws
    /// InvalidCastException.
    /// </summary>
    protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
    {
      if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
        return false;

      CHttpPostDataEntityArray_PlattformSpecific PostData = (CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray;

      PostData.AddPostData( "cmd", GetCommand() );
      PostData.AddPostData( "user", GetLogin() );
      PostData.AddPostData( "pwd", GetPassword() );
      // The version is an int, so it goes through the base array's overload rather than the
      // platform-specific string one.
      HttpPostDataEntityArray.AddPostData( "version", GetVersionSchnittstelle() );

      return true;
    }

    /// <summary>
    /// On failure the command is prepended to the message, e.g. "ListFiles\nTimeout", so the user
    /// sees which request failed.
    /// </summary>
    public override CHttpPostDataEntityArray GetHttpPostDataEntityArray(ref string Fehlermeldung)
    {
      CHttpPostDataEntityArray ergebnis = base.GetHttpPostDataEntityArray( ref Fehlermeldung );
      if (ergebnis != null)
        return ergebnis;

      Fehlermeldung = GetCommand() + "\n" + Fehlermeldung;

      return null;
    }
  }

  public class CDownloadTaskWebServer_DateiContent : CDownloadTaskWebServer_XmlDoc
  {
    protected string m_Command;

    public WebServerDataXml.CWebServerDataXml m_Data;
    public List<string> m_FNamen = new List<string>();
    private WebServerBase.Datenaktualisierung.CDatenaktualisierung_DateiContent m_Datenaktualisierung;

    public bool m_bFromDokumentenAnhang;


    public CDownloadTaskWebServer_DateiContent()
      : this("", "", null)
    {
    }

    public CDownloadTaskWebServer_DateiContent(string _Command, string _FName, WebServerBase.Datenaktualisierung.CDatenaktualisierung_DateiContent _Datenaktualisierung )
      : this(_Command, new List<string>() {_FName}, _Datenaktualisierung)
    {
    }

    /// <summary>
    /// AddRange copies the names into the task's own list, and a null list throws
    /// ArgumentNullException. The attachment flag is taken from the data-update object only when
    /// one is given, otherwise it stays false.
    /// </summary>
    public CDownloadTaskWebServer_DateiContent(string _Command, List<string> _FNamen, WebServerBase.Datenaktualisierung.CDatenaktualisierung_DateiContent _Datenaktualisierung)
    {
      m_Command = _Command;
      m_FNamen.AddRange( _FNamen );
      
      m_Data = null;

      if (_Datenaktualisierung != null)
        m_bFromDokumentenAnhang = _Datenaktualisierung.m_bFromDokumentenAnhang;

      m_Datenaktualisierung = _Datenaktualisierung;
    }

    /// <summary>
    /// Returns whatever result object was assigned to the public m_Data, which remains null until a
    /// caller sets it.
    /// </summary>
    protected override WebServerBase.WebServerDataXml.CWebServerDataXml GetData()
    {
      return m_Data;
    }

    protected override string GetCommand()
    {
      return m_Command;
    }

    protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
    {
      if ( !base.InitHttpPostData( HttpPostDataEntityArray, ref Fehlermeldung ) )
        return false;

      // Several names are sent as "count" plus numbered fields; for example, three names post
      // count=3, fname0, fname1 and fname2. A single name uses plain "fname", and an empty list
      // sends no file field. The default constructor passes one empty name, so it posts an empty
      // "fname".
      if (m_FNamen.Count > 1)
      {
        HttpPostDataEntityArray.AddPostData("count", m_FNamen.Count);
        for (int i = 0; i < m_FNamen.Count; i++)
          ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData(string.Format("fname{0}", i), m_FNamen[i]);
      }
      else if (m_FNamen.Count == 1)
        ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("fname", m_FNamen[0]);


      HttpPostDataEntityArray.AddPostData( "DokAnhang", m_bFromDokumentenAnhang );

      // The optional data-update object appends its fields last, and its failure makes the whole
      // initialisation fail.
      if ( m_Datenaktualisierung != null && !m_Datenaktualisierung.InitHttpPostData( HttpPostDataEntityArray, ref Fehlermeldung ) )
        return false;

      return true;
    }
  }
}
