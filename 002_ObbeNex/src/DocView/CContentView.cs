/*
 * A page showing a grid of frames: subclasses add CFrameContent items in GetFrameContentList, and
 * AddContent places them in a CFrameContentGrid with an inset background.
 */
namespace ObbeNex.DocView
{
    public class CContentView : CBaseView
    {
        public CContentView()
        {
        }

        /// <summary>
        /// The default adds nothing, which gives an empty grid.
        /// </summary>
        protected virtual void GetFrameContentList(List<CFrameContent> content)
        {
        }

        Controls.CFrameContentGrid m_FrameContentGrid;

        protected override void AddContent(bool bIsHoriz, Controls.CStackLayout Parent)
        {
            List<CFrameContent> content = new List<CFrameContent>();
            GetFrameContentList(content);

            bool bInsetBackground = true;
            m_FrameContentGrid = new Controls.CFrameContentGrid(this, content, bInsetBackground);
            Parent.Add(m_FrameContentGrid.GetMainView());
        }

    }
}
