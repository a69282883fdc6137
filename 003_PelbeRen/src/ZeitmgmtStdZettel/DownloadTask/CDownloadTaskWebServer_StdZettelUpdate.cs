/*
 * Sends local time-sheet edits to the web server as part of an update download. Before the
 * request, InitAktualisierenTask_CanLock opens the existing document file and serialises every
 * entry not flagged as from the server, and every queued server change. InitHttpPostData posts
 * these as NewItems and ChangeItems when they are not blank. While anything local is pending,
 * GetZeitstempelNeuesteDatei returns null instead of the base value.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.DownloadTask;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtStdZettel.DocView;
using PelbeRen.ZeitmgmtStdZettel.WebServerDataXml;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using PlattformSpecific.Download;

namespace PelbeRen.ZeitmgmtStdZettel.DownloadTask
{
    public class CDownloadTaskWebServer_StdZettelUpdate : CDownloadTaskWebServer_ZeitmgmtBase<XmlElementStdZettelItem>
    {
        public CStdZettelDoc m_OriginalStdZettelDoc;
        private string NewItemsArg;
        private string ChangeItemsArg;

		public CDownloadTaskWebServer_StdZettelUpdate()
			: base("XamStdZettelUpdate")
		{
		}

		public override CZeitBaseDoc<XmlElementStdZettelItem> CreateDocument()
		{
			return new CStdZettelDoc();
		}

		protected override CWebServerDataXml_ZeitmgmtBase<XmlElementStdZettelItem> CreateXmlData()
		{
			return new CWebServerDataXml_StdZettelListe(this);
		}

		protected override bool HabeInitAktualisierenTask()
		{
			return true;
		}

		/// <summary>
		/// Without a document file, the original document is cleared and both arguments stay null;
		/// with bResetAll set, the file is not opened and nothing is sent either.
		/// </summary>
		protected override CSuccessResult InitAktualisierenTask_CanLock()
		{
			m_OriginalStdZettelDoc = new CStdZettelDoc();
			m_OriginalDoc = m_OriginalStdZettelDoc;
			if (!m_OriginalStdZettelDoc.GetFile().Exists)
			{
				m_OriginalDoc = null;
				m_OriginalStdZettelDoc = null;
				return CSuccessResult.OK();
			}

			if (bResetAll)
				return CSuccessResult.OK();
				
            // Blocks until the document is open, since this method is synchronous; a failed open
            // returns its error and stops here.
            var RetTask = m_OriginalStdZettelDoc.OnOpenDocument();
            RetTask.Wait();
			if (!CSuccessResult.Success(RetTask.Result))
				return RetTask.Result;		// Fehler beim Laden der Doc-Datei

			// Only entries not from the server are collected; when there are none, NewItemsArg
			// stays null and no NewItems field is posted.
			XmlElementZeitItemBaseArray<XmlElementStdZettelItem> NewItems = new XmlElementZeitItemBaseArray<XmlElementStdZettelItem>("NewItems", "IT");
			NewItems.m_bPlainDirectXmlListe = true;
			
			foreach (var OldStdZettelItem in m_OriginalStdZettelDoc.m_Data.GetList())
			{
				if (!OldStdZettelItem.m_XmlIstItemVomServer.Value)
					NewItems.GetList().Add(OldStdZettelItem);
			}
			if (NewItems.GetList().Count > 0)
			{
				NewItemsArg = NewItems.GetAsXMLString(1);
			}

			if (m_OriginalStdZettelDoc.m_DataUpdateAtServer.GetList().Count > 0)
			{
				// nur elemente übergeben, wenn auch welche da sind
				XmlElementValueList_ComplexData<XmlElementStdZettelUpdateAtServerItem> ChangeItems = new XmlElementValueList_ComplexData<XmlElementStdZettelUpdateAtServerItem>("ChangeItems", "");
				ChangeItems.m_bPlainDirectXmlListe = true;
				ChangeItems.GetList().AddRange(m_OriginalStdZettelDoc.m_DataUpdateAtServer.GetList());
				ChangeItemsArg = ChangeItems.GetAsXMLString(1);
			}

			return CSuccessResult.OK();
		}

		/// <summary>
		/// Returns null when there are pending new entries, queued changes or the local-modified
		/// flag is set.
		/// </summary>
		protected override DateTime? GetZeitstempelNeuesteDatei()
		{
			if (!string.IsNullOrWhiteSpace(NewItemsArg) || !string.IsNullOrWhiteSpace(ChangeItemsArg))
				return null;
			if ((m_OriginalStdZettelDoc != null) && (m_OriginalStdZettelDoc.m_XmlDataLokalModified.Value))
				return null;
			return base.GetZeitstempelNeuesteDatei();
		}
		/// <summary>
		/// A base failure returns false before either field is added.
		/// </summary>
		protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
		{
			if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
				return false;
			if (!string.IsNullOrWhiteSpace(NewItemsArg))
				HttpPostDataEntityArray.AddPostData("NewItems", NewItemsArg);
			if (!string.IsNullOrWhiteSpace(ChangeItemsArg))
				HttpPostDataEntityArray.AddPostData("ChangeItems", ChangeItemsArg);
			return true;
		}
    }
}
