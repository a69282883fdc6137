/*
 * Mirrors a server file list into a local document folder. BuildDownloadDateiliste walks the
 * server list recursively and can delete local files and folders that the server no longer lists.
 * It creates a folder for each server directory and collects the display paths of files that are
 * missing, outdated or forced by a full reset. OnDataLoaded takes one file name, possibly with a
 * backslash-separated folder part, and downloads the file through the link the server returned
 * into a temporary file. It then moves that file onto the target name with this class's extension
 * and calls OnDownloadNewOrChangedFile.
 */
using FenveLio.WebServerDataXml;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Download;
using System.Text;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using WebServerBase.XMLElement;

namespace FenveLio.Datenaktualisierung
{
    public abstract class CDatenaktualisierung_DateiContent_DirektFile : CDatenaktualisierung_StammdatenDateiContent_MFBase
	{
		#region member
		protected bool m_bDeleteDownloadedFilesNotExistentOnServerAnyMore;
		protected bool m_bDeleteDownloadedDirectoriesNotExistentOnServerAnyMore;
		#endregion // member
		#region constructor/destructor
			public CDatenaktualisierung_DateiContent_DirektFile(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste) :
				base(_Parent,_Dateiliste)
		{
		}
		#endregion // constructor/destructor

		#region tools
		protected override CWebServerDataXml GetWebServerDataXml(CDownloadTask Task)
			{
				return new CWebServerDataXml_FileDownloadLink(Task);
			}

			protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_DateiContent DownloadTask, string FName)
			{
				// When the task holds no download-link data, an error is returned before anything
				// is downloaded.
				if (DownloadTask.m_Data is not CWebServerDataXml_FileDownloadLink Data)
					return CSuccessResult.Fehler("Interner Fehler: keine Daten im Typ CWebServerDataXml_FileDownloadLink");

				StringBuilder SubDir = new StringBuilder(GetSubDirName());

				// Only a backslash counts as a separator. For "A\B\c" the folder becomes
				// "<sub>\A\B" and the name becomes "c". A leading backslash (index 0) leaves the
				// name unchanged.
				int Index = FName.LastIndexOf("\\");
				if (Index > 0)
				{
					SubDir.Append("\\");
					SubDir.Append(FName.Substring(0, Index));
					FName = FName.Remove(0, Index + 1);
				}

				CTempFileHelper.CreateTempFile(SubDir.ToString(), "tmp", out MFFSDirectory SubDirectory, out string TempFName, out MFFSFile TempFile);
				// The download URL is the base URL, a slash, then the link value the server
				// returned.
				string DateiURL = GetUrl() + "/" + Data.m_XmlResult.m_XmlURL.Value;

				Task<bool> PorcessTask =
				DownloadTask.DoDownloadAsync(DateiURL, GetUrlZertifikatFingerabdruck(),
						SubDir.ToString(),
						TempFName,
						cancelTokenSource.Token,this);

				// Blocks until the download ends, so this method completes synchronously.
				PorcessTask.Wait();
				// On failure the temporary file is removed and an error is returned; the target
				// file is not touched.
				if (!PorcessTask.Result)
				{
					TempFile.DeleteIfExists();
					return CSuccessResult.Fehler("Download fehlgeschlagen");
				}

				// The target is the file name plus "." and the extension, in the temporary file's
				// folder. An existing file with that name is deleted first so that the move can
				// take its place.
				string DateiName = TempFile.Directory.CreateFile(FName+"."+GetExtension()).FullName;

				MFFSFileSystem.GetFile(DateiName).DeleteIfExists();
				TempFile.MoveTo(DateiName);

				OnDownloadNewOrChangedFile(DateiName);
				return CSuccessResult.OK();
			}

		/// <summary>
		/// OnDownloadNewOrChangedFile
		/// wird bei einem download einer neuer Datei aufg.
		/// </summary>
		/// <param name="NewPath">Pfad zur Datei</param>
		protected virtual void OnDownloadNewOrChangedFile(string NewPath)
				{
					//z.b. Abziehbilder kopieren
				}

				protected override string? GetDefaultDateiname()
				{
					return null;
				}

				/// <summary>
				/// An update is needed when the server copy is newer than the local write time or
				/// the sizes differ.
				/// </summary>
				protected override bool NeedUpdate(XmlElement_Dateiliste_Item Item, MFFSFile file)
				{
					if (Item.IstAelter(file.LastWriteTime))
						return true;

					if (Item.m_XmlGroesse.Value != file.Length)
						return true;

					return false;
				}

				/// <summary>
				/// Matches case-insensitively against the file entries of one list level only;
				/// directory entries are ignored.
				/// </summary>
				private static bool FileIsOnServer(string FName, List<XmlElement_Dateiliste_Item> ServerDateien)
				{
					foreach (var ServerDatei in ServerDateien)
					{
						if (ServerDatei.m_XmlIsDirectory.Value)
							continue;

						if ((CCompare.CompareNoCase(ServerDatei.m_XmlFName.Value, FName)) == 0)
							return true;
					}
					return false;
				}

				/// <summary>
				/// Rejects null, ".", "..", names containing a slash or backslash, and rooted
				/// paths, so that each accepted server entry names exactly one child of the current
				/// folder.
				/// </summary>
				private static bool IstEinfacherName(string Name)
				{
					if (Name == null || Name == "." || Name == "..")
						return false;
					return Name.IndexOfAny(new[] { '/', '\\' }) < 0 && !Path.IsPathRooted(Name);
				}

				private static bool DirectoryIsOnServer(string DirName, List<XmlElement_Dateiliste_Item> ServerDateien)
				{
					foreach (var ServerDatei in ServerDateien)
					{
						if (!ServerDatei.m_XmlIsDirectory.Value)
							continue;

						if ((CCompare.CompareNoCase(ServerDatei.m_XmlFName.Value, DirName)) == 0)
							return true;
					}
					return false;
				}


				protected virtual void BuildDownloadDateiliste(string SubDir, MFFSDirectory ParentFolder,
					List<XmlElement_Dateiliste_Item> ServerDateien,
					List<string> DownloadDateiliste)
				{
					CFilesystemDateiliste VorhandeneDateiliste = new CFilesystemDateiliste(CPathHelper.GetFilesNow(ParentFolder));

					if (m_bDeleteDownloadedFilesNotExistentOnServerAnyMore)
					{
						string Extension = "." + GetExtension();
						// Runs backwards because matching entries are removed while iterating.
						// Only files with this class's extension are considered. A failed deletion
						// is ignored and the file stays in the list.
						for (int i = VorhandeneDateiliste.m_Dateien.Count - 1; i >= 0; i--)
						{
							var file = VorhandeneDateiliste.m_Dateien[i];
							if (CCompare.CompareNoCase(file.Extension, Extension) != 0)
								continue;

							if (FileIsOnServer(CFileHelper.GetFilenameWithoutExtension(file.Name), ServerDateien))
								continue;

							try
							{
								file.Delete();
								VorhandeneDateiliste.m_Dateien.RemoveAt(i);
							}
							catch (Exception)
							{
							}
						}
					}
					if (m_bDeleteDownloadedDirectoriesNotExistentOnServerAnyMore)
					{
						// Any local folder that is not named as a server directory at this level
						// is deleted; failures are ignored.
						foreach (MFFSDirectory Dir in CPathHelper.GetDirectoriesNow(ParentFolder))
						{
							if (DirectoryIsOnServer(Dir.Name, ServerDateien))
								continue;

							try
							{
								Dir.Delete();
							}
							catch (Exception)
							{
							}
						}
					}

					foreach (XmlElement_Dateiliste_Item ServerDatei in ServerDateien)
					{
						// Server entries that are not simple names are skipped and produce neither
						// folders nor downloads.
						if (!IstEinfacherName(ServerDatei.m_XmlFName.Value))
							continue;

						if (ServerDatei.m_XmlIsDirectory.Value)
						{
							// The folder is created and the sub list is processed with the same
							// rules, extending the display path by the directory name.
							MFFSDirectory SubParentFolder = ParentFolder.CreateSubdirectory(ServerDatei.m_XmlFName.Value);

							StringBuilder SubSubDir = new StringBuilder(SubDir);
							CPathHelper.AnhaengenDirEnde(SubSubDir);
							SubSubDir.Append(ServerDatei.m_XmlFName.Value);

							BuildDownloadDateiliste(SubSubDir.ToString(), SubParentFolder,
								(ServerDatei.m_SubDirArray).GetList(),
								DownloadDateiliste);
						}
						else
						{
							string FName = ServerDatei.m_XmlFName.Value + "." + GetExtension();
							MFFSFile vorhandeneDatei = VorhandeneDateiliste.Find(FName);
							bool bExists = (vorhandeneDatei != null) && vorhandeneDatei.Exists;

							// For a file that does not exist locally, UpdateNonExistentFile
							// decides whether it is fetched at all; false skips it.
							if (bExists == false)
							{
								if (UpdateNonExistentFile(SubDir, FName) == false)
									continue;
							}

							// An existing file of the same size that is not older is listed only
							// when m_bResetAll is set.
							if ((m_bResetAll) || (bExists == false) || NeedUpdate(ServerDatei, vorhandeneDatei))
							{
								StringBuilder SubSubDir = new StringBuilder(SubDir);
								CPathHelper.AnhaengenDirEnde(SubSubDir);
								SubSubDir.Append(ServerDatei.m_XmlFName.Value); //Anzeige
								DownloadDateiliste.Add(SubSubDir.ToString());
							}
						}
					}
				}

				/// <summary>
				/// Starts with an empty relative path in the document folder and the top-level
				/// server list.
				/// </summary>
				protected override void BuildDownloadDateiliste(List<string> DownloadDateiliste)
				{
					BuildDownloadDateiliste("", GetDocumentFolder(), m_Dateiliste.m_Dateiliste.m_Dateien, DownloadDateiliste);
				}
		#endregion // tools
	}
}
