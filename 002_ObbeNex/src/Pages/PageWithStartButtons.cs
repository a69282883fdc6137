/*
 * Builds pages made of start views. PageWithStartButtons collects views in m_StartViews and shows
 * them in a vertical stack inside a scroll view. PageWithStartButtonsMainHelper sends the helper's
 * callbacks back to the owning page: separator height, resource lookup, margins and adding views.
 * AddContent clears the list, adds a leading spacer, lets the subclass fill the list in
 * AddStartViews, and then builds the layout. Because the list is cleared on every call,
 * AddStartViews must add all of its views again each time. CFlatStartButtonAction pairs an image
 * source with an action.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using System.Runtime.CompilerServices;
using ObbeNex.Controls;
using ObbeNex.App;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using ObbeNex.HTMLDateien;
using ObbeNex.PDF;

namespace ObbeNex.Pages
{
    public class CFlatStartButtonAction
    {
        public ImageSource m_ImgSrc;
        public System.Action m_Action;
        public CFlatStartButtonAction(ImageSource _ImgSrc, System.Action _Action)
        {
            m_ImgSrc = _ImgSrc;
            m_Action = _Action;
        }
    }

    /// <summary>
    /// Every override forwards to m_Parent, so subclasses change the helper's behaviour by
    /// overriding the page's virtual methods rather than the helper.
    /// </summary>
    public class PageWithStartButtonsMainHelper : PageWithStartButtonsHelper
    {
        PageWithStartButtons m_Parent;

        internal PageWithStartButtonsMainHelper(PageWithStartButtons _Parent)
        {
            m_Parent = _Parent;
        }

        public override int GetSeparatorHeight()
        {
            return m_Parent.GetSeparatorHeight();
        }

        public override string GetResName(string IconID)
        {
            return m_Parent.GetResName(IconID);
        }

        public override Assembly GetResAssembly()
        {
            return m_Parent.GetResAssembly();
        }

        /// <summary>
        /// This writes straight into the page's internal list, which is how views added through the
        /// helper end up in the layout built by AddContentViews.
        /// </summary>
        public override void AddToStartViews(View vw)
        {
            m_Parent.m_StartViews.Add(vw);
        }
        /// <summary>
        /// Returns the most recently added view, or null while the list is still empty.
        /// </summary>
        public override IView GetLastStartViews()
        {
            if (m_Parent.m_StartViews.Count == 0)
                return null;
            return m_Parent.m_StartViews[m_Parent.m_StartViews.Count - 1];
        }

        public override void InitMargin(View vw)
        {
            m_Parent.InitMargin(vw);
        }
    }

    public abstract class PageWithStartButtons : PageBaseWithProgress
    {
        public PageWithStartButtonsMainHelper m_StartbuttonsHelper;
        protected abstract void AddStartViews();

        /// <summary>
        /// Holds the start views in display order; it is cleared and refilled on each AddContent.
        /// </summary>
        internal List<View> m_StartViews = new List<View>();

        public PageWithStartButtons()
        {
            m_StartbuttonsHelper = new PageWithStartButtonsMainHelper(this);
        }

        public virtual int GetSeparatorHeight()
        {
            return 1;
        }

        public virtual void InitMargin(View vw)
        {
            // The default margin is 4 on every side; the helper reaches it through its InitMargin
            // override.
            vw.Margin = new Thickness(4, 4, 4, 4);
        }

        public virtual int GetButtonListSpacing()
        {
            return PageWithStartButtonsHelper.DefaultButtonAbstand;
        }

        protected virtual void AddContentViews(CStackLayout Parent)
        {
            // arrange the buttons vertically
            var stackStartViews = new CStackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = MFColors.m_ColorWindowBackground
            };
            // Spacing between the start views comes from GetButtonListSpacing, which defaults to
            // the helper's DefaultButtonAbstand constant.
            stackStartViews.Spacing = GetButtonListSpacing();

            // Add each button to the stack
            foreach (View vw in m_StartViews)
                stackStartViews.Add(vw);

            // ScrollView so that when there are many buttons on a small device, they can be scrolled
            var scrollView = new CScrollView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = Microsoft.Maui.ScrollOrientation.Vertical,
                Content = stackStartViews.GetMainView(),
                BackgroundColor = MFColors.m_ColorWindowBackground
            };

            Parent.Add(scrollView);
        }

        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            // Order matters: the list is cleared, the spacer and the subclass's views are added,
            // and only then is the layout built from the filled list.
            m_StartViews.Clear();

            m_StartbuttonsHelper.AddStartAbstand();
            AddStartViews();
            AddContentViews(Parent);
        }

        /// <summary>
        /// The reader is captured and used only when the button is pressed, when ShowHtmlHilfe
        /// displays it.
        /// </summary>
        public void AddHtmlViewer(string MenuText, CBaseResourceStringReader HtmlReader)
        {
            m_StartbuttonsHelper.AddFlatStartButton(MenuText, () =>
            {
                ShowHtmlHilfe(HtmlReader);
            });
        }

        /// <summary>
        /// The PDF resource is opened only when the button is pressed, through ShowEmbeddedPDF with
        /// this page as its parent.
        /// </summary>
        public void AddPDFViewer(string MenuText, CBaseResourceStreamReader StreamReader)
        {
            m_StartbuttonsHelper.AddFlatStartButton(MenuText, () =>
            {
                CPDFViewerHelper.ShowEmbeddedPDF(this, StreamReader);
            });
        }

        /// <summary>
        /// By default there is an empty resource name and no assembly; subclasses override both to
        /// resolve IconID values passed to AddStartButton.
        /// </summary>
        public virtual string GetResName(string IconID)
        {
            return "";
        }

        public virtual Assembly GetResAssembly()
        {
            return null;
        }

        /// <summary>
        /// These Add* wrappers forward to m_StartbuttonsHelper, so subclasses can build their views
        /// in AddStartViews without touching the helper directly.
        /// </summary>
        public void AddSeparator()
        {
            m_StartbuttonsHelper.AddSeparator();
        }

        public CLabel AddStartTextBold(string Text)
        {
            return m_StartbuttonsHelper.AddStartTextBold(Text);
        }

        public CLabel AddStartTextNormal(string Text)
        {
            return m_StartbuttonsHelper.AddStartTextNormal(Text);
        }

        /// <summary>
        /// IconID defaults to null and is passed unchanged to the helper, which has GetResName and
        /// GetResAssembly available for resolving it.
        /// </summary>
        public CStartButton AddStartButton(string Bezeichnung, T_StartAction StartAction, string IconID = null)
        {
            return m_StartbuttonsHelper.AddStartButton(Bezeichnung, StartAction, IconID);
        }

        public void AddStartAbstand()
        {
            m_StartbuttonsHelper.AddStartAbstand();
        }

        public void AddStartView(View vw)
        {
            m_StartbuttonsHelper.AddStartView(vw);
        }
    }
}
