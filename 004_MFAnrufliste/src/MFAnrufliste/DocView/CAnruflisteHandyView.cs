/*
 * Shows the handy call list as a tabbed page over a CAnruflisteHandyDoc. Loading opens the saved
 * document if it exists, and each appearance then starts a call-log refresh. Data display is held
 * back until a refresh has finished. After that, the page fires any pending start handler, shows
 * the data and toasts a customer-lookup warning once. CAktualisierungAnruflisteDirect routes the
 * base page's direct-refresh action to that same refresh.
 */
using MFAnrufliste.Base;
using MFAnrufliste.Pages;
using MFAnrufliste.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MFAnrufliste.DocView
{
    internal class CAktualisierungAnruflisteDirect : IAktualisierungDirect
    {
        public Task Starten(PageBaseWithProgress _Parent, bool _bResetAll, bool _bIgnoreMeteredOderAusgeschaltet)
        {
            // The reset flag is forwarded to the view's refresh; the third argument plays no part
            // here.
            return (_Parent as CAnruflisteHandyView).UpdateFromCallLog(_bResetAll);
        }

        public bool KannAktualisieren()
        {
            return true;
        }

        public void GetCount(out int CountGesamt, out int CountMetered, out int CountgenerellAusgeschaltet)
        {
            // Reports one refresh target that is never metered or switched off.
            CountGesamt = 1;
            CountMetered = 0;
            CountgenerellAusgeschaltet = 0;
        }
    }
    public interface IAnruflistenHandyWidgetStartApplicationWithData
    {
        void BehandleAnruflistenHandyStart(CAnruflisteHandyView pg);
    }

    public class CAnruflisteHandyView : CView_TabBase
    {
        public CAnruflisteHandyDoc m_AnruflisteDoc;
        private CSuccessResult m_OpenResult = null;
        private IAnruflistenHandyWidgetStartApplicationWithData m_StartData = null;

        public CAnruflisteHandyView() : base(new CAnruflisteHandyDoc())
        {
            m_bHasShortcutPageSchliessen = false;
            m_ToolbarOben.m_bHasMenuOption = true;
            m_AnruflisteDoc = m_Doc as CAnruflisteHandyDoc;
            m_AktualisierungDirect = new CAktualisierungAnruflisteDirect();
        }

        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            Array.Add(new CTabHeaderCtrlItem_AnrufeHandy(this, m_AnruflisteDoc.m_Anrufe.GetList()));
            return Array[0];
        }
        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CAnruflisteInfoUeberDatenstand.Current.m_PropAnrufliste;
        }
        public override string GetPageSubTitle()
        {
            return "";
        }

        protected override string GetAktualisierungDirectZusatzTitle()
        {
            return "";
        }

        /// <summary>
        /// After the base update, the pending start handler runs once and is cleared, so later UI
        /// updates do not repeat it.
        /// </summary>
        protected override void UpdateUI()
        {
            base.UpdateUI();
            m_StartData?.BehandleAnruflistenHandyStart(this);
            m_StartData = null;
        }

        /// <summary>
        /// The warning is cleared before the toast, so each message is shown at most once.
        /// </summary>
        private void ShowWarnungKundenzuordnungBeiBedarf()
        {
            if (string.IsNullOrEmpty(m_AnruflisteDoc.m_LetzteWarnungVonZuordnungTelZuKnd) == false)
            {
                string Message = m_AnruflisteDoc.m_LetzteWarnungVonZuordnungTelZuKnd;
                m_AnruflisteDoc.m_LetzteWarnungVonZuordnungTelZuKnd = null;
                PlattformSpecific.NotificationImpl.CNotificator.DoShowToast(Message, PlattformSpecific.NotificationImpl.ToastNotificatorDuration.Kurz);
            }
        }

        /// <summary>
        /// Opens a detail page for the first call whose reference data equals RefData; nothing
        /// happens when none matches.
        /// </summary>
        public void GoTo(string RefData)
        {
            foreach (XmlElementAnrufHandyItem Item in m_AnruflisteDoc.m_Anrufe.GetList())
            {
                if (Item.GetItemRefData() == RefData)
                {
                    StartNewPage(new PageAnruflisteHandyContent(this, Item));
                    break;
                }
            }
        }

        /// <summary>
        /// A missing file is not an error: the open result becomes success with no payload, and the
        /// list starts empty.
        /// </summary>
        protected override void LadeDaten_CanBlock()
        {
            if (m_AnruflisteDoc.FileExists() == true)
            {
                m_OpenResult = m_AnruflisteDoc.OnOpenDocumentNow();
            }
            else
            {
                m_OpenResult = CSuccessResult.OK(null);
            }
        }
        /// <summary>
        /// Stays false until the first call-log refresh ends, so ShowDataImmediate skips showing
        /// data that was only loaded from file.
        /// </summary>
        bool bIstAktualisiert = false;
        public override void ShowDataImmediate()
        {
            if (bIstAktualisiert == false)
            {
                return;
            }
            base.ShowDataImmediate();
        }

        public async Task UpdateFromCallLog(bool bResetAll)
        {
            ShowProgress();
            // The refresh result replaces the stored open result.
            m_OpenResult = await m_AnruflisteDoc.UpdateFromCallLog(m_CtrlProgressContainer, bResetAll);
            UpdateUI();
            bIstAktualisiert = true;
            ShowDataImmediate();
            ShowWarnungKundenzuordnungBeiBedarf();
        }

        protected override void AfterLoadData_UITask()
        {
            if (CSuccessResult.Success(m_OpenResult) == false)
            {
                CSuccessResult.ShowFehlermeldung(m_OpenResult, this);
            }
            ShowWarnungKundenzuordnungBeiBedarf();
            base.AfterLoadData_UITask();
        }
        /// <summary>
        /// The refresh is started without awaiting, so appearing finishes at once while the call
        /// log is still being read.
        /// </summary>
        protected override Task OnAfterAppearing()
        {
            UpdateFromCallLog(false);
            return Task.FromResult(true);
        }
        public override string ZeigeNotificationAusgeschaltetIcon()
        {
            return "Keine Benachrichtigungen für eingehende Anrufe (durch diese App) möglich.";
        }
        public override string GetMessageTextBatteryOptimization()
        {
            // Appends the notification text to the battery message, so both read as one hint.
            return $"Die Batterie-Optimierung ist für diese App eingeschaltet.\n{ZeigeNotificationAusgeschaltetIcon()}";
        }
    }
}
