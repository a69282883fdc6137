/*
 * Extends the toolbar into a three-column grid: the inherited shortcuts on the left, a vertical
 * center stack that takes the remaining width, and on the right a bell icon and a menu button
 * followed by any right shortcuts. The grid, not the base scroll view, is the view returned. The
 * menu button calls the parent page's menu handler and the bell opens an information page, and
 * both start hidden. The bell shows only when the menu option is on and the page and platform
 * report either notifications switched off or battery optimization switched on; UpdateMainIcons
 * re-evaluates this.
 */
using ObbeNex.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex.Pages;

namespace ObbeNex.Base
{
    public class CToolbarWithMenu : CToolbar
    {
        protected CGrid m_MainContainer;
        protected CStackLayout m_CenterContainer;
        protected CShortcutImage m_MenuButton;
        protected CShortcutImage m_WichtigeInformationAnAnwenderIcon;
        protected CStackLayout m_RightShortcutContainer;
        protected PageBaseWithProgress m_Parent;
        private bool _bHasMenuOption = false;
        public bool m_bHasMenuOption { 
            get  { return _bHasMenuOption; }
            // Setting this shows or hides the menu button and also recomputes the bell, because
            // the bell's visibility depends on this flag.
            set
            {
                _bHasMenuOption = value;
                m_MenuButton.IsVisible = _bHasMenuOption;
                UpdateMainIcons();
            }
        }
        public CToolbarWithMenu(PageBaseWithProgress _Parent)
        {
            m_Parent = _Parent;

            m_MenuButton = CCommon.CreateShortcutImage("menu.png", (Command?)null);
            m_MenuButton.Command = new Command( () => { m_Parent.MenuButton_Clicked(); } );
            m_MenuButton.IsVisible = false;
            m_WichtigeInformationAnAnwenderIcon = CCommon.CreateShortcutImage("Glocke.png", (Command?)null);
            m_WichtigeInformationAnAnwenderIcon.Command = new Command(() => { m_Parent.StartNewPage(new CWichtigeInformationAnAnwenderView(_Parent)); });
            m_WichtigeInformationAnAnwenderIcon.IsVisible = false;

            m_RightShortcutContainer = new CStackLayout 
            { 
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = MFColors.m_MenuBk 
            };
            // Order matters here: the bell stands left of the menu button, and right shortcuts
            // added later go after both.
            m_RightShortcutContainer.Add(m_WichtigeInformationAnAnwenderIcon,
                                         m_MenuButton);

            m_CenterContainer = new CStackLayout();
            m_CenterContainer.Orientation = StackOrientation.Vertical;
            m_CenterContainer.BackgroundColor = MFColors.m_MenuBk;
            m_CenterContainer.HorizontalOptions = LayoutOptions.CenterAndExpand;
            m_CenterContainer.VerticalOptions = LayoutOptions.Fill;

            m_MainContainer = new CGrid();
            // The Auto columns size to the left and right containers, and the Star column gives
            // the center all the remaining width.
            m_MainContainer.RowDefinitions.Add(new RowDefinition{Height = GridLength.Auto});
            m_MainContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            m_MainContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            m_MainContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            m_MainContainer.BackgroundColor = MFColors.m_MenuBk;
            m_MainContainer.HorizontalOptions = LayoutOptions.FillAndExpand;

            m_MainContainer.Add(m_ShortcutContainer.GetMainView(), 0, 0);
            m_MainContainer.Add(m_CenterContainer.GetMainView(), 1, 0);
            m_MainContainer.Add(m_RightShortcutContainer.GetMainView(), 2, 0);
            
            m_ShortcutContainer.Margin = new Thickness(10, 0, 0, 0);
            m_RightShortcutContainer.Margin = new Thickness(0, 0, 10, 0);
        }
        public void UpdateMainIcons()
        {
            UpdateWichtigeInformationAnAnwenderIcon();
        }
        public void UpdateWichtigeInformationAnAnwenderIcon()
        {
            // This reads live page and platform state, so call it again after that state changes.
            // For example, with the menu on, battery optimization off and notifications on, the
            // bell stays hidden.
            m_WichtigeInformationAnAnwenderIcon.IsVisible = _bHasMenuOption &&
                (m_bZeigeInfoEnergieSparen || m_bZeigeInfoNotificationAusgeschaltet);
        }
        bool m_bZeigeInfoEnergieSparen
        {
            // All three must hold: the page wants the icon, the platform can report battery
            // optimization, and battery optimization is switched on.
            get { return m_Parent.ZeigeEnergieSparenIcon() && PlattformSpecific.CPlattformSpecific.HabeBatteryOptimizationInformation() && PlattformSpecific.CPlattformSpecific.BatteryOptimizationAngeschaltet(); }
        }
        bool m_bZeigeInfoNotificationAusgeschaltet
        {
            // The page check only tests for a non-null result. The platform must also be able to
            // report the notification state, and that state must be off.
            get { return m_Parent.ZeigeNotificationAusgeschaltetIcon() != null && PlattformSpecific.CPlattformSpecific.HabeNotificationInformation() && !PlattformSpecific.CPlattformSpecific.NotificationInformationAngeschaltet(); }
        }

        public virtual void SetBackgroundColor( Color Clr )
        {
            // Only the grid and the center stack change color. The left and right containers keep
            // their own background.
            m_MainContainer.BackgroundColor = Clr;
            m_CenterContainer.BackgroundColor = Clr;
        }
        public override View GetMainView()
        {
            return m_MainContainer;
        }
        public override void Clear()
        {
            m_ShortcutContainer.Clear();
            ClearRightShortcutContainer();
        }
        /// <summary>
        /// Clearing the right side re-adds the bell and the menu button, so both remain after
        /// Clear.
        /// </summary>
        public virtual void ClearRightShortcutContainer()
        {
            m_RightShortcutContainer.Clear();
            m_RightShortcutContainer.Add( m_WichtigeInformationAnAnwenderIcon,
                                          m_MenuButton );
        }
        public virtual void AddRightShortcut(View vw)
        {
            m_RightShortcutContainer.Add(vw);
        }
        public LabelButton AddRightShortcutTextButton(string Text)
        {
            LabelButton Btn = CreateShortcutTextButton(Text);
            AddRightShortcut(Btn);
            return Btn;
        }
        public CShortcutImage AddRightShortcutImageButton(string ImgRes, Action? cmd = null)
        {
            CShortcutImage Btn = CreateShortcutImageButton(ImgRes, cmd);
            AddRightShortcut(Btn);
            return Btn;
        }
    }
}
