using ObbeNex.DocView;
using ObbeNex.Pages;

namespace ObbeNex.Controls
{
	/// <summary>
	/// Tab that shows the frames from GetFrameContentList one below the other in a scrollable
	/// grid. The frames are built anew by UpdateContent: on the first visit (in UpdateUI), on every
	/// later visit, and whenever a subclass calls it after a change. Frames get OnShow when the tab
	/// is shown and OnHide when they are replaced.
	/// </summary>
	public abstract class CTabHeaderCtrlItem_FrameContentList : CTabHeaderCtrlItem
	{
		public PageBaseWithProgress m_ParentContentPage;
		public List<CFrameContent> m_ContentList = new List<CFrameContent>();
		private CFrameContentGrid m_FrameContentGrid;

		public CTabHeaderCtrlItem_FrameContentList(PageBaseWithProgress _ParentContentPage, string _Title, string _IconID = null) : base(_Title, _IconID)
		{
			m_ParentContentPage = _ParentContentPage;
		}

		protected abstract void GetFrameContentList(List<CFrameContent> content);

		/// <summary>
		/// Asks the subclass for its frames again and shows them; the grid itself is kept.
		/// </summary>
		public void UpdateContent()
		{
			foreach (CFrameContent Frame in m_ContentList)
			{
				Frame.OnHide();
			}
			List<CFrameContent> NewContent = new List<CFrameContent>();
			GetFrameContentList(NewContent);
			m_ContentList = NewContent;
			if (m_FrameContentGrid == null)
			{
				m_FrameContentGrid = new CFrameContentGrid(m_ParentContentPage, m_ContentList);
			}
			else
			{
				m_FrameContentGrid.UpdateContent(m_ContentList);
			}
			m_Content = m_FrameContentGrid.GetMainView();
		}

		public override void UpdateUI()
		{
			base.UpdateUI();
			UpdateContent();
		}

		public override void OnShow()
		{
			base.OnShow();
			foreach (CFrameContent Frame in m_ContentList)
			{
				Frame.OnShow();
			}
		}

		public override void OnReEnter()
		{
			base.OnReEnter();
			UpdateContent();
		}
	}
}
