/*
 * Base for wizard steps whose page content is a tab header control. The control is created lazily
 * on first access to m_TabHeaderCtrl, and the subclass supplies the tabs and initial tab through
 * AddTabs. The same tab list is later told when the wizard restarts in endless mode.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
namespace ObbeNex.AssistentBase
{
    public abstract class CAssistentSchritt_MitTabs : CAssistentSchritt
    {
        protected CTabHeaderCtrl _TabHeaderCtrl;
        /// <summary>
        /// The first read calls CreateTabCtrl, so m_TabArray stays empty until AddContent or
        /// another caller reads this property.
        /// </summary>
        protected CTabHeaderCtrl m_TabHeaderCtrl
        {
            get
            {
                if (_TabHeaderCtrl == null)
                {
                    _TabHeaderCtrl = CreateTabCtrl();
                }
                return _TabHeaderCtrl;
            }
            set
            {
                _TabHeaderCtrl = value;
            }
        }
        protected T_ShowTabAs m_ShowTab = T_ShowTabAs.Text;

        List<CTabHeaderCtrlItem> m_TabArray = new List<CTabHeaderCtrlItem>();
        public CAssistentSchritt_MitTabs(CAssistentMainPage _Parent, string _Kurzbezeichnung) : base(_Parent, _Kurzbezeichnung)
        {
        }
        protected abstract CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array);

        protected CTabHeaderCtrl CreateTabCtrl()
        {
            m_TabArray = new List<CTabHeaderCtrlItem>();
            CTabHeaderCtrlItem InitialTab = AddTabs(m_TabArray);
            // The initializer overwrites the display mode passed to the constructor with
            // m_ShowTab, so subclasses must set m_ShowTab before the first access.
            return new CTabHeaderCtrl(m_TabArray, InitialTab, m_Parent, T_ShowTabAs.Text) { m_ShowTab = m_ShowTab };
        }
        public override void OnFirstEnterPage()
        {
            base.OnFirstEnterPage();
        }
        public override void AddContent(bool bIsHorizontal, CStackLayout Parent)
        {
            View HeaderView = m_TabHeaderCtrl.GetMainView();
            Parent.Add(HeaderView);
        }
        public override void OnRestartEndlessMode()
        {
            base.OnRestartEndlessMode();
            // Tabs are notified only if the control was already created; before that m_TabArray is
            // empty.
            foreach (CTabHeaderCtrlItem tab in m_TabArray)
            {
                tab.OnRestartAssistentEndlessMode();
            }
        }

    }
}
