/*
 * Uploads each photo documentation entry of the local document to a web server and records a sync
 * status on the entry. DoAktualisierungMain opens the document, and the document-level
 * DoAktualisierung_NoLock passes each entry to the per-entry overload. For each entry whose status
 * value is not 1, DoUpload splits its single items into groups, starts a server session with
 * Create to obtain an ID, sends each group with Add under that ID, and closes with Done. Every
 * server step runs through StarteFotoDokuTask, which blocks until the request finishes. Error
 * texts collect in a list shared across entries, and the document is saved once if any entry
 * changed.
 */
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.DownloadTask;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.AlmeNo;
using ObbeNex.Pages;
using WebServerBase.Assistenten;

namespace PelbeRen.FotoDoku
{
	namespace Datenaktualisierung
	{
		public class CDatenaktualisierung_FotoDoku : CDatenaktualisierungBase_MFBase
		{
			/// <summary>
			/// Incremented for every entry handed to the per-entry DoAktualisierung_NoLock,
			/// including entries skipped because they are already synced.
			/// </summary>
			uint CountGesamt = 0;

			/// <summary>
			/// Holds the error text of each failed entry across the whole run; the document-level
			/// method reports only the first one.
			/// </summary>
			List<string> ListeMitFehlern = new List<string>();

			public CDatenaktualisierung_FotoDoku(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
			{
				m_strDocumentLockObject = "Foto-Dokumentation";
			}

			public override string
			GetBezeichnung()
			{
				return "Fotodokumentation";
			}

			/// <summary>
			/// An item may join a group only if the group is empty or its last item has neither a
			/// photo nor a sound record, so each photo or recording closes its group. For example,
			/// text, text, photo, text, sound gives [text, text, photo] and [text, sound].
			/// </summary>
			static bool CanAddForSync(List<XmlElement_FotoDoku_SingleItem> SyncArray, XmlElement_FotoDoku_SingleItem Item)
			{
				if (SyncArray.Count == 0)
				{
					return true;
				}
				XmlElement_FotoDoku_SingleItem LastItem = SyncArray[SyncArray.Count - 1];
				if (LastItem.HasFoto)
				{
					return false;
				}

				if (LastItem.HasSoundRecord)
				{
					return false;
				}

				return true;
			}

			/// <summary>
			/// Returns false without touching the item when it already has error status with the
			/// same text, so the caller marks the document modified only when the stored error
			/// really changes.
			/// </summary>
			bool ChangeFehlermeldung(XmlElement_FotoDokuItem Item, string Fehlermeldung)
			{
				if ((Item.m_XmlStatusSync.Value == XmlElement_FotoDokuItem.StatusSync_Error) && (Item.m_XmlSyncFehlermeldung.Value.CompareTo(Fehlermeldung) == 0))
				{
					return false;
				}

				Item.m_XmlStatusSync.Value = XmlElement_FotoDokuItem.StatusSync_Error;
				Item.m_XmlSyncFehlermeldung.Value = Fehlermeldung;
				return true;
			}

			/// <summary>
			/// Runs one server request synchronously. It downloads the response to a temp file,
			/// loads that file, and returns the task's ID, or null on failure. If the download
			/// itself fails, Fehlermeldung stays empty because the error is held by the task. Any
			/// exception is caught and replaced by a generic message.
			/// </summary>
			private string StarteFotoDokuTask(XmlElement_FotoDokuItem Item, CDownloadTaskWebServer_FotoDokuBase DownloadTask, out string Fehlermeldung)
			{
				Fehlermeldung = "";
				try
				{
					Task<bool> downloadTask = DownloadTask.DoDownloadToTempFileAsync(WebServerBase.DownloadTask.CDownloadTaskWebServer.GetUrl(GetUrl()), GetUrlZertifikatFingerabdruck(), cancelTokenSource.Token, this);
					// Wait blocks the calling thread; exceptions from the task are rethrown here
					// and end in the catch below.
					downloadTask.Wait();
					if (!downloadTask.Result)
					{
						/// Fehler ist in DownloadTask
						return null;
					}

					Task<CSuccessResult> taskLoad = DownloadTask.LoadFromTempFileAsync();
					taskLoad.Wait();
					if (!CSuccessResult.Success(taskLoad.Result))
					{
						Fehlermeldung = CSuccessResult.GetFehlermeldung(taskLoad.Result);
						return null;
					}

					return DownloadTask.GetID();
				}
				catch (Exception )
				{

				}
				Fehlermeldung = "unbekannter Fehler in StarteFotoDokuTask";
				return null;
			}

			private string StarteFotoDoku(XmlElement_FotoDokuItem Item, XmlElement_ZielInfo XmlZielInfo, out string Fehlermeldung)
			{
				// Each request task lives in a using block, so it is disposed after its single
				// request.
				using (CDownloadTaskWebServer_FotoDoku_Create DownloadTask = new CDownloadTaskWebServer_FotoDoku_Create(XmlZielInfo))
				{
					return StarteFotoDokuTask(Item, DownloadTask, out Fehlermeldung);
				}
			}

			private string AddFotoDoku(XmlElement_FotoDokuItem Item, string ID, XmlElement_ReSyncVonPC_FotoDokuItem PCItem, out string Fehlermeldung)
			{
				// Sends one group, packed into PCItem, under the session ID that Create returned.
				using (CDownloadTaskWebServer_FotoDoku_Add DownloadTask = new CDownloadTaskWebServer_FotoDoku_Add(ID, PCItem))
				{
					return StarteFotoDokuTask(Item, DownloadTask, out Fehlermeldung);
				}
			}

			private string DoneFotoDoku(XmlElement_FotoDokuItem Item, string ID, out string Fehlermeldung)
			{
				// Closes the session identified by ID; this is the last server call of an upload.
				using (CDownloadTaskWebServer_FotoDoku_Done DownloadTask = new CDownloadTaskWebServer_FotoDoku_Done(ID))
				{
					return StarteFotoDokuTask(Item, DownloadTask, out Fehlermeldung);
				}
			}
			protected CSuccessResult
			DoUpload(string ZusatzProgress, XmlElement_FotoDokuItem Item)
			{
				// Entries with no target info or no single items are rejected before any server
				// call.
				if (!Item.m_XmlZielInfo.HasData())
				{
					return CSuccessResult.Fehler("Kunde/Projekt/etc. nicht zugeordnet.");
				}

				if (Item.m_XmlSingleItemArray.GetList().Count == 0)
				{
					return CSuccessResult.Fehler("keine Bilder/Notizen enthalten.");
				}

				string Fehlermeldung;

				List<List<XmlElement_FotoDoku_SingleItem>> SyncArrayGruppen = new List<List<XmlElement_FotoDoku_SingleItem>>();
				// The first group starts empty, so the first item always fits because
				// CanAddForSync accepts an empty group.
				SyncArrayGruppen.Add(new List<XmlElement_FotoDoku_SingleItem>());

				foreach (XmlElement_FotoDoku_SingleItem XmlSingleItem in Item.m_XmlSingleItemArray.GetList())
				{
					List<XmlElement_FotoDoku_SingleItem> SyncArray = SyncArrayGruppen[SyncArrayGruppen.Count - 1];
					if (!CanAddForSync(SyncArray, XmlSingleItem))
					{
						SyncArray = new List<XmlElement_FotoDoku_SingleItem>();
						SyncArrayGruppen.Add(SyncArray);
					}
					SyncArray.Add(XmlSingleItem);
				}

				// The session is started only after grouping. If this fails, no group is sent.
				string ID = StarteFotoDoku(Item, Item.m_XmlZielInfo, out Fehlermeldung);
				if (ID == null)
				{
					return CSuccessResult.Fehler("Starte Upload FotoDoku fehlgeschlagen" + "\n" + Fehlermeldung);
				}

				SetProgress(0, ZusatzProgress + ": Starte Upload");
				try
				{
					for (int i = 0; i < SyncArrayGruppen.Count; i++)
					{
						List<XmlElement_FotoDoku_SingleItem> SyncArray = SyncArrayGruppen[i];
						// Each group becomes a new PC item that holds copies of its items' data.
						XmlElement_ReSyncVonPC_FotoDokuItem PCItem = new XmlElement_ReSyncVonPC_FotoDokuItem("IT");

						foreach (XmlElement_FotoDoku_SingleItem XmlSingleItem in SyncArray)
						{
							XmlElement_ReSyncVonPC_FotoDoku_SingleItem PCSingleItem = new XmlElement_ReSyncVonPC_FotoDoku_SingleItem();
							PCItem.m_XmlSingleItemArray.GetList().Add(PCSingleItem);

							// Sketch markings and dimensions are copied only for items flagged as
							// sketches.
							if (XmlSingleItem.m_XmlIstSkizze.Value)
							{
								PCSingleItem.m_XmlMarkierungen = XmlSingleItem.m_XmlMarkierungen;
								PCSingleItem.m_XmlIstSkizze.Value = XmlSingleItem.m_XmlIstSkizze.Value;
								PCSingleItem.m_XmlSkizzeWidth.Value = XmlSingleItem.m_XmlSkizzeWidth.Value;
								PCSingleItem.m_XmlSkizzeHeight.Value = XmlSingleItem.m_XmlSkizzeHeight.Value;
							}

							if (XmlSingleItem.HasFoto)
							{
								bool DidSucceed;
								string Content, ContentType;
								// The image goes through the marking renderer when the option mode
								// is BeiBedarfVerkleinern or the item has markings. Otherwise the
								// raw file content is encoded.
								bool UseMarkierung = (CFotoDokuOptions.Current.m_Local.m_Mode == T_FotoDokuOption_Mode.BeiBedarfVerkleinern || XmlSingleItem.m_Markierungen.Count > 0);
								if (UseMarkierung)
									DidSucceed = ObbeNex.Controls.ImageWithZoom.GetImageMitMarkierungAsBase64(XmlSingleItem.m_Markierungen, XmlSingleItem.m_ImageFilename, CFotoDokuOptions.Current, out Content, out ContentType);
								else
									DidSucceed = CFileHelper.GetFileContentAsBase64(XmlSingleItem.m_ImageFilename, out Content, out ContentType);

								// One image that cannot be converted aborts the whole entry. At
								// that point the session has already been started, but Done is
								// never sent.
								if (DidSucceed == false)
								{
									return CSuccessResult.Fehler("Es konnten nicht alle Bilder nach Base64 konvertiert werden.");
								}

								PCSingleItem.m_XmlFotoDirektBase64.Value = Content;
								PCSingleItem.m_XmlFotoDirektBase64Type.Value = ContentType;
							}

							if (XmlSingleItem.HasSoundRecord)
							{
								if (CFileHelper.GetFileContentAsBase64(XmlSingleItem.m_SoundFilename, out string Content, out string ContentType) == false)
								{
									return CSuccessResult.Fehler("Es konnten nicht alle Tonaufnahmen nach Base64 konvertiert werden.");
								}

								PCSingleItem.m_XmlSoundRecordFileBase64.Value = Content;
								PCSingleItem.m_XmlSoundRecordFileBase64Type.Value = ContentType;
							}

							PCSingleItem.m_XmlSingleText.Value = XmlSingleItem.m_XmlSingleText.Value;
						}

						// With three groups, the second upload shows "Upload Datenabschnitt 2 /
						// 3".
						SetProgress(0, ZusatzProgress + $": Upload Datenabschnitt {i + 1} / {SyncArrayGruppen.Count}");

						// A failed group stops the loop, so neither the remaining groups nor Done
						// are sent.
						if (AddFotoDoku(Item, ID, PCItem, out Fehlermeldung) == null)
						{
							return CSuccessResult.Fehler("AddFotoDoku fehlgeschlagen" + "\n" + Fehlermeldung);
						}
					}
				}
				catch (Exception ex)
				{
					// Exceptions raised while converting or sending are returned as an error
					// result instead of being propagated.
					return CSuccessResult.Fehler("Upload FotoDoku fehlgeschlagen" + "\n" + ex.Message);
				}

				// Done is reached only after all groups succeed.
				if (DoneFotoDoku(Item, ID, out Fehlermeldung) == null)
				{
					return CSuccessResult.Fehler("DoneFotoDoku fehlgeschlagen" + "\n" + Fehlermeldung);
				}
				return CSuccessResult.OK(null);
			}

			protected bool
			DoAktualisierung_NoLock(string ZusatzProgress, XmlElement_FotoDokuItem Item)
			{
				// Counted before the status check, so skipped entries are counted too.
				CountGesamt++;
				// Entries with status value 1 are skipped; returning false keeps them from marking
				// the document as modified.
				if (Item.m_XmlStatusSync.Value == 1)
				{
					return false;
				}
				
				CSuccessResult Result = DoUpload(ZusatzProgress, Item);
				if (!CSuccessResult.Success(Result))
				{
					ListeMitFehlern.Add(CSuccessResult.GetFehlermeldung(Result));
					// The return value tells the caller whether the stored error changed and the
					// document therefore needs saving.
					return ChangeFehlermeldung(Item, CSuccessResult.GetFehlermeldung(Result));
				}

				// On success the old error text is cleared and true is returned, so the document
				// is saved.
				Item.m_XmlSyncFehlermeldung.Value = "";
				Item.m_XmlStatusSync.Value = XmlElement_FotoDokuItem.StatusSync_Ok;
				return true;
			}

			/// <summary>
			/// Walks the entries by index with progress text such as "2 / 5", then saves once if
			/// any entry changed. A failed save is returned before the collected entry errors are
			/// looked at.
			/// </summary>
			protected CSuccessResult DoAktualisierung_NoLock(CFotoDokuDoc Doc)
			{
				bool DocModified = false;
				for (int Index = 0; Index < Doc.m_FotoDoku.GetList().Count; Index++)
				{
					XmlElement_FotoDokuItem Item = Doc.m_FotoDoku.GetList()[Index];
					String Progress = string.Format("{0} / {1}", Index + 1, Doc.m_FotoDoku.GetList().Count);
					if (DoAktualisierung_NoLock(Progress, Item))
					{
						DocModified = true;
					}
				}

				if (DocModified)
				{
					Task<CSuccessResult> Task = Doc.OnSaveDocument();
					Task.Wait();
					if (!CSuccessResult.Success(Task.Result))
					{
						return Task.Result;
					}
				}

				if (ListeMitFehlern.Count > 0)
				{
					// Even after a successful save, any failed entry makes the run fail; the
					// message names only the first error.
					return CSuccessResult.Fehler("Es wurden nicht alle Foto-Doku's synchronisiert." + "\n" + "Erster Fehler:" + "\n" + ListeMitFehlern[0]);
				}

				return CSuccessResult.OK(null);
			}

			protected override CSuccessResult DoAktualisierungMain()
			{
				CFotoDokuDoc Doc = new CFotoDokuDoc();
				// A missing document file means there is nothing to upload, which counts as
				// success.
				if (!Doc.GetFile().Exists)
				{
					return CSuccessResult.OK(null);
				}

				SetProgress(0, "Lade Fotodoku");
				Task<CSuccessResult> Task = Doc.OnOpenDocument();
				Task.Wait();
				if (!CSuccessResult.Success(Task.Result))
				{
					return Task.Result;
				}

				return DoAktualisierung_NoLock(Doc);
			}
			protected override WebServerBase.Datenaktualisierung.CDatenaktualisierungNetworkProperty GetNetwork()
			{
				return CDatenaktualisierungNetworkConfig.Current.m_FotoDoku;
			}
			protected override bool HabeZugangsrecht()
			{
				return true;
			}

			protected override bool CanStartTaskNow() {
				return base.CanStartTaskNow();
			}

			protected override CDatenstandInfo GetDatenstandInfo()
			{
				return CInfoUeberDatenstand.Current.m_PropFotoDoku;
			}

		}
	}
}
