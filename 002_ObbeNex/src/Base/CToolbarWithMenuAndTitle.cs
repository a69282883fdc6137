/*
 * Builds a toolbar whose center shows up to three stacked lines: the page title, a smaller
 * subtitle and a line naming the logged-in user. UpdateTitle pulls the texts from the parent page
 * and from the multi-user settings, then passes each through UpdateText, which hides a label whose
 * text is empty so only lines with content appear. The labels are created in the constructor,
 * which must run before UpdateTitle or any Update method, and they share the menu colors from
 * MFColors.
 */
using ObbeNex.Controls;

using View = Microsoft.Maui.Controls.View;

namespace ObbeNex.Base
{
    public class CToolbarWithMenuAndTitle : CToolbarWithMenu
    {
        public const int DefaultTitleFontSize = 20;

        protected CLabel m_PrgTitleCtrl;
        protected CLabel m_PrgSubTitleCtrl;
        protected CLabel m_MultiUserSubTitleCtrl;

        public CToolbarWithMenuAndTitle(Pages.PageBaseWithProgress _Parent)
            : base(_Parent)
        {
            m_Parent = _Parent;

            m_PrgTitleCtrl = CreateLabel();
            m_PrgSubTitleCtrl = CreateLabel();
            // Halves the size CreateLabel assigned, e.g. a title size of 20 gives a subtitle size
            // of 10.
            m_PrgSubTitleCtrl.FontSize *= 0.5;
            m_MultiUserSubTitleCtrl = CreateLabel();
            m_MultiUserSubTitleCtrl.FontSize = m_PrgSubTitleCtrl.FontSize;
            // Stays hidden until UpdateTitle supplies a non-empty user name.
            m_MultiUserSubTitleCtrl.IsVisible = false;

            m_CenterContainer.Spacing = 0;
            m_CenterContainer.Padding = 0;

            // The order of the Add calls sets the vertical order: title, subtitle, user line.
            m_CenterContainer.Add(m_PrgTitleCtrl);
            m_PrgTitleCtrl.Padding = new Microsoft.Maui.Thickness(0.0, 0.25 * CCommon.DefaultCtrlFontSize, 0.0, 0.0);
            m_CenterContainer.Add(m_PrgSubTitleCtrl);
            m_CenterContainer.Add(m_MultiUserSubTitleCtrl);
        }

        private CLabel CreateLabel()
        {
            // The "_" text is only a placeholder until UpdateTitle or one of the Update methods
            // sets the real text.
            CLabel lbl = CCommon.CreateLabel("_");
            lbl.FontSize = (double)CProgrammKonfigurationBase.GetAnzeigeGroesse(DefaultTitleFontSize);
            lbl.LineBreakMode = Microsoft.Maui.LineBreakMode.MiddleTruncation;
            lbl.BackgroundColor = MFColors.m_MenuBk;
            lbl.TextColor = MFColors.m_MenuBtnText;
            lbl.HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand;
            lbl.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Fill;
            lbl.HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center;

            return lbl;
        }

        /// <summary>
        /// Strips strEnd once from the end of str when present, e.g. "Meier (A)" with " (A)"
        /// becomes "Meier"; any other string stays unchanged.
        /// </summary>
        private static void RemoveEnd(ref string str, string strEnd)
        {
            if (str.EndsWith(strEnd))
            {
                str = StringExtensions.Left(str, str.Length - strEnd.Length);
            }
        }

        public void UpdateTitle()
        {
            string Title = m_Parent.GetPageTitle();
            string SubTitle = m_Parent.GetPageSubTitle();
            string UserName = "";
            if (CMultiUserOptions.m_bEnabled)
            {
                if (!CMultiUserOptions.NeedEnterNewPassword())
                {
                    if (!string.IsNullOrEmpty(CMultiUserOptions.m_RealUserNameLoggedIn))
                    {
                        UserName = CMultiUserOptions.m_RealUserNameLoggedIn;
                        // The suffixes are removed in this order, so "Meier (M) (A)" ends as
                        // "Meier".
                        RemoveEnd(ref UserName, " (A)");
                        RemoveEnd(ref UserName, " (M)");
                        // A name that consisted only of a suffix is now empty, gets no prefix and
                        // leaves the user line hidden.
                        if (!string.IsNullOrEmpty(UserName))
                        {
                            UserName = "Benutzer: " + UserName;
                        }
                    }
                }
            }

            UpdateMainTitle(Title);
            UpdateSubTitle(SubTitle);
            UpdateMultiUserSubTitle(UserName);
            UpdateMainIcons();
        }

        public void UpdateMainTitle(string Title)
        {
            UpdateText(m_PrgTitleCtrl, Title);
        }
        public void UpdateSubTitle(string Title)
        {
            UpdateText(m_PrgSubTitleCtrl, Title);
        }
        public void UpdateMultiUserSubTitle(string Title)
        {
            UpdateText(m_MultiUserSubTitleCtrl, Title);
        }
        static private void UpdateText(CLabel lbl, string Text)
        {
            // Hidden labels drop out of the center layout, so a missing subtitle leaves no empty
            // row.
            lbl.IsVisible = !string.IsNullOrEmpty(Text);
            lbl.Text = Text;
        }


        public CLabel GetUeberschriftLabel()
        {
            return m_PrgTitleCtrl;
        }

        public override void SetBackgroundColor(Microsoft.Maui.Graphics.Color Clr)
        {
            base.SetBackgroundColor(Clr);
            // Only the title label follows the new color; the subtitle and user labels keep
            // MFColors.m_MenuBk.
            m_PrgTitleCtrl.BackgroundColor = Clr;
        }
    }
}
