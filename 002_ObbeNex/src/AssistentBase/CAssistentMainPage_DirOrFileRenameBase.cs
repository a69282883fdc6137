/*
 * Renames one directory or file through a single-step wizard. The constructor pre-fills the step
 * with the item's name without extension. The step's CanLeave validates the typed name, rejects an
 * unchanged one and stores it. On finish, on a worker thread, the final name with the document's
 * project extension is checked against existing files first and then directories, and only then is
 * the subclass's DoOperationCanThrow called. Any exception becomes an error result carrying its
 * message.
 */
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using ObbeNex.Controls;
using ObbeNex.Base;
using ObbeNex.DocView;
using System;
using Microsoft.Maui.Sensors;

namespace ObbeNex.AssistentBase
{
	public abstract class CAssistentMainPage_DirOrFileRenameBase : CAssistentMainPage
	{
		CAssistentSchritt_Rename m_Umbenennen;

		protected CListViewItemFile m_Item;
		CDocument m_Doc;

	
		/// <summary>
		/// Runs on the worker thread of the finish; exceptions are caught and shown as error
		/// messages.
		/// </summary>
		protected abstract void DoOperationCanThrow(string NewName);


		public CAssistentMainPage_DirOrFileRenameBase(CDocument _Doc, CListViewItemFile _Item, string Title)
		{
			m_Item = _Item;
			m_Doc = _Doc;

			m_Umbenennen = new CAssistentSchritt_Rename(m_Item.m_IsDirectory,this, Title);
			m_Umbenennen.m_strOldName = CFileHelper.GetFilenameWithoutExtension(m_Item.m_Name);
			m_Umbenennen.m_strNewName = m_Umbenennen.m_strOldName;

			m_Schritte.Add(m_Umbenennen);
		}

		protected override CSuccessResult OnDoneAssistent_CanBlock()
		{
			var NewName = m_Item.GetNewName(m_Umbenennen.m_strNewName, m_Doc.GetProjektFilesExtension());
			try {
				var Task1 = m_Item.ExistsAsFile(NewName);
				// The blocking Wait runs on the worker thread the base page uses for this method.
				Task1.Wait();
				if (Task1.Result) {
					return CSuccessResult.Fehler("Es existiert bereits eine Datei mit diesem Namen");
				}

				var Task2 = m_Item.ExistsAsDirectory(NewName);
				Task2.Wait();
				if (Task2.Result) {
					return CSuccessResult.Fehler("Es existiert bereits ein Verzeichnis mit diesem Namen");
				}

				DoOperationCanThrow(NewName);
			}
			catch (Exception e) {
				return CSuccessResult.Fehler(e.Message);
			}
			return CSuccessResult.OK();
		}

		public class CAssistentSchritt_Rename : CAssistentSchritt
		{
			protected Entry m_ctrlNewName;
			protected CLabel m_txtOldName;
			protected CLabel m_LblOld;
			protected CLabel m_LblNew;

			public string m_strOldName { get; set; }
			public string m_strNewName { get; set; }

			private bool m_bIstVerzeichnis;

			public CAssistentSchritt_Rename(bool _bIstVerzeichnis, CAssistentMainPage_DirOrFileRenameBase _Parent, string Title): base(_Parent, Title)
			{
				m_bIstVerzeichnis = _bIstVerzeichnis;
			}

			string GetDirFileLabelName(string strMain)
			{
				// For a directory, "neuer" gives "neuer Verzeichnisname:".
				return $"{strMain} {(m_bIstVerzeichnis ? "Verzeichnis" : "Datei")}name:";
			}

			/// <summary>
			/// Controls are created here rather than in the constructor, so AddContent needs this
			/// to have run first.
			/// </summary>
			public override void OnFirstEnterPage()
			{
				base.OnFirstEnterPage();

				m_txtOldName = CCommon.CreateTextLabel(m_strOldName);
				m_ctrlNewName = CCommon.CreateEntry(m_strNewName);

				m_LblOld = CCommon.CreateLabel(GetDirFileLabelName("alter"));
				m_LblNew = CCommon.CreateLabel(GetDirFileLabelName("neuer"));
			}

			public override void AddContent(bool bIsHorizontal, CStackLayout Parent)
			{
				Parent.Add(m_LblOld);
				Parent.Add(m_txtOldName);
				Parent.Add(m_LblNew);
				Parent.Add(m_ctrlNewName);
			}

			

			public override Task<CSuccessResult> CanLeave()
			{
				var NewName = m_ctrlNewName.Text;
				// IsCorrectFileName may rewrite NewName through ref; on failure that version is
				// put back into the entry.
				var Result = CFileHelper.IsCorrectFileName(ref NewName);
				
				if (!CSuccessResult.Success(Result)) {
					m_ctrlNewName.Text = NewName;
					return Task.FromResult(Result);
				}
				else if (NewName.Equals(m_strOldName)) {
					return Task.FromResult(CSuccessResult.Fehler("Bitte geben Sie einen unterschiedlichen Namen ein."));
				}
				m_strNewName = NewName;
				return base.CanLeave();
			}

		}

	}
}
