using System.Threading.Tasks;

namespace PlattformSpecific.SoundRecording
{
	/// <summary>
	/// Called when a recording stopped by itself.
	/// </summary>
	public delegate void T_OnRecordStopped();

	/// <summary>
	/// Called when playback reached its end.
	/// </summary>
	public delegate void T_OnPlayStopped();

	/// <summary>
	/// Recognised text so far; isFinal marks the last result of the recognition.
	/// </summary>
	public delegate void T_OnVoiceToText(string newText, bool isFinal);

	/// <summary>
	/// Sound recording, playback and speech-to-text of the platform. Methods returning a string
	/// return an error text; null or empty means success.
	/// </summary>
	public interface ISoundRecording
	{
		/// <summary>
		/// File extension of recordings, without the dot.
		/// </summary>
		string GetExtension();

		Task<string> StartRecording(string FullName, T_OnRecordStopped OnRecordStopped);

		Task StoppRecording();

		Task<string> StartPlay(string Filename, T_OnPlayStopped OnPlayStopped);

		Task StoppPlay();

		Task<string> StartSpeechToText(T_OnVoiceToText OnVoiceToText);

		Task StoppSpeechToText();

		/// <summary>
		/// True when speech-to-text can be stopped by the user (otherwise it ends by itself).
		/// </summary>
		bool SupportSpeechStartStop();

		/// <summary>
		/// True when the caller must request the speech permission through MAUI first.
		/// </summary>
		bool UseXamarinPermissions();
	}
}
