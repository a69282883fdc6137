/*
 * Download task that asks the web server for a file list and sends the newest timestamp already
 * held locally. Before the request, InitAktualisierenTask_CanLock opens the local file-list
 * document created by the Datenaktualisierung object and records the latest item timestamp.
 * InitHttpPostData then adds that timestamp to the post data. The server reply goes into a lazily
 * created CWebServerDataXml_FilenameListBase, whose modified flag IsModified reports.
 */
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.Datenaktualisierung;
using PelbeRen.FotoDoku.WebServerDataXml;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using PlattformSpecific.Download;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using WebServerBase.XMLElement;

namespace PelbeRen.FotoDoku.DownloadTask;
public class CDownloadTaskWebServer_FilenameListBase : CDownloadTaskWebServer_XmlDoc
   {
   CDatenaktualisierung_FilenameListBase m_Datenaktualisierung_FilenameListBase;
   public CWebServerDataXml_FilenameListBase m_WebServerDataXml_FilenameListBase;
   /// <summary>
   /// Newest Zeitstempel among the local list items. It stays null when the local file is missing,
   /// bResetAll is set, the open fails or the list is empty, and then no timestamp is posted.
   /// </summary>
   DateTime? m_LastZeitStempel=null;
   string m_Command;
   public CDownloadTaskWebServer_FilenameListBase() : this("", null)
      {
      }
   public CDownloadTaskWebServer_FilenameListBase(string _Command, CDatenaktualisierung_FilenameListBase _Datenaktualisierung)
      {
      m_Command = _Command;
      m_Datenaktualisierung_FilenameListBase = _Datenaktualisierung;
      }

   protected override CWebServerDataXml GetData()
      {
      if(m_WebServerDataXml_FilenameListBase==null)
         {
         m_WebServerDataXml_FilenameListBase = new CWebServerDataXml_FilenameListBase(this);
         }
      return m_WebServerDataXml_FilenameListBase;
      }

   protected override string GetCommand()
      {
      return m_Command;
      }
   protected override bool HabeInitAktualisierenTask()
      {
      return true;
      }

   protected override CSuccessResult InitAktualisierenTask_CanLock()
      {
      CDocument_FilenameListBase Doc = m_Datenaktualisierung_FilenameListBase.CreateDocument();
      // There is no local file yet, so there is nothing to compare and the task goes on without a
      // timestamp.
      if(!Doc.GetFile().Exists)
         {
         Doc = null;
         return CSuccessResult.OK();
         }
      if (!bResetAll)
         {
         // Blocks on the asynchronous open; a failed open ends the init with that result.
         Task<CSuccessResult> Result = Doc.OnOpenDocument();
         Result.Wait();
         if (!CSuccessResult.Success(Result.Result))
            {
            return Result.Result;
            }
         // Keeps the maximum: for items stamped in the order A, C, B with C the newest, the field
         // becomes A, then C, and stays C.
         foreach (XmlElement_Dateiliste_Item Item in Doc.m_XmlDateiliste.GetList())
            {
            if (!m_LastZeitStempel.HasValue)
               {
               m_LastZeitStempel = Item.m_XmlZeitstempel.Value;
               }
            else
               {
               if (Item.m_XmlZeitstempel.Value.CompareTo(m_LastZeitStempel.Value) > 0)
                  {
                  m_LastZeitStempel = Item.m_XmlZeitstempel.Value;
                  }
               }
            }
         }
      return CSuccessResult.OK();
      }

   protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
      {
      if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
         {
         return false;
         }
      // subdir, HintNurDateienJuengerInTagen and recursive are always sent with these fixed
      // values; only the timestamp is optional.
      if (m_LastZeitStempel.HasValue)
         {
         ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("ZeitstempelNeuesteDatei", XmlElementDataValueZeitstempel.GetZeitstempelAsString(m_LastZeitStempel.Value));
         }
      ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("subdir", "");
      HttpPostDataEntityArray.AddPostData("HintNurDateienJuengerInTagen", 0);
      HttpPostDataEntityArray.AddPostData("recursive", false);
      return true;
      }
   /// <summary>
   /// Reads the flag of the object created in GetData, so GetData must have run first.
   /// </summary>
   public bool IsModified()
      {
      return m_WebServerDataXml_FilenameListBase.m_XmlModified.Value;
      }
   }
