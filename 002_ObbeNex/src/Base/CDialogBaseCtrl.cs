/*
 * Base for dialog contents. Subclasses fill a vertical stack layout through Add, and GetMainView
 * returns that stack, wrapped in a scroll view when requested and in a titled frame when
 * m_bShowTitleInFrame is set. The virtual methods are overridable hooks for button presence,
 * asynchronous checks before cancel or OK, and OnShow/OnClose notifications; the defaults allow
 * closing and otherwise do nothing.
 */
using System;
using System.Threading.Tasks;

namespace ObbeNex.Base
{
    public class CDialogBaseCtrl
    {
        public String m_Title;
        public bool m_bShowTitleInFrame;
        protected Controls.CScrollView m_ScrollParent;
        protected Controls.CStackLayout m_ContentStackLayout;
        public CDialogVerwaltung m_DialogVerwaltung = null;
        private Controls.CFrame m_LabelFrameContent = null;

        public CDialogBaseCtrl(string _Title, bool bEmbedInCScrollView = true)
        {
            m_Title = _Title;
            m_ContentStackLayout = new Controls.CStackLayout { Orientation = Microsoft.Maui.Controls.StackOrientation.Vertical, BackgroundColor = MFColors.m_ColorWindowBackground, VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand };
            // When the scroll view is skipped, m_ScrollParent stays null and GetMainView returns
            // the stack itself.
            if (bEmbedInCScrollView)
            {
                m_ScrollParent = new Controls.CScrollView { VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand, Orientation = Microsoft.Maui.ScrollOrientation.Vertical, Content = m_ContentStackLayout.GetMainView(), BackgroundColor = MFColors.m_ColorWindowBackground };
            }
        }

        public virtual bool HasCancelButton()
        {
            return true;
        }

        public virtual bool HasOKButton()
        {
            return true;
        }

        /// <summary>
        /// Both close checks complete at once with an OK result. Overrides can return a failed
        /// CSuccessResult instead, as CDialogBaseCtrl_OnOffBase does when its data check fails.
        /// </summary>
        public virtual Task<CSuccessResult> CanCancelDialog()
        {
            return Task.FromResult<CSuccessResult>(CSuccessResult.OK());
        }

        public virtual Task<CSuccessResult> CanCloseDialogWithOK()
        {
            return Task.FromResult<CSuccessResult>(CSuccessResult.OK());
        }


        public virtual void Clear()
        {
            m_ContentStackLayout.Clear();
        }
        public void Add(Microsoft.Maui.Controls.View vw)
        {
            m_ContentStackLayout.Add(vw);
        }
        public Controls.CStackLayout GetMainContent()
        {
            return m_ContentStackLayout;
        }

        public Microsoft.Maui.Controls.View GetMainContentView()
        {
            return GetMainContent().GetMainView();
        }

        /// <summary>
        /// The frame is built once and cached, so only the view passed on the first call is
        /// embedded; later calls return the same frame whatever view they pass.
        /// </summary>
        public Controls.CFrame GetLabelFrameContent(Microsoft.Maui.Controls.View vw)
        {
            if (m_LabelFrameContent == null)
            {
                var TitleViw = CCommon.CreateTextLabel(m_Title);

                Controls.CStackLayout StackLayoutWarning = new Controls.CStackLayout { VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand, Orientation = Microsoft.Maui.Controls.StackOrientation.Vertical };
                StackLayoutWarning.Add(TitleViw, vw);

                m_LabelFrameContent = new ObbeNex.Controls.CFrame { Content = StackLayoutWarning.GetMainView(), BorderColor = MFColors.m_MFBlau, BackgroundColor = MFColors.m_ColorWindowBackground, CornerRadius = 5, Padding = 5 };

            }
            return m_LabelFrameContent;
        }

        public virtual Microsoft.Maui.Controls.View GetMainView()
        {
            // The scroll view already holds the stack as its content, so only the outer of the two
            // is returned.
            var vwContent = (m_ScrollParent != null) ? (Microsoft.Maui.Controls.View)m_ScrollParent : GetMainContent().GetMainView();

            // m_bShowTitleInFrame stays false unless a caller sets it, so by default the content
            // comes back without the title frame.
            if (!m_bShowTitleInFrame)
            {
                return vwContent;
            }

            return GetLabelFrameContent(vwContent);
        }

        public virtual void OnClose()
        {

        }

        public virtual void OnShow()
        {

        }

    }

}
