/*
 * Framework for dialogs whose tabs each validate their own data. CDialogSuccessResult pairs a
 * success result with a has-data flag. CTabbedDialogBaseView collects tabs from a subclass and
 * keeps the selected tab across rebuilds. On OK it validates each tab that needs data and jumps to
 * the first one that fails, and its OK/Cancel helper routes cancel-after-change back to the view.
 * The assistant-mode classes reuse the same tabs as wizard steps: each step is checked when it is
 * left, and the subclass update runs when the wizard finishes.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObbeNex.Pages
{
    public class CDialogSuccessResult
    {
        public CSuccessResult m_SuccessResult;
        public bool m_bHasData;

        private CDialogSuccessResult(bool _bHasData, CSuccessResult _SuccessResult)
        {
            m_bHasData = _bHasData;
            m_SuccessResult = _SuccessResult;
        }

        /// <summary>
        /// A null result passes null on to CSuccessResult.Success instead of being dereferenced.
        /// </summary>
        public static bool Success(CDialogSuccessResult DialogSuccessResult)
        {
            return CSuccessResult.Success(DialogSuccessResult?.m_SuccessResult);
        }

        /// <summary>
        /// Defaults are has-data true and an empty message, while a result made by Fehler always
        /// has has-data false.
        /// </summary>
        public static CDialogSuccessResult OK(bool _bHasData = true, string strSuccessMessage = "")
        {
            return new CDialogSuccessResult(_bHasData, CSuccessResult.OK(strSuccessMessage));
        }

        public static CDialogSuccessResult OK(string strSuccessMessage)
        {
            return new CDialogSuccessResult(true, CSuccessResult.OK(strSuccessMessage));
        }

        public static CDialogSuccessResult Fehler(string strFehlermeldung)
        {
            return new CDialogSuccessResult(false, CSuccessResult.Fehler(strFehlermeldung));
        }

        /// <summary>
        /// Appends only for a non-null, successful result; null or failed results leave the string
        /// unchanged. For example, messages A then B are joined by CCommon.Concat with a newline
        /// separator.
        /// </summary>
        public static void AddToOKMessages(CDialogSuccessResult DialogSuccessResult, ref string strOKMessages)
        {
            if (DialogSuccessResult == null)
                return;
            if (DialogSuccessResult.m_SuccessResult == null)
                return;
            if (!DialogSuccessResult.m_SuccessResult.bSuccess)
                return;
            strOKMessages = CCommon.Concat("\n", strOKMessages, DialogSuccessResult.m_SuccessResult.SuccessMeldung);
        }
    }

    /// <summary>
    /// Forwards the helper's cancel-after-modification hook to the view so subclasses can undo
    /// their changes.
    /// </summary>
    public class TabbedDialogBaseView_OkCancelHelper : PageOkCancelHelper
    {
        private CTabbedDialogBaseView m_TabbedDialogBaseView;
        
        public TabbedDialogBaseView_OkCancelHelper(CTabbedDialogBaseView _Parent, T_OnUpdateDataFct _OnUpdateDataFct) : base(_Parent, _OnUpdateDataFct)
        {
            m_TabbedDialogBaseView = _Parent;
        }

        protected override void OnCancelAfterModified()
        {
            m_TabbedDialogBaseView.OnCancelAfterModified();
        }
    }

    public abstract class CTabbedDialogBaseView : DocView.CView_TabBase
    {
        public TabbedDialogBaseView_OkCancelHelper m_OkCancelHelper;

        protected abstract ITabbedDialogBaseTab AddTabs(IList<ITabbedDialogBaseTab> Array);

        //Merker für OK durchtabben, bzw bei CurTAb reset Case
        private List<ITabbedDialogBaseTab> m_Tabs = new List<ITabbedDialogBaseTab>();

        public CTabbedDialogBaseView(DocView.CDocument _Doc) : base(_Doc)
        {
            this.m_OkCancelHelper = new TabbedDialogBaseView_OkCancelHelper(this, OnUpdateData);
            this.m_bHasShortcutPageSchliessen = false;  //Wir haben Ok und Abbrechen Button unten.
        }

        public virtual void OnCancelAfterModified()
        {
        }

        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            // Captured before rebuilding so the previously selected tab can be found again among
            // the new tab items.
            CTabHeaderCtrlItem CurTab = m_TabHeaderCtrl?.m_CurTab;

            m_Tabs.Clear();
            ITabbedDialogBaseTab DefaultTab = AddTabs(m_Tabs);
            foreach(ITabbedDialogBaseTab Tab in m_Tabs)
                Array.Add(Tab.GetTab());
            // Order of preference: the equivalent of the old current tab, then the subclass's
            // default tab, then null.
            CTabHeaderCtrlItem NewDefaultTab = GetEquivalentTab(CurTab, Array);
            if (NewDefaultTab != null)
                return NewDefaultTab;
            if (DefaultTab == null)
                return null;
            return DefaultTab.GetTab();
        }

        /// <summary>
        /// Tabs are checked in the order AddTabs added them, and tabs whose NeedData is false are
        /// skipped.
        /// </summary>
        protected virtual Task<CSuccessResult> OnUpdateData()
        {
            string strOKMessages = "";
            foreach(ITabbedDialogBaseTab Tab in m_Tabs)
            {
                if (!Tab.NeedData())
                    continue;
                CDialogSuccessResult DialogSuccessResult = Tab.HasData();
                if (!CDialogSuccessResult.Success(DialogSuccessResult))
                {
                    // The first failing tab is brought to the front and its result is returned at
                    // once, so later tabs are neither validated nor add messages.
                    GotoTab(Tab.GetTab());
                    return Task.FromResult(DialogSuccessResult.m_SuccessResult);
                }
                CDialogSuccessResult.AddToOKMessages(DialogSuccessResult, ref strOKMessages);
            }
            // If every checked tab passes, their success messages are returned together; two tabs
            // with messages give both, separated by a newline.
            return Task.FromResult(CSuccessResult.OK(strOKMessages));
        }
    }

    public abstract class CTabbedDialogBaseView_AssistentMode : AssistentBase.CAssistentMainPage
    {
        protected abstract void GetTabs(IList<ITabbedDialogBaseTab> Array);
        protected abstract Task<CSuccessResult> OnUpdateData();

        public CTabbedDialogBaseView_AssistentMode() : base()
        {
        }

        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            // Steps are built only while the list is empty, so re-adding content doesn't create
            // duplicate steps.
            if (m_Schritte.Count == 0)
            {
                List<ITabbedDialogBaseTab> Tabs = new List<ITabbedDialogBaseTab>();
                GetTabs(Tabs);
                foreach (ITabbedDialogBaseTab Tab in Tabs)
                {
                    CTabbedDialogBaseView_AssistentSchritt Schritt = new CTabbedDialogBaseView_AssistentSchritt(this, Tab);
                    m_Schritte.Add(Schritt);
                }
            }
            base.AddContent(bIsHoriz, Parent);
        }

        protected override CSuccessResult OnDoneAssistent_CanBlock()
        {
            // Blocks on the async update so the synchronous completion hook can return its result.
            Task<CSuccessResult> TaskGetResult = OnUpdateData();
            TaskGetResult.Wait();
            return TaskGetResult.Result;
        }
    }

    public class CTabbedDialogBaseView_AssistentSchritt : AssistentBase.CAssistentSchritt_MitTabs
    {
        private ITabbedDialogBaseTab m_Tab;

        /// <summary>
        /// The step's title comes from the tab's header item.
        /// </summary>
        public CTabbedDialogBaseView_AssistentSchritt(CTabbedDialogBaseView_AssistentMode _Parent, ITabbedDialogBaseTab _Tab) : base(_Parent, _Tab.GetTab().m_Title)
        {
            m_Tab = _Tab;
        }

        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            CTabHeaderCtrlItem Tab =m_Tab.GetTab();
            Array.Add(Tab);
            return Tab;
        }

        public override Task<CSuccessResult> CanLeave()
        {
            // A tab that needs no data can always be left; otherwise a failed HasData result
            // blocks leaving and is returned.
            if (m_Tab.NeedData())
            {
                CDialogSuccessResult SuccessResult_Speichern = m_Tab.HasData();
                if (!CDialogSuccessResult.Success(SuccessResult_Speichern))
                    return Task.FromResult(SuccessResult_Speichern.m_SuccessResult);
            }
            return Task.FromResult(CSuccessResult.OK(null));
        }

        public override bool IsVisible()
        {
            // Step visibility mirrors the visibility of the tab header item.
            return m_Tab.GetTab().IsVisible();
        }

        public override void OnReEnter()
        {
            base.OnReEnter();
            m_TabHeaderCtrl.ReEnterTab();
        }
    }
}
