/*
 * Creates a new document through a wizard with one name step. The finish fills the document via
 * InitDataFromNewAssistent_CanBlock, then saves it under the entered name plus the project
 * extension. Closing opens the document's view and drops the wizard from navigation.
 */
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;


namespace ObbeNex.AssistentBase
{
	public class CAssistentMainPage_NewDocument : CAssistentMainPage
	{
		private CDocument m_Doc;
		public CAssistentSchritt_NewDocument_ProjektNameUndBV m_PrjName;

		public CAssistentMainPage_NewDocument(CDocument _Doc)
		{
			m_Doc = _Doc;

			m_PrjName = new CAssistentSchritt_NewDocument_ProjektNameUndBV(m_Doc, this);
			m_Schritte.Add(m_PrjName);
		}

		protected virtual CProjektNameDataBase GetProjektNameDataBase()
		{
			return m_PrjName.m_ProjektNameData;
		}



		protected override CSuccessResult OnDoneAssistent_CanBlock()
		{

			var Result = m_Doc.InitDataFromNewAssistent_CanBlock(this);
			if (!CSuccessResult.Success(Result)) {
				return Result;
			}
			
			// Example: name "Haus" and extension "prj" give "Haus.prj".
			string NewDocName = GetProjektNameDataBase().m_Text + "." + m_Doc.GetProjektFilesExtension();
			var Task = m_Doc.OnSaveDocument(NewDocName);
			Task.Wait();

			return Task.Result;

		}

		protected override async Task OnCloseAssistent()
		{
			await StartNewPage(m_Doc.CreateView());
			// Removed after the new page is pushed, so going back from the view skips the wizard.
			Navigation.RemovePage(this);
		}
	}
}
