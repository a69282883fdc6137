/*
 * Base for dialogs with an on/off switch. A button at the top toggles the state held by the
 * subclass, and the content view is visible only while that state is on. The content view is
 * created on first show and placed below the button. Closing with OK checks the data only when the
 * state is on, then fires OnOK.
 */
using System;
using System.Threading.Tasks;

namespace ObbeNex.Base
{
    public abstract class CDialogBaseCtrl_OnOffBase : CDialogBaseCtrl
    {
        public Action OnOK = null;

        private Microsoft.Maui.Controls.View m_ContentView = null;
        private CStartButton m_OnOffButton = null;

        protected abstract Boolean IsOn();
        protected abstract void SetOnOff(Boolean bOn);
        protected abstract Microsoft.Maui.Controls.View CreateContentView();
        protected abstract CSuccessResult CheckData();

        public CDialogBaseCtrl_OnOffBase(string _Title, bool bEmbedInCScrollView = true) : base(_Title, bEmbedInCScrollView)
        {
            m_OnOffButton = new CStartButton("", OnSelOnOff, null);
            Add(m_OnOffButton.GetMainView());
        }

        void OnSelOnOff()
        {
            SetOnOff(!IsOn());
            UpdateVisibility();

        }

        void UpdateVisibility()
        {
            Boolean bOn = IsOn();
            // The button text stays empty until the first UpdateVisibility, which OnShow triggers.
            m_OnOffButton.m_Bezeichnung = (bOn ? "an" : "aus");
            if (m_ContentView != null && m_ContentView.IsVisible != bOn)
            {
                m_ContentView.IsVisible = bOn;
            }

        }


        public override void OnShow()
        {
            // The view is created only once, so later shows reuse it and do not add it again.
            if (m_ContentView == null)
            {
                m_ContentView = CreateContentView();
                Add(m_ContentView);
            }
            UpdateVisibility();
            base.OnShow();
        }

        public override Task<CSuccessResult> CanCloseDialogWithOK()
        {
            // When the state is off, no check runs and OnOK fires directly; a failed check returns
            // its result without calling OnOK.
            if (IsOn())
            {
                CSuccessResult Result = CheckData();
                if (!CSuccessResult.Success(Result))
                {
                    return Task.FromResult<CSuccessResult>(Result);
                }
            }
            OnOK?.Invoke();

            return Task.FromResult<CSuccessResult>(CSuccessResult.OK());

        }

    }
}
