using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Speech;
using Microsoft.Maui.ApplicationModel;
using PlattformSpecific.SoundRecording;

namespace PlattformSpecific.Android
{
	/// <summary>
	/// Sound on Android: recordings are 3GP files with AMR-NB from the microphone (MediaRecorder),
	/// playback runs through MediaPlayer, and speech to text through the system's SpeechRecognizer.
	/// The microphone permission is asked by the caller before either is offered.
	/// </summary>
	public class CSoundRecording_Android : Java.Lang.Object, ISoundRecording, IRecognitionListener, MediaPlayer.IOnCompletionListener
	{
		private MediaRecorder m_Recorder;
		private MediaPlayer m_Player;
		private T_OnPlayStopped m_OnPlayStopped;
		private SpeechRecognizer m_SpeechRecognizer;
		private T_OnVoiceToText m_OnVoiceToText;

		public string GetExtension()
		{
			return "3gp";
		}

		public Task<string> StartRecording(string FullName, T_OnRecordStopped OnRecordStopped)
		{
			try
			{
				m_Recorder = Build.VERSION.SdkInt >= BuildVersionCodes.S ? new MediaRecorder(CGlobalContextVerwaltung_Android.GetLastContext()) : new MediaRecorder();
				m_Recorder.SetAudioSource(AudioSource.Mic);
				m_Recorder.SetOutputFormat(OutputFormat.ThreeGpp);
				m_Recorder.SetAudioEncoder(AudioEncoder.AmrNb);
				m_Recorder.SetOutputFile(FullName);
				m_Recorder.Prepare();
				m_Recorder.Start();
				return Task.FromResult<string>(null);
			}
			catch (Exception ex)
			{
				m_Recorder?.Release();
				m_Recorder = null;
				return Task.FromResult("Die Tonaufnahme kann nicht gestartet werden: " + ex.Message);
			}
		}

		/// <summary>
		/// Stop throws when nothing was recorded yet; the recorder is released either way.
		/// </summary>
		public Task StoppRecording()
		{
			try
			{
				m_Recorder?.Stop();
			}
			catch (Exception)
			{
			}
			m_Recorder?.Release();
			m_Recorder = null;
			return Task.CompletedTask;
		}

		public Task<string> StartPlay(string Filename, T_OnPlayStopped OnPlayStopped)
		{
			try
			{
				m_Player = new MediaPlayer();
				m_Player.SetDataSource(Filename);
				m_Player.SetOnCompletionListener(this);
				m_Player.Prepare();
				m_OnPlayStopped = OnPlayStopped;
				m_Player.Start();
				return Task.FromResult<string>(null);
			}
			catch (Exception ex)
			{
				ReleasePlayer();
				return Task.FromResult("Die Tonwiedergabe kann nicht gestartet werden: " + ex.Message);
			}
		}

		public Task StoppPlay()
		{
			m_Player?.Stop();
			ReleasePlayer();
			return Task.CompletedTask;
		}

		private void ReleasePlayer()
		{
			m_Player?.Release();
			m_Player = null;
			m_OnPlayStopped = null;
		}

		/// <summary>
		/// The end of the file: the player is released before the caller hears of it.
		/// </summary>
		public void OnCompletion(MediaPlayer mp)
		{
			T_OnPlayStopped OnPlayStopped = m_OnPlayStopped;
			ReleasePlayer();
			OnPlayStopped?.Invoke();
		}

		/// <summary>
		/// The recogniser may only be used on the main thread; the caller may wait on another one.
		/// Partial results are asked for, so the page can show the words while they are spoken.
		/// </summary>
		public Task<string> StartSpeechToText(T_OnVoiceToText OnVoiceToText)
		{
			return MainThread.InvokeOnMainThreadAsync(() =>
			{
				Context context = CGlobalContextVerwaltung_Android.GetLastContext();
				if (!SpeechRecognizer.IsRecognitionAvailable(context))
					return "Auf diesem Gerät ist keine Spracherkennung verfügbar";
				ReleaseSpeechRecognizer();
				m_OnVoiceToText = OnVoiceToText;
				m_SpeechRecognizer = SpeechRecognizer.CreateSpeechRecognizer(context);
				m_SpeechRecognizer.SetRecognitionListener(this);
				Intent intent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
				intent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
				intent.PutExtra(RecognizerIntent.ExtraPartialResults, true);
				m_SpeechRecognizer.StartListening(intent);
				return (string)null;
			});
		}

		/// <summary>
		/// Ends the recognition without a further result: the caller keeps the last partial text.
		/// </summary>
		public Task StoppSpeechToText()
		{
			return MainThread.InvokeOnMainThreadAsync(ReleaseSpeechRecognizer);
		}

		private void ReleaseSpeechRecognizer()
		{
			m_OnVoiceToText = null;
			if (m_SpeechRecognizer == null)
				return;
			m_SpeechRecognizer.Cancel();
			m_SpeechRecognizer.Destroy();
			m_SpeechRecognizer = null;
		}

		public bool SupportSpeechStartStop()
		{
			return true;
		}

		/// <summary>
		/// The recogniser needs the microphone permission only, which the caller asked for already.
		/// </summary>
		public bool UseXamarinPermissions()
		{
			return false;
		}

		private static string GetBestResult(Bundle Results)
		{
			return Results?.GetStringArrayList(SpeechRecognizer.ResultsRecognition)?.FirstOrDefault();
		}

		#region IRecognitionListener
		public void OnPartialResults(Bundle partialResults)
		{
			m_OnVoiceToText?.Invoke(GetBestResult(partialResults), false);
		}

		public void OnResults(Bundle results)
		{
			T_OnVoiceToText OnVoiceToText = m_OnVoiceToText;
			ReleaseSpeechRecognizer();
			OnVoiceToText?.Invoke(GetBestResult(results), true);
		}

		/// <summary>
		/// Nothing recognised (or no recogniser reachable): the recognition ends without new text.
		/// </summary>
		public void OnError(SpeechRecognizerError error)
		{
			T_OnVoiceToText OnVoiceToText = m_OnVoiceToText;
			ReleaseSpeechRecognizer();
			OnVoiceToText?.Invoke("", true);
		}

		public void OnReadyForSpeech(Bundle @params) { }
		public void OnBeginningOfSpeech() { }
		public void OnRmsChanged(float rmsdB) { }
		public void OnBufferReceived(byte[] buffer) { }
		public void OnEndOfSpeech() { }
		public void OnEvent(int eventType, Bundle @params) { }
		#endregion
	}
}
