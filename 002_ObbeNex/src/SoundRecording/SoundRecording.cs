/*
 * Wraps a platform-supplied audio implementation behind static entry points for recording to a
 * file, playing a file and speech-to-text. Init stores one instance in a static field. Each public
 * static method returns a ready failure result, or a completed task, while Init has not run;
 * otherwise it forwards to the instance's private _Impl method, which checks the platform
 * implementation for null again. Two flags track whether recording or playback is running, so a
 * second start is refused until the matching stop clears the flag. The recorded file name is
 * cached so a page can fetch it after stopping or delete it on cancel, and PageDoRecording drives
 * that sequence.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObbeNex.SoundRecording
{
    public class CSoundRecording
    {
        /// <summary>
        /// Single shared instance set by Init. Every static wrapper treats null as "not
        /// initialized" and returns a failure result or a completed task.
        /// </summary>
        static CSoundRecording Current = null;

        /// <summary>
        /// Shared failure results returned whenever Current or the platform implementation is
        /// missing: the first for audio, the next for speech-to-text.
        /// </summary>
        static CSuccessResult CSuccessResult_Fehler_NotInitialized = CSuccessResult.Fehler("Diese Plattform unterstützt keine Tonwiedergabe/nicht initialisiert");
        static CSuccessResult CSuccessResult_Fehler_SpeechNotInitialized = CSuccessResult.Fehler("Diese Plattform unterstützt keine Sprache zu Text/nicht initialisiert");

        PlattformSpecific.SoundRecording.ISoundRecording m_Impl = null;
        /// <summary>
        /// Set only after the platform reports a successful start, and cleared only after its stop
        /// has been awaited. It makes a second StartRecording fail instead of reaching the
        /// platform.
        /// </summary>
        bool m_bRecordStartet = false;
        /// <summary>
        /// Same rule as m_bRecordStartet, but for playback.
        /// </summary>
        bool m_bPlayStartet = false;
        /// <summary>
        /// Set by GetNextDestName on every recording start and reset to null by
        /// DeleteCurFilenameIfExists. A plain stop leaves it in place, so the page can read it
        /// afterwards.
        /// </summary>
        public CRelPath m_CurFilename = null; //cache for created file name

        public const string SoundSubDir = "Sounds";

        private CSoundRecording(PlattformSpecific.SoundRecording.ISoundRecording _ImplSpecialFeatures)
        {
            m_Impl = _ImplSpecialFeatures;
        }

        /// <summary>
        /// Replaces any earlier instance, including its running flags. Until this runs, the static
        /// methods only return failure or completed tasks.
        /// </summary>
        public static void Init(PlattformSpecific.SoundRecording.ISoundRecording _ImplSpecialFeatures)
        {
            Current = new CSoundRecording(_ImplSpecialFeatures);
        }

        /// <summary>
        /// Builds a name in the app-data sound folder from the current time to the minute plus the
        /// platform extension. If that file exists, it tries suffixes _1, _2 and so on, and returns
        /// the first name whose file does not exist. The loop has no upper bound.
        /// </summary>
        private CRelPath GetNextDestName()
        {
            CRelPath relPath = new CRelPath("", "");
            for (int i = 0; true; i++)
            {
                string fileName;
                if (i == 0)
                    fileName = string.Format("{0:yyyyMMddHHmm}.{1}", DateTime.Now, m_Impl.GetExtension());
                else
                    fileName = string.Format("{0:yyyyMMddHHmm}_{1}.{2}", DateTime.Now, i, m_Impl.GetExtension());
                relPath.InitRelPath_AppData(SoundSubDir, fileName);
                MFFSFile file = MFFSFileSystem.GetFile(relPath.GetFullname());
                if (!file.Exists)
                {
                    return relPath;
                }
            }
        }

        /// <summary>
        /// Returns the same fixed file name for a given extension, so each playback temp file
        /// replaces the previous one.
        /// </summary>
        public static string GetTempFileForPlayback(string Extension)
        {
            CRelPath relPath = new CRelPath("", "");
            string fileName = "MFTempPlayback." + Extension;
            relPath.InitRelPath_AppData(SoundSubDir, fileName);
            return relPath.GetFullname();
        }

        private async Task<CSuccessResult> StartRecording_Impl(PlattformSpecific.SoundRecording.T_OnRecordStopped _OnRecordStopped)
        {
            if (m_Impl == null)
                return CSuccessResult_Fehler_NotInitialized;
            if (m_bRecordStartet)
                return CSuccessResult.Fehler("Es läuft bereits eine Tonaufnahme");
            // The name is chosen and cached before the platform call, so a failed start can remove
            // any partial file.
            m_CurFilename = GetNextDestName();
            string sErrorMsg = await m_Impl.StartRecording(m_CurFilename.GetFullname(), _OnRecordStopped);
            // The platform reports failure with a non-empty message; null or empty means the start
            // succeeded.
            if (!String.IsNullOrEmpty(sErrorMsg))
            {
                DeleteCurFilenameIfExists();
                return CSuccessResult.Fehler(sErrorMsg);
            }
            m_bRecordStartet = true;
            return CSuccessResult.OK();
        }

        private async Task StoppRecording_Impl()
        {
            if (m_Impl == null)
                return;
            if (!m_bRecordStartet)
                return;
            await m_Impl.StoppRecording();
            m_bRecordStartet = false;
        }

        /// <summary>
        /// Swallows any exception from the delete. Whenever a name was cached, it is cleared, so
        /// GetCurFilename returns null afterwards.
        /// </summary>
        private void DeleteCurFilenameIfExists()
        {
            if (m_CurFilename != null)
            {
                MFFSFile file = MFFSFileSystem.GetFile(m_CurFilename.GetFullname());
                try
                {
                    file.DeleteIfExists();
                }
                catch (Exception) //File.Delete may throw a UnauthorizedAccessException
                {
                }
                m_CurFilename = null;
            }
        }

        /// <summary>
        /// Stops through the static StoppRecording, and so through Current, then removes the file
        /// so a cancelled recording leaves nothing behind.
        /// </summary>
        private async Task CancelRecording_Impl()
        {
            await StoppRecording();
            DeleteCurFilenameIfExists();
        }

        private async Task<CSuccessResult> StartPlay_Impl(string Filename, PlattformSpecific.SoundRecording.T_OnPlayStopped _OnPlayStopped)
        {
            if (m_Impl == null)
                return CSuccessResult_Fehler_NotInitialized;
            if (m_bPlayStartet)
                return CSuccessResult.Fehler("Es läuft bereits eine Tonwiedergabe");
            string sErrorMsg = await m_Impl.StartPlay(Filename, _OnPlayStopped);
            if (!String.IsNullOrEmpty(sErrorMsg))
            {
                return CSuccessResult.Fehler(sErrorMsg);
            }
            m_bPlayStartet = true;
            return CSuccessResult.OK();
        }

        private async Task StoppPlay_Impl()
        {
            if (m_Impl == null)
                return;
            if (!m_bPlayStartet)
                return;
            await m_Impl.StoppPlay();
            m_bPlayStartet = false;
        }

        private async Task<CSuccessResult> StartSpeechToText_Impl(PlattformSpecific.SoundRecording.T_OnVoiceToText _OnVoiceToText)
        {
            if (m_Impl == null)
                return CSuccessResult_Fehler_SpeechNotInitialized;
            // Only when the platform asks for it is speech permission requested first. A non-empty
            // message from the helper is returned as the failure.
            if (m_Impl.UseXamarinPermissions())
            {
                Microsoft.Maui.ApplicationModel.Permissions.Speech SpeechAllowedTest = new Microsoft.Maui.ApplicationModel.Permissions.Speech();

                var STstate = await PlattformSpecific.PermissionHelper.CPermissionHelper.RequestPermissions(SpeechAllowedTest);
                if (!string.IsNullOrEmpty(STstate))
                {
                    return CSuccessResult.Fehler(STstate);
                }
            }

            // Unlike recording and playback, no running flag is kept for speech, so repeated
            // starts go straight to the platform.
            string sErrorMsg = await m_Impl.StartSpeechToText(_OnVoiceToText);
            if (!String.IsNullOrEmpty(sErrorMsg))
            {
                return CSuccessResult.Fehler(sErrorMsg);
            }
            return CSuccessResult.OK();
        }

        public async Task StoppSpeechToText_Impl()
        {
            if (m_Impl == null)
                return;
            await m_Impl.StoppSpeechToText();
        }

        private bool SupportSpeechStartStop_Impl()
        {
            if (m_Impl == null)
                return false;
            return m_Impl.SupportSpeechStartStop();
        }

        /// <summary>
        /// Does the same as StoppSpeechToText_Impl: cancel and stop both end in the platform's
        /// StoppSpeechToText.
        /// </summary>
        private async Task CancelSpeechToText_Impl()
        {
            if (m_Impl == null)
                return;
            await m_Impl.StoppSpeechToText();
        }

        /// <summary>
        /// Case-insensitive comparison of a bare extension, without a dot, against mp3, 3gp and
        /// m4a. Any other value gives false.
        /// </summary>
        public static bool SupportExtension(string extension)
        {
            if (CCompare.CompareNoCase(extension, "mp3") == 0)
                return true;
            if (CCompare.CompareNoCase(extension, "3gp") == 0)
                return true;
            if (CCompare.CompareNoCase(extension, "m4a") == 0)
                return true;
            return false;
        }

        public static Task<CSuccessResult> StartPlay(string Filename, PlattformSpecific.SoundRecording.T_OnPlayStopped _OnPlayStopped)
        {
            if (Current == null)
                return Task.FromResult(CSuccessResult_Fehler_NotInitialized);
            return Current.StartPlay_Impl(Filename, _OnPlayStopped);
        }

        public static Task<CSuccessResult> StartRecording(PlattformSpecific.SoundRecording.T_OnRecordStopped _OnRecordStopped)
        {
            if (Current == null)
                return Task.FromResult(CSuccessResult_Fehler_NotInitialized);
            return Current.StartRecording_Impl(_OnRecordStopped);
        }

        /// <summary>
        /// Task.FromResult(true) serves as an already-completed Task, so callers can await without
        /// checking initialization.
        /// </summary>
        public static Task StoppRecording()
        {
            if (Current == null)
                return Task.FromResult(true);
            return Current.StoppRecording_Impl();
        }

        public static Task StoppPlay()
        {
            if (Current == null)
                return Task.FromResult(true);
            return Current.StoppPlay_Impl();
        }

        public static Task CancelRecording()
        {
            if (Current == null)
                return Task.FromResult(true);
            return Current.CancelRecording_Impl();
        }

        public static CRelPath GetCurFilename()
        {
            if (Current == null)
                return null;
            return Current.m_CurFilename;
        }

        public static bool SupportSpeechStartStop()
        {
            if (Current == null)
                return false;
            return Current.SupportSpeechStartStop_Impl();
        }

        public static Task StoppSpeechToText()
        {
            if (Current == null)
                return Task.FromResult(true);
            return Current.StoppSpeechToText_Impl();
        }

        public static Task CancelSpeechToText()
        {
            if (Current == null)
                return Task.FromResult(true);
            return Current.CancelSpeechToText_Impl();
        }

        public static Task<CSuccessResult> StartSpeechToText(PlattformSpecific.SoundRecording.T_OnVoiceToText _OnVoiceToText)
        {
            if (Current == null)
                return Task.FromResult(CSuccessResult_Fehler_SpeechNotInitialized);
            return Current.StartSpeechToText_Impl(_OnVoiceToText);
        }

        /// <summary>
        /// Asks for microphone permission before showing anything. On denial it shows the helper's
        /// message as a short toast and returns. Otherwise it offers speech-to-text or recording to
        /// a sound file; each choice opens its page on the parent's main page, and a null selection
        /// does nothing. Being async void, its exceptions reach no caller.
        /// </summary>
        public static async void OnSoundAction(ISoundAction Parent)
        {
            Microsoft.Maui.ApplicationModel.Permissions.Microphone MicrophoneAllowedTest = new Microsoft.Maui.ApplicationModel.Permissions.Microphone();

            var state = await PlattformSpecific.PermissionHelper.CPermissionHelper.RequestPermissions(MicrophoneAllowedTest);
            if (!string.IsNullOrEmpty(state))
            {
                PlattformSpecific.NotificationImpl.CNotificator.DoShowToast(state, PlattformSpecific.NotificationImpl.ToastNotificatorDuration.Short);
                return;
            }

            CAction act = await CAction.SelectAction(new List<CAction>()
                    {
                        new CAction(new Microsoft.Maui.Controls.Command(() => {Parent.GetMainParent().StartNewPage(new PageDoSpeechToText(Parent)); }), "Sprache zu Text"),
                        new CAction(new Microsoft.Maui.Controls.Command(() => {Parent.GetMainParent().StartNewPage(new PageDoRecording(Parent)); }), "als Sound-Datei"),
                    },
                Parent.GetMainParent(), "Spracheingabe");
            if (act != null)
                act.DoAction(null);
        }
    }

    /// <summary>
    /// Starts recording while the page loads. It shows a prompt with a Stop button on success, or
    /// the error text otherwise, and a Cancel button in both cases.
    /// </summary>
    public class PageDoRecording : PageWithStartButtons
    {
        private ISoundAction m_Parent;
        /// <summary>
        /// Null until LadeDaten_CanBlock runs; once it is set, later loads do not start another
        /// recording.
        /// </summary>
        private CSuccessResult m_StartRecordingResult;

        public PageDoRecording(ISoundAction _Parent)
        {
            m_Parent = _Parent;
        }

        /// <summary>
        /// Reads the result stored by LadeDaten_CanBlock, so the start must have been attempted
        /// before the views are built.
        /// </summary>
        protected override void AddStartViews()
        {
            if (CSuccessResult.Success(m_StartRecordingResult))
            {
                AddStartTextNormal("Bitte sprechen Sie jetzt");
                AddStartButton("Stopp", OnStopp, null);
            }
            else
            {
                AddStartTextNormal(CSuccessResult.GetFehlermeldung(m_StartRecordingResult));
            }
            AddStartButton("Abbrechen", OnCancel, null);
        }

        /// <summary>
        /// Runs from the Stop button, and is also passed as the record-stopped callback in
        /// LadeDaten_CanBlock. The cached file is handed to the parent before the page closes; a
        /// null name hands over nothing.
        /// </summary>
        private async void OnStopp()
        {
            await CSoundRecording.StoppRecording();
            CRelPath SoundFile = CSoundRecording.GetCurFilename();
            if (SoundFile != null)
            {
                m_Parent.AddSoundFromFile(SoundFile);
            }

            await OnPageSchliessen();
        }

        private async void OnCancel()
        {
            // Cancel deletes the recorded file through CancelRecording, so nothing reaches the
            // parent.
            await CSoundRecording.CancelRecording();
            await OnPageSchliessen();
        }

        /// <summary>
        /// Blocks with Wait until the start task finishes. Any exception, including one wrapped by
        /// Wait, becomes a generic failure that AddStartViews displays.
        /// </summary>
        protected override void LadeDaten_CanBlock()
        {
            if (m_StartRecordingResult == null)
            {
                try
                {
                    Task<CSuccessResult> taskSR = CSoundRecording.StartRecording(OnStopp);
                    taskSR.Wait();
                    m_StartRecordingResult = taskSR.Result;
                }
                catch (Exception)
                {
                    m_StartRecordingResult = CSuccessResult.Fehler("Aktion kann nicht gestartet werden.");
                }
            }
        }
    }
}
