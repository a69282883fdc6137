/*
 * Base for wizards that edit an existing document. On finish, if DataHasChanged (true by default),
 * the subclass's UpdateData_CanBlock writes the changes, and the document is marked modified only
 * when that succeeds. During loading, every step gets its first-entry background work,
 * OnFirstEnterPage and one content build up front.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;


namespace ObbeNex.AssistentBase
{
	public class CAssistentMainPage_BearbeiteDocBase : CAssistentMainPage
	{
		private CDocument m_Doc;

		public CAssistentMainPage_BearbeiteDocBase(CDocument _Doc)
		{
			m_Doc = _Doc;
		}

		protected virtual bool DataHasChanged()
		{
			return true;
		}

		protected virtual CSuccessResult UpdateData_CanBlock()
		{
			return CSuccessResult.OK();
		}

		protected override CSuccessResult OnDoneAssistent_CanBlock()
		{
			if (!DataHasChanged()) {
				return CSuccessResult.OK();
			}
			var Result = UpdateData_CanBlock();
			if (!CSuccessResult.Success(Result)) {
				return Result;
			}
			m_Doc.SetModified(true);
			
			return CSuccessResult.OK();
		}

		protected override void LadeDaten_CanBlock()
		{
			base.LadeDaten_CanBlock();
			foreach (var Schritt in m_Schritte) {
				if (Schritt.NeedsFirstEnterPageBkProcessing()) {
					Schritt.FirstEnterPageBkProcessing();
				}
			}
		}


		/// <summary>
		/// Content goes into a discarded layout only so AddContent has run once for each step
		/// before navigation reaches it.
		/// </summary>
		protected override void AfterLoadData_UITask()
		{
			base.AfterLoadData_UITask();
			foreach (var Schritt in m_Schritte) {
				Schritt.OnFirstEnterPage();
				var Stack = new CStackLayout();
				Schritt.AddContent(false, Stack);
			}
		}

	}
}
