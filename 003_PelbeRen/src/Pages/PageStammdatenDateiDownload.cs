using PelbeRen.Datenaktualisierung;
using ObbeNex.DocView;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using System;
using System.Text;
using System.Threading.Tasks;
using ObbeNex.Controls;
using WebServerBase.XMLElement;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Assistenten;
using System.Collections.Generic;
using ObbeNex.AcrIOReplacement;

namespace PelbeRen.Pages
{
	/// <summary>
	/// Lists the files of a server file tree (m_Dateiliste) and navigates it by m_CurSubDir. Each
	/// file is marked as present locally when it exists under the document folder, inside the fixed
	/// prefix m_StartSubDir. From the list, one file or every missing file can be downloaded. The
	/// last built list is kept in m_CurrentArray and used by the menu and by OnDownloadAll.
	/// m_bDownloadCompleted is checked once after the page appears, to ask whether to download
	/// more. Subclasses supply the file-list and file-content update objects.
	/// </summary>
	public abstract class PageStammdatenDateiDownload : PageDateiListeBase
	{
		/// <summary>
		/// Public so that other code can set it; OnAppearing reads it once and clears it.
		/// </summary>
		public bool m_bDownloadCompleted = false;
		private CDocument m_Doc;

		private CLabel m_LblCurrentDir;

		public abstract CDatenaktualisierung_Dateiliste CreateDatenaktualisierung_Dateiliste(CAssistentSchritt_DatenaktualisierungBase _Parent);
		public abstract CDatenaktualisierung_StammdatenDateiContent CreateDatenaktualisierung_DateiContent(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste);

		public List<string> m_StartSubDir = new List<string>();

		public PageStammdatenDateiDownload(CDocument _Doc)
		{
			m_Doc = _Doc;
			m_bHasShortcutPageSchliessen = true;
			// Starts sorted by name, in that column's default direction.
			m_CurrentSortierSpalte = "Name";
			m_CurrentSortierRichtungAufsteigend = IstDefaultSortierRichtungAufsteigend(m_CurrentSortierSpalte);
		}

		//keine Schattenmarkierung für Item
		protected override void InitItemLabel(CLabel lbl)
		{
			lbl.SetBinding(Label.TextColorProperty, nameof(CListViewItemFileFromServer.m_DisplayName_Color));
			lbl.SetBinding(Label.FontAttributesProperty, nameof(CListViewItemFileFromServer.m_DisplayName_FontAttribute));
		}

		internal List<XmlElement_Dateiliste_Item> m_Dateiliste = new List<XmlElement_Dateiliste_Item>();

		/// <summary>
		/// Only directory items can match, without case; the first match's sub-list is returned, or
		/// null if none matches.
		/// </summary>
		static /*private*/ List<XmlElement_Dateiliste_Item> GetCurrentList(List<XmlElement_Dateiliste_Item> Parent, string SubDir)
		{
			foreach (var Item in Parent)
			{
				if (Item.m_XmlIsDirectory.Value)
				{
					if (CCompare.CompareNoCase(Item.m_XmlFName.Value, SubDir) == 0)
					{
						return Item.m_SubDirArray.GetList();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Walks m_CurSubDir from the root list one segment at a time; if a segment is not found
		/// the result is null.
		/// </summary>
		private List<XmlElement_Dateiliste_Item> GetCurrentList()
		{
			List<XmlElement_Dateiliste_Item> RetCurrentList = m_Dateiliste;

			foreach (var item in m_CurSubDir)
			{
				RetCurrentList = RetCurrentList == null ? null : GetCurrentList(RetCurrentList, item);
			}

			return RetCurrentList;
		}

		private List<CListViewItemFile> m_CurrentArray = new List<CListViewItemFile>();
		/// <summary>
		/// The server tree is walked with m_CurSubDir only, but the local path also includes
		/// m_StartSubDir through GetCompleteSubDir. Example: start ["A"], current ["B"], file "x"
		/// gives the document folder, then A, B and "x." plus the project extension. The result is
		/// written into each server item's m_bFileExistsLocal. A path that can't be resolved gives
		/// an empty list.
		/// </summary>
		protected override List<CListViewItemFile> BuildList()
		{
			List<XmlElement_Dateiliste_Item> CurrentList = GetCurrentList();

			List<CListViewItemFile> Items = new List<CListViewItemFile>();

			if (CurrentList != null)
			{
				StringBuilder CurSubDir = new StringBuilder();
				List<string> CompleteSubDir = new List<string>();
				GetCompleteSubDir(CompleteSubDir);

				foreach (string SubDir in CompleteSubDir)
				{
					if (CurSubDir.Length > 0)
					{
						CPathHelper.AnhaengenDirEnde(CurSubDir);
					}
					CurSubDir.Append(SubDir);
				}
				var ProjektDir = m_Doc.GetDocumentFolder();

				foreach (var item in CurrentList)
				{
					StringBuilder FileName = new StringBuilder();
					FileName.Append(ProjektDir.FullName);
					CPathHelper.AnhaengenDirEnde(FileName);
					FileName.Append(CurSubDir);
					CPathHelper.AnhaengenDirEnde(FileName);
					FileName.Append(item.m_XmlFName.Value);

					if (!item.m_XmlIsDirectory.Value)
					{
						// nur für Files! Directories gibt es nicht im lokalen Dateisystem!
						FileName.Append(".");
						FileName.Append(m_Doc.GetProjektFilesExtension());
						MFFSFile File = MFFSFileSystem.GetFile(FileName.ToString());
						item.m_bFileExistsLocal = (File != null && File.Exists);
					}
					Items.Add(new CListViewItemFileFromServer(item));
				}
			}
			return Items;
		}
		protected override IListViewItemSource<CListViewItemFile> BuildList_CanBlock()
		{
			// Keeps the built list in m_CurrentArray, so the menu and OnDownloadAll work on
			// exactly what is shown.
			return CreateListViewItemSource(m_CurrentArray = BuildList());
		}

		/// <summary>
		/// Joins only m_CurSubDir, without the start prefix, and ends each segment with
		/// AnhaengenDirEnde.
		/// </summary>
		private string GetCurSubDir()
		{
			StringBuilder Path = new StringBuilder();
			foreach (string SubDir in m_CurSubDir)
			{
				Path.Append(SubDir);
				CPathHelper.AnhaengenDirEnde(Path);
			}
			return Path.ToString();
		}
		private string GetLocalDir()
		{
			StringBuilder Path = new StringBuilder(m_Doc.GetDocumentFolder().FullName);
			CPathHelper.AnhaengenDirEnde(Path);
			Path.Append(GetCurSubDir());
			CPathHelper.AnhaengenDirEnde(Path);
			return Path.ToString();
		}
		/// <summary>
		/// The item is cast with as and used without a null check, so only server list items may
		/// arrive here. The download gets the start prefix followed by the current sub-directory
		/// path.
		/// </summary>
		protected override async void OpenDocumentFile(CListViewItemFile Item)
		{
			var ItemFromServer = Item as CListViewItemFileFromServer;

			string Msg = ItemFromServer.m_Name;
			if (ItemFromServer.m_Item.m_bFileExistsLocal)
			{
				Msg += "\nexistiert bereits. Erneut Herunterladen?";
			}
			if (await DisplayAlert("Herunterladen", Msg, "Ja", "Nein"))
			{
				var SubDir = new List<string>();
				SubDir.AddRange(m_StartSubDir);
				SubDir.AddRange(m_CurSubDir);
				await new CAktualisierungDirect_Download_DateiContent(this, SubDir, ItemFromServer.m_Item).Starten(this, false);
			}
		}
		protected override void OpenDocumentFile(MFFSFile FileItem)
		{
			// nur für lokale Files
		}
		protected override CDocument GetTemplate()
		{
			return null;
		}
		/// <summary>
		/// The start prefix goes first, so every complete path is rooted at m_StartSubDir.
		/// </summary>
		protected override void GetCompleteSubDir(List<string> SubDir)
		{
			SubDir.AddRange(m_StartSubDir);
			base.GetCompleteSubDir(SubDir);
		}
		public override string GetPageSubTitle()
		{
			// Refreshes the directory label as a side effect of being asked for the subtitle.
			UpdateLblCurrentDir();
			return "Dateien am Server";
		}

		protected override void InitVerfuegbareListenActions()
		{
			m_VerfuegbareListenActions.Add(new CListViewListenModus_Open(this));
		}

		protected override void AddMenueEintrag_Sortieren()
		{
			//sortieren erst mal weglassen, bzw nur Datum. Aber mit anderer Anzeige der Listenelemente ist das zZ so nicht möglich
		}

		protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
		{
			// Created before the base content; UpdateLblCurrentDir skips the label while it is
			// still null.
			m_LblCurrentDir = CCommon.CreateTextLabel("");
			Parent.Add(m_LblCurrentDir);
			Parent.Add(new CBoxView() { Color = MFColors.m_MFBlau, HeightRequest = 2 });
			base.AddContent(bIsHoriz, Parent);

			UpdateLblCurrentDir();
		}
		/// <summary>
		/// Example: complete path ["A", "B"] gives "Server Unterordner: /A/B/"; an empty path gives
		/// "Server Hauptordner".
		/// </summary>
		public void UpdateLblCurrentDir()
		{
			StringBuilder CurSubDir = new StringBuilder("Server ");
			{
				List<string> CompleteSubDir = new List<string>();
				GetCompleteSubDir(CompleteSubDir);
				if (CompleteSubDir.Count > 0)
				{
					CurSubDir.Append("Unterordner: /");
					for (int i = 0; i < CompleteSubDir.Count; i++)
					{
						CurSubDir.Append(CompleteSubDir[i]);
						CurSubDir.Append("/");
					}
				}
				else
				{
					CurSubDir.Append("Hauptordner");
				}
			}

			if (m_LblCurrentDir != null)
			{
				m_LblCurrentDir.Text = CurSubDir.ToString();
			}
		}

		private async Task AbfrageWeiterHerunterladen()
		{
			if (await DisplayAlert("Information", "Weitere Datei herunterladen?", "Ja", "Nein"))
			{
				// Yes restarts the list search when needed; no closes the page.
				m_ListViewCtrl.m_SuchenContainer.StarteSucheBeiBedarf();
			}
			else
			{
				CloseNow();
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// One-shot timer: the lambda returns false so it does not repeat. The flag is cleared
			// before asking, so the question comes once per completed download. The question is
			// not awaited.
			Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
			{
				if (m_bDownloadCompleted)
				{
					m_bDownloadCompleted = false;
					AbfrageWeiterHerunterladen();
				}
				return false;
			});
		}

		protected override void AddMenueEintraege()
		{
			// "alle herunterladen" is offered for more than one entry, or for a single entry that
			// is a directory.
			if (m_CurrentArray.Count > 1 || (m_CurrentArray.Count == 1 && m_CurrentArray[0].m_IsDirectory) )
			{
				AddMenuButton("alle herunterladen", OnDownloadAll, false);
			}
		}

		internal void OnDownloadAll()
		{
			var DownloadArray = new List<XmlElement_Dateiliste_Item>();
			var SubDirArray = new List<List<string>>();
			int CountExist = 0;
			AddFilesForDownload(DownloadArray, SubDirArray, ref CountExist);
			// The task is built with the counts, but it is started only when there is at least one
			// file to fetch; otherwise an alert reports why nothing is downloaded.
			var Task = new CAktualisierungDirect_Download_DateiContent_DownloadAll(this, DownloadArray, SubDirArray, CountExist);

			if (DownloadArray.Count > 0)
			{
				Task.Starten(this, false);
			}
			else if (CountExist == 0)
			{
				_ = DisplayAlert("Information", "Es gibt keine Dateien zum herunterladen.", "OK");
			}
			else
			{
				_ = DisplayAlert("Information", $"Es wurden bereits alle {CountExist} Dateien heruntergeladen.", "OK");
			}
		}

		private void AddFilesForDownload(List<XmlElement_Dateiliste_Item> DownloadArray, List<List<string>> SubDirArray, ref int CountExist)
		{
			AddFilesForDownload(m_CurrentArray, DownloadArray, SubDirArray, ref CountExist);
		}
		private void AddFilesForDownload(List<CListViewItemFile> CurrentArray, List<XmlElement_Dateiliste_Item> DownloadArray, List<List<string>> SubDirArray, ref int CountExist)
		{
			// Every entry is cast to CListViewItemFileFromServer. For a directory, its name is
			// pushed onto m_CurSubDir, BuildList is run for that level and the files are collected
			// recursively; the name is then popped, so m_CurSubDir is the same afterwards.
			// DownloadArray and SubDirArray stay parallel, one path list per file.
			foreach (CListViewItemFileFromServer Item in CurrentArray)
			{
				if (Item.m_IsDirectory)
				{
					m_CurSubDir.Add(Item.m_Name);
					AddFilesForDownload(BuildList(), DownloadArray, SubDirArray, ref CountExist);
					m_CurSubDir.RemoveAt(m_CurSubDir.Count - 1);
				}
				else
				{
					if (!Item.m_Item.m_bFileExistsLocal)
					{
						var SubDir = new List<string>();
						SubDir.AddRange(m_StartSubDir);
						SubDir.AddRange(m_CurSubDir);

						SubDirArray.Add(SubDir);
						DownloadArray.Add(Item.m_Item);
					}
					else
					{
						CountExist++;
					}
				}
			}
		}
	}
}
