using ObbeNex.Base;

namespace ObbeNex.Controls
{
	/// <summary>
	/// One tab of a CTabHeaderCtrl: title and optional icon for the header, and the content view
	/// in m_Content. The control calls the hooks in the order of a wizard step: OnFirstEnterPage on
	/// the first visit (then InitDataBk off the UI thread if NeedsDataProcessingInBackground, then
	/// UpdateUI), OnReEnter on later visits (or InitDataBk and UpdateUI if
	/// NeedsDataProcessingInBackground_ReEnterTab), and OnShow after every visit.
	/// </summary>
	public class CTabHeaderCtrlItem
	{
		public string m_Title;
		public string m_IconID;
		public View m_Content;

		/// <summary>
		/// True until the first visit; OnFirstEnterPage clears it.
		/// </summary>
		public bool m_bFirstEnterPage = true;

		public CTabHeaderCtrlItem(string _Title, string _IconID = null)
		{
			m_Title = _Title;
			m_IconID = _IconID;
		}

		/// <summary>
		/// Overrides must call the base method, or the first-visit work runs again on the next
		/// visit.
		/// </summary>
		public virtual void OnFirstEnterPage()
		{
			m_bFirstEnterPage = false;
		}

		public virtual bool NeedsDataProcessingInBackground()
		{
			return false;
		}

		public virtual bool NeedsDataProcessingInBackground_ReEnterTab()
		{
			return false;
		}

		/// <summary>
		/// Runs on a worker thread and must not touch views.
		/// </summary>
		public virtual void InitDataBk()
		{
		}

		public virtual void UpdateUI()
		{
		}

		public virtual void OnReEnter()
		{
		}

		/// <summary>
		/// Called after every visit, once the content is shown.
		/// </summary>
		public virtual void OnShow()
		{
		}

		/// <summary>
		/// Called when the page rebuilds its content while this tab is the current one.
		/// </summary>
		public virtual void OnReload()
		{
		}

		/// <summary>
		/// Hidden tabs get no header button and are skipped as wizard steps.
		/// </summary>
		public virtual bool IsVisible()
		{
			return true;
		}

		public virtual View GetFocusViewOnAppearing()
		{
			return null;
		}

		/// <summary>
		/// Called before the content is added when the tab is shown inside a wizard step.
		/// </summary>
		public virtual void PrepareAddContentToAssistent()
		{
		}

		/// <summary>
		/// Adds the tab's view to the content area; overrides may add more views around it.
		/// </summary>
		public virtual void AddTabContent(CStackLayout m_Main)
		{
			View vw = GetMainView();
			if (vw != null)
			{
				LoeseVonParent(vw);
				m_Main.Add(vw);
			}
		}

		public virtual void OnRestartAssistentEndlessMode()
		{
		}

		protected virtual View GetMainView()
		{
			return m_Content;
		}

		/// <summary>
		/// A view can sit in one layout only, so it is taken out of the layout that showed it
		/// before (an earlier build of the same tab).
		/// </summary>
		internal static void LoeseVonParent(View vw)
		{
			if (vw.Parent is Layout ParentLayout)
			{
				ParentLayout.Children.Remove(vw);
			}
			else if (vw.Parent is Microsoft.Maui.Controls.Compatibility.Layout<View> ParentAltesLayout)
			{
				ParentAltesLayout.Children.Remove(vw);
			}
			else if (vw.Parent is ContentView ParentContentView)
			{
				ParentContentView.Content = null;
			}
			else if (vw.Parent is ScrollView ParentScrollView)
			{
				ParentScrollView.Content = null;
			}
		}
	}
}
