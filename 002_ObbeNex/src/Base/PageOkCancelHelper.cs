/*
 * Adds OK and cancel handling to a PageBaseWithProgress. The constructor registers close,
 * safe-termination and stop-application handlers on the parent, and puts an OK button on the right
 * of the top toolbar and a cancel button on the toolbar. A modified flag, changed through
 * SetModified, controls whether the OK button is shown and whether closing asks the user to
 * confirm discarding changes. OK runs the supplied update delegate. On success it shows an
 * optional success toast, clears the flag and closes the page; on failure it shows the error text
 * and keeps the page open.
 */
using ObbeNex.Pages;

namespace ObbeNex.Base
{
    public class PageOkCancelHelper
    {
        public delegate Task<CSuccessResult> T_OnUpdateDataFct();

        private PageBaseWithProgress m_Parent;
        private bool bModified;
        private T_OnUpdateDataFct m_OnUpdateDataFct;

        private CShortcutImage m_BtnOK;
        private CShortcutImage m_BtnCancel;

        /// <summary>
        /// When false, a modified page may be closed without the discard question.
        /// </summary>
        public bool m_bShowCancelMessage = true;

        public PageOkCancelHelper(PageBaseWithProgress _Parent, T_OnUpdateDataFct _OnUpdateDataFct)
        {
            m_Parent = _Parent;
            m_Parent.CanClosePageHandler.Add(CanClosePageHandler);
            m_Parent.CanTerminatedPageSafelyHandler.Add(CanTerminatedPageSafelyHandler);
            m_Parent.OnStopApplicationNowHandler.Add(OnStopApplicationNowHandler);
            m_OnUpdateDataFct=_OnUpdateDataFct;

            // The helper's own OK and cancel buttons take the place of the parent's close shortcut
            // and toolbar menu option.
            m_Parent.m_bHasShortcutPageSchliessen = false;
            m_Parent.m_ToolbarOben.m_bHasMenuOption = false;
            // Registered in the parent's shortcut-menu function list; it is where the OK button's
            // visibility follows the modified flag.
            m_Parent.m_AddToShortcutMenuFctArray.Add(AddToShortcutMenu);
            m_BtnOK = m_Parent.m_ToolbarOben.AddRightShortcutImageButton("ok.png", OnOK);
            m_BtnCancel = m_Parent.m_ToolbarOben.AddShortcutImageButton("links.png", OnCancel);
        }

        public bool CanTerminatedPageSafelyHandler(out string Meldung)
        {
            Meldung=m_Parent.GetCanTerminatedPageSafelyMsgHint();
            // Safe termination is reported only while nothing is modified; the hint text is filled
            // in either way.
            return bModified==false;
        }

        protected virtual void OnCancelAfterModified()
        {

        }
        /// <summary>
        /// Allows closing when the page is unmodified, when prompting is disabled, or when the user
        /// confirms; OnCancelAfterModified runs only in the confirmed case.
        /// </summary>
        private async Task<bool> CanClosePageHandler()
        {
            if(bModified==false)
                return true;

            if(m_bShowCancelMessage == false)
                return true;

            bool bDoSave=await m_Parent.DisplayAlert("Achtung", "Änderungen wirklich verwerfen?", "Ja", "Nein");
            if(bDoSave)
                OnCancelAfterModified();
            return bDoSave;
        }

        private void OnStopApplicationNowHandler()
        {
            // Clears the flag so the close checks neither block nor prompt while the application
            // stops.
            bModified = false;
        }
        private void AddToShortcutMenu()
        {
            m_BtnOK.IsVisible= bModified;;
        }

        public void SetModified(bool _bModified=true)
        {
            // An unchanged value returns early, so the parent's shortcut menu is refreshed only on
            // a real change.
            if(bModified==_bModified)
                return;
            bModified=_bModified;
            m_Parent.UpdateShortcutMenu();
        }


        protected virtual async void OnCancel()
        {
            await m_Parent.OnPageSchliessen();
        }
        protected virtual async void OnOK()
        {
            CSuccessResult Ergebnis;
            try
            {
                // Exceptions from the delegate are turned into a failure result, so they reach the
                // same error display as returned failures.
                Ergebnis = await m_OnUpdateDataFct();
            }
            catch (Exception ex)
            {
                Ergebnis = CSuccessResult.Fehler(ex.Message);
            }

            if (CSuccessResult.Success(Ergebnis))
            {
                if ((Ergebnis!=null) && (string.IsNullOrEmpty(Ergebnis.SuccessMeldung) == false))
                    await CSuccessResult.ShowSuccessToast(Ergebnis, m_Parent);

                // The flag is cleared before closing, so CanClosePageHandler lets the page close
                // without asking.
                bModified = false;
                await m_Parent.OnPageSchliessen();
            }
            else
            {
                if ((Ergebnis!=null) && (string.IsNullOrEmpty(Ergebnis.Fehlermeldung) == false))
                    await CSuccessResult.ShowFehlermeldung(Ergebnis, m_Parent);
            }
        }
    }
}
