/*
 * Opens the time-sheet document straight into a new time-capture page: once loaded, its view
 * starts that page when no file exists yet or the file opened successfully, then removes itself
 * from navigation.
 */
using PelbeRen.ZeitmgmtStdZettel.Pages;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace PelbeRen.ZeitmgmtStdZettel.DocView
{
    public class CStdZettelDoc_CreateNew : CStdZettelDoc
    {
		public override CView CreateView()
		{
			return new CView_MitStart_Zeiterfassung(this);
		}

		public override string GetProjektTitle()
		{
			return "Zeiterfassung";
		}

		private class CView_MitStart_Zeiterfassung : CView
		{
			private CStdZettelDoc_CreateNew		m_StdZettelDoc_CreateNew;

			public CView_MitStart_Zeiterfassung(CStdZettelDoc_CreateNew _Doc) : base(_Doc)
			{
				m_StdZettelDoc_CreateNew = _Doc;
			}

			/// <summary>
			/// The view removes itself in every case, so when an existing file failed to open it
			/// just closes without starting capture.
			/// </summary>
			protected override async void UpdateUI()
			{
				bool bStartErfassung = true;
				if (m_StdZettelDoc_CreateNew.GetFile().Exists)
				{
					bStartErfassung = CSuccessResult.Success(m_OpenSuccessResult);
				}
				if (bStartErfassung)
				{
					// direkt in der View nach dem Laden sofort die Zeiterfassung starten
					await this.StartNewPage(new CStdZettelView_CreateNew(m_StdZettelDoc_CreateNew));
				}
				Navigation.RemovePage(this);
			}
		}
    }
}
