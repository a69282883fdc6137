/*
 * Base for wizard steps built from dialog frames in a scroll view. FirstEnterPageBkProcessing
 * loads the optional help texts from GetHelp synchronously and stops at the first failed load.
 * OnFirstEnterPage then stacks the subclass frames from GetContentList, followed by one text frame
 * per help entry, or a single error frame if loading failed. AddContent adds the scroll view and
 * calls UpdateControls.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace ObbeNex.AssistentBase
{
	public abstract class CAssistentSchritt_BaseDialog : CAssistentSchritt
	{
		CDlgHelpReader[] m_HelpArray;
		/// <summary>
		/// Result of the last LadeDaten call; after a failure it holds that failing result.
		/// </summary>
		CSuccessResult m_HelpArray_ReadSuccess;
		protected abstract void GetContentList(List<CDialogFrame> content);

		CScrollView m_ScrollView;
		Dictionary<CDlgHelpReader, CDialogFrame> m_HelpFrames = new Dictionary<CDlgHelpReader, CDialogFrame>();
		public CAssistentSchritt_BaseDialog(CAssistentMainPage _Parent, string _Name) : base(_Parent, _Name)
		{
		}

		protected void SetHelpVisibility(CDlgHelpReader Help, bool bIsVisible)
		{
			// Only help frames created in the successful load path are registered, so any other
			// Help asserts.
			if (m_HelpFrames.TryGetValue(Help, out CDialogFrame entry))
			{
				entry.IsVisible = bIsVisible;
			}
			else
			{
				CObject.ASSERT(false);
			}
		}
		public override void OnFirstEnterPage()
		{
			base.OnFirstEnterPage();
			List<CDialogFrame> contentList = new List<CDialogFrame>();
			GetContentList(contentList);
			// m_HelpArray is null when GetHelp returned null or the background step has not run;
			// no help frames are added then.
			if (m_HelpArray != null)
			{
				if (CSuccessResult.Success(m_HelpArray_ReadSuccess))
				{
					foreach (CDlgHelpReader h in m_HelpArray)
					{
						CDialogFrame_SimpleText child = new CDialogFrame_SimpleText(h.m_Title, h.GetText(m_HelpArray_ReadSuccess));
						m_HelpFrames[h] = child;
						contentList.Add(child);
					}
				}
				else
				{
					contentList.Add(new CDialogFrame_SimpleText("Fehler", "Hilfetext konnte nicht geladen werden.\n" + CSuccessResult.GetFehlermeldung(m_HelpArray_ReadSuccess)));
				}
			}
			CNewGrid grid = new CNewGrid();
			grid.AddColumnDefinition(GridLength.Star);
			// One star column and one auto-sized row per frame puts the frames in list order; for
			// example, three frames fill rows 0 to 2.
			for (int i = 0; i < contentList.Count; i++)
			{
				grid.AddRowDefinition(GridLength.Auto);
				View view = contentList[i].CreateMainView();
				grid.Add(view, 0, i);
			}
			m_ScrollView = new CScrollView()
			{
				Content = grid
			};
		}
		protected virtual void UpdateControls()
		{
		}
		protected virtual CDlgHelpReader[] GetHelp() { return null; }

		public override void AddContent(bool bIsHorizontal, CStackLayout Parent)
		{
			Parent.Add(m_ScrollView);
			UpdateControls();
		}

		public override bool NeedsFirstEnterPageBkProcessing()
		{
			if (base.NeedsFirstEnterPageBkProcessing()) return true;
			// Background work is requested only while help exists but has not yet been fetched.
			return m_HelpArray == null && GetHelp() != null;
		}
		public override void FirstEnterPageBkProcessing()
		{
			base.FirstEnterPageBkProcessing();

			if (m_HelpArray == null)
			{
				m_HelpArray = GetHelp();
				if (m_HelpArray != null)
				{
					foreach (CDlgHelpReader h in m_HelpArray)
					{

						var task = h.LadeDaten();
						// Each load blocks this background call until it finishes, so the help is
						// complete before OnFirstEnterPage reads it.
						task.Wait();
						m_HelpArray_ReadSuccess = task.Result;
						if (!CSuccessResult.Success(m_HelpArray_ReadSuccess)) break;
					}
				}
			}
		}

	}
}
