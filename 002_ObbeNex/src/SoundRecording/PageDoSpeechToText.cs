/*
 * Page that runs speech-to-text and hands the recognised text to its parent action. Loading starts
 * recognition once, with OnVoiceToText as the callback. The start result decides whether the page
 * shows a prompt with a live preview or the error text. Interim results update the preview. The
 * first final result passes the last non-empty text to the parent and closes the page; Stop forces
 * that final step, while Cancel closes without adding text.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using PlattformSpecific.SoundRecording;
using System;
using System.Threading.Tasks;

namespace ObbeNex.SoundRecording
{
    class PageDoSpeechToText : PageWithStartButtons
    {
        private CSuccessResult m_GestartetResult;
        private ISoundAction m_Parent;

        private string CurrentText; //Vorläufiger Text
        private CLabel m_Vorschau;
        /// <summary>
        /// Stops a final result from being handled more than once, for example when both Stop and
        /// the recogniser report final.
        /// </summary>
        private bool bFinalNotified = false;

        public PageDoSpeechToText(ISoundAction _Parent)
        {
            this.m_Parent = _Parent;
        }

        protected override void AddStartViews()
        {
            bool bShowStop = CSoundRecording.SupportSpeechStartStop();
            if (CSuccessResult.Success(m_GestartetResult))
            {
                AddStartTextNormal("Bitte sprechen Sie jetzt");
                if (bShowStop)
                    AddStartButton("Stopp", OnStopp);
                m_Vorschau = AddStartTextNormal("");
            }
            else
                AddStartTextNormal(CSuccessResult.GetFehlermeldung(m_GestartetResult));

            // Cancel appears when Stop is supported or when starting failed, so an error screen
            // always has a way out.
            if (bShowStop || !CSuccessResult.Success(m_GestartetResult))
                AddStartButton("Abbrechen", OnCancel);
        }

        private async void OnStopp()
        {
            await CSoundRecording.StoppSpeechToText();
            // Empty text with final set to true reuses the last preview text, because empty text
            // never overwrites CurrentText.
            OnVoiceToText("", true);
        }

        private async void OnCancel()
        {
            await CSoundRecording.CancelSpeechToText();
            await OnPageSchliessen();
        }

        private async void OnVoiceToText(string NewText, bool isFinal)
        {
            if (!string.IsNullOrEmpty(NewText))
            {
                CurrentText = NewText;
                if (m_Vorschau != null)
                    m_Vorschau.Text = CurrentText;
            }
            if (isFinal)
            {
                if (bFinalNotified)
                    return;
                bFinalNotified = true;
                if (!string.IsNullOrEmpty(CurrentText))
                    m_Parent.AddText(CurrentText);
                await OnPageSchliessen();
            }
        }

        protected override void LadeDaten_CanBlock()
        {
            // Only the first load starts recognition, and later loads keep the stored result. An
            // exception becomes an error result that AddStartViews displays.
            if (m_GestartetResult == null)
            {
                try
                {
                    Task<CSuccessResult> Task = CSoundRecording.StartSpeechToText(OnVoiceToText);
                    Task.Wait();
                    m_GestartetResult = Task.Result;
                }
                catch (Exception)
                {
                    m_GestartetResult = CSuccessResult.Fehler("Aktion kann nicht gestartet werden.");
                }
            }
        }
    }
}
