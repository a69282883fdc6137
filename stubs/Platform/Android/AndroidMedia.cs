// Stand-in for the phone's sound devices: Android.Media.MediaRecorder (the microphone; it hears
// silence and writes a 3GP file with AMR-NB silence of the recorded length), Android.Media.MediaPlayer (the
// speaker; it reads the length from an MP4/3GP file and reports the end after it) and
// Android.Speech.SpeechRecognizer with RecognizerIntent and IRecognitionListener (it hears the words
// the phone speaks into the microphone through Android.Runtime.AndroidMicrophone).
// Callbacks are posted to the creating thread, as Android posts them to that thread's Looper.
using System.Buffers.Binary;
using System.Diagnostics;
using System.Text;
using Android.Content;
using Android.OS;
using Microsoft.Maui.Dispatching;

namespace Android.Media
{
	/// <summary>Where a recording takes its sound from.</summary>
	public enum AudioSource
	{
		Mic = 1,
	}

	/// <summary>The container a recording is written in.</summary>
	public enum OutputFormat
	{
		ThreeGpp = 1,
	}

	/// <summary>The codec a recording is encoded with.</summary>
	public enum AudioEncoder
	{
		AmrNb = 1,
	}

	/// <summary>
	/// Records from the microphone into the output file: Prepare creates the file, Stop writes it as
	/// 3GP (ftyp, mdat, moov) with one AMR-NB frame per 20 ms of the time between Start and Stop.
	/// The microphone hears nothing: every frame is a 4.75 kbit/s frame with all bits zero, which
	/// decodes to silence.
	/// </summary>
	public class MediaRecorder
	{
		private string m_OutputFile;
		private FileStream m_Stream;
		private readonly Stopwatch m_Uhr = new Stopwatch();

		public MediaRecorder() { }
		public MediaRecorder(Context context) { }

		public void SetAudioSource(AudioSource audioSource) { }
		public void SetOutputFormat(OutputFormat outputFormat) { }
		public void SetAudioEncoder(AudioEncoder audioEncoder) { }
		public void SetOutputFile(string path) { m_OutputFile = path; }

		/// <summary>Throws (as Android's IllegalStateException/IOException) without an output file or when it cannot be created.</summary>
		public void Prepare()
		{
			if (m_OutputFile == null)
				throw new InvalidOperationException("No output file specified");
			m_Stream = new FileStream(m_OutputFile, FileMode.Create, FileAccess.Write);
		}

		public void Start()
		{
			if (m_Stream == null)
				throw new InvalidOperationException("start called in an invalid state");
			m_Uhr.Restart();
		}

		public void Stop()
		{
			if (m_Stream == null || !m_Uhr.IsRunning)
				throw new InvalidOperationException("stop called in an invalid state");
			m_Uhr.Stop();
			int iFrames = Math.Max(1, (int)Math.Ceiling(m_Uhr.Elapsed.TotalMilliseconds / 20));
			byte[] Datei = Schreibe3gpAmrNb(iFrames);
			m_Stream.Write(Datei, 0, Datei.Length);
			m_Stream.Dispose();
			m_Stream = null;
		}

		public void Release()
		{
			m_Stream?.Dispose();
			m_Stream = null;
		}

		/// <summary>
		/// A 3GPP file (ISO base media format) with one AMR-NB track of the given number of 20 ms
		/// frames at 8000 Hz, all in one chunk.
		/// </summary>
		private static byte[] Schreibe3gpAmrNb(int iFrames)
		{
			byte[] Frame = new byte[13];
			Frame[0] = 0x04; // frame header: type 0 (4.75 kbit/s), quality bit set; 12 bytes of speech bits follow
			uint Samples = (uint)iFrames * 160;
			uint Millisekunden = (uint)iFrames * 20;
			byte[] Matrix = U32(0x00010000, 0, 0, 0, 0x00010000, 0, 0, 0, 0x40000000);

			byte[] Ftyp = Box("ftyp", Ascii("3gp4"), U32(0), Ascii("isom"), Ascii("3gp4"));
			byte[] Mdat = Box("mdat", Enumerable.Repeat(Frame, iFrames).SelectMany(f => f).ToArray());
			uint ChunkOffset = (uint)Ftyp.Length + 8;

			byte[] Mvhd = Box("mvhd", U32(0, 0, 0, 1000, Millisekunden, 0x00010000), U16(0x0100, 0), U32(0, 0), Matrix, new byte[24], U32(2));
			byte[] Tkhd = Box("tkhd", U32(0x00000007, 0, 0, 1, 0, Millisekunden, 0, 0), U16(0, 0, 0x0100, 0), Matrix, U32(0, 0));
			byte[] Mdhd = Box("mdhd", U32(0, 0, 0, 8000, Samples), U16(0x55C4 /* "und" */, 0));
			byte[] Hdlr = Box("hdlr", U32(0, 0), Ascii("soun"), U32(0, 0, 0), Ascii("SoundHandle\0"));
			byte[] Smhd = Box("smhd", U32(0), U16(0, 0));
			byte[] Dinf = Box("dinf", Box("dref", U32(0, 1), Box("url ", U32(1))));
			byte[] Damr = Box("damr", Ascii("    "), new byte[] { 0 }, U16(0x81FF), new byte[] { 0, 1 });
			byte[] Samr = Box("samr", new byte[6], U16(1), U32(0, 0), U16(2, 16, 0, 0), U32(8000u << 16), Damr);
			byte[] Stbl = Box("stbl",
				Box("stsd", U32(0, 1), Samr),
				Box("stts", U32(0, 1, (uint)iFrames, 160)),
				Box("stsc", U32(0, 1, 1, (uint)iFrames, 1)),
				Box("stsz", U32(0, (uint)Frame.Length, (uint)iFrames)),
				Box("stco", U32(0, 1, ChunkOffset)));
			byte[] Moov = Box("moov", Mvhd, Box("trak", Tkhd, Box("mdia", Mdhd, Hdlr, Box("minf", Smhd, Dinf, Stbl))));
			return Ftyp.Concat(Mdat).Concat(Moov).ToArray();
		}

		private static byte[] Box(string Typ, params byte[][] Inhalt)
		{
			byte[] Ergebnis = U32((uint)(8 + Inhalt.Sum(i => i.Length))).Concat(Ascii(Typ)).ToArray();
			return Ergebnis.Concat(Inhalt.SelectMany(i => i)).ToArray();
		}

		private static byte[] Ascii(string Text) => Encoding.ASCII.GetBytes(Text);

		private static byte[] U32(params uint[] Werte)
		{
			byte[] Bytes = new byte[4 * Werte.Length];
			for (int i = 0; i < Werte.Length; i++)
				BinaryPrimitives.WriteUInt32BigEndian(Bytes.AsSpan(4 * i), Werte[i]);
			return Bytes;
		}

		private static byte[] U16(params ushort[] Werte)
		{
			byte[] Bytes = new byte[2 * Werte.Length];
			for (int i = 0; i < Werte.Length; i++)
				BinaryPrimitives.WriteUInt16BigEndian(Bytes.AsSpan(2 * i), Werte[i]);
			return Bytes;
		}
	}

	/// <summary>
	/// Plays a file on the speaker: Prepare reads the length from the movie header (mvhd) of an
	/// MP4/3GP file, Start reports the completion to the listener once that time has passed.
	/// </summary>
	public class MediaPlayer
	{
		/// <summary>Told when the end of the file is reached.</summary>
		public interface IOnCompletionListener
		{
			void OnCompletion(MediaPlayer mp);
		}

		private readonly IDispatcher m_Looper = Dispatcher.GetForCurrentThread() ?? Microsoft.Maui.Controls.Application.Current?.Dispatcher;
		private string m_Pfad;
		private IOnCompletionListener m_Listener;
		/// <summary>Counts starts and stops, so a completion of an earlier start is dropped.</summary>
		private int m_Lauf;

		/// <summary>Length in milliseconds, after Prepare.</summary>
		public int Duration { get; private set; }

		/// <summary>Throws IOException (as Android) when the file cannot be opened.</summary>
		public void SetDataSource(string path)
		{
			if (!File.Exists(path))
				throw new IOException("setDataSource failed.");
			m_Pfad = path;
		}

		public void SetOnCompletionListener(IOnCompletionListener listener) { m_Listener = listener; }

		/// <summary>Throws IOException (as Android) for a file that is not MP4/3GP with a movie header.</summary>
		public void Prepare()
		{
			byte[] Datei = File.ReadAllBytes(m_Pfad);
			int iMoov = FindeBox(Datei, 0, Datei.Length, "moov");
			int iMvhd = iMoov < 0 ? -1 : FindeBox(Datei, iMoov + 8, iMoov + (int)BinaryPrimitives.ReadUInt32BigEndian(Datei.AsSpan(iMoov)), "mvhd");
			if (iMvhd < 0)
				throw new IOException("Prepare failed.: status=0x1");
			ReadOnlySpan<byte> Mvhd = Datei.AsSpan(iMvhd + 8);
			bool bVersion1 = Mvhd[0] == 1;
			uint Timescale = BinaryPrimitives.ReadUInt32BigEndian(Mvhd.Slice(bVersion1 ? 20 : 12));
			ulong Dauer = bVersion1 ? BinaryPrimitives.ReadUInt64BigEndian(Mvhd.Slice(24)) : BinaryPrimitives.ReadUInt32BigEndian(Mvhd.Slice(16));
			Duration = (int)(Dauer * 1000 / Math.Max(1u, Timescale));
		}

		/// <summary>The position of the first box of the type between Start and Ende, or -1.</summary>
		private static int FindeBox(byte[] Datei, int Start, int Ende, string Typ)
		{
			for (int i = Start; i + 8 <= Math.Min(Ende, Datei.Length);)
			{
				uint Groesse = BinaryPrimitives.ReadUInt32BigEndian(Datei.AsSpan(i));
				if (Encoding.ASCII.GetString(Datei, i + 4, 4) == Typ)
					return i;
				if (Groesse < 8)
					return -1;
				i += (int)Groesse;
			}
			return -1;
		}

		public void Start()
		{
			int iLauf = Interlocked.Increment(ref m_Lauf);
			Task.Delay(Duration).ContinueWith(_ => m_Looper.Dispatch(() =>
			{
				if (iLauf == m_Lauf)
					m_Listener?.OnCompletion(this);
			}));
		}

		public void Stop() { Interlocked.Increment(ref m_Lauf); }

		public void Release()
		{
			Interlocked.Increment(ref m_Lauf);
			m_Listener = null;
		}
	}
}

namespace Android.Speech
{
	/// <summary>The error code the stand-in reports.</summary>
	public enum SpeechRecognizerError
	{
		NoMatch = 7,
	}

	/// <summary>Extras of a recognition request.</summary>
	public static class RecognizerIntent
	{
		public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
		public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
		public const string LanguageModelFreeForm = "free_form";
		public const string ExtraPartialResults = "android.speech.extra.PARTIAL_RESULTS";
	}

	/// <summary>Events of a recognition; called on the thread that created the recogniser.</summary>
	public interface IRecognitionListener
	{
		void OnReadyForSpeech(Bundle @params);
		void OnBeginningOfSpeech();
		void OnRmsChanged(float rmsdB);
		void OnBufferReceived(byte[] buffer);
		void OnEndOfSpeech();
		void OnError(SpeechRecognizerError error);
		void OnResults(Bundle results);
		void OnPartialResults(Bundle partialResults);
		void OnEvent(int eventType, Bundle @params);
	}

	/// <summary>
	/// The speech recogniser: StartListening makes it the one that hears the microphone; the words
	/// spoken next end the utterance (beginning, partial results if asked for, end of speech,
	/// results). Cancel and Destroy stop all further callbacks. Like Android's, it may only be used
	/// on the main thread.
	/// </summary>
	public class SpeechRecognizer
	{
		public const string ResultsRecognition = "results_recognition";

		/// <summary>The recogniser the microphone feeds now.</summary>
		private static SpeechRecognizer s_Hoerend;

		private readonly IDispatcher m_Looper = Dispatcher.GetForCurrentThread();
		private IRecognitionListener m_Listener;
		private Intent m_Intent;
		/// <summary>Counts sessions, so callbacks of a cancelled one are dropped.</summary>
		private int m_Sitzung;

		private SpeechRecognizer() { }

		public static bool IsRecognitionAvailable(Context context) => true;

		public static SpeechRecognizer CreateSpeechRecognizer(Context context)
		{
			PruefeMainThread();
			return new SpeechRecognizer();
		}

		public void SetRecognitionListener(IRecognitionListener listener)
		{
			PruefeMainThread();
			m_Listener = listener;
		}

		public void StartListening(Intent recognizerIntent)
		{
			PruefeMainThread();
			m_Intent = recognizerIntent;
			s_Hoerend = this;
			Melde(l => l.OnReadyForSpeech(new Bundle()));
		}

		public void Cancel()
		{
			PruefeMainThread();
			m_Sitzung++;
			if (s_Hoerend == this)
				s_Hoerend = null;
		}

		public void Destroy()
		{
			Cancel();
			m_Listener = null;
		}

		/// <summary>
		/// Words reach the listening recogniser; false when none listens. Nothing but blanks is no
		/// match.
		/// </summary>
		internal static bool Hoeren(string Worte)
		{
			PruefeMainThread();
			SpeechRecognizer R = s_Hoerend;
			if (R == null)
				return false;
			s_Hoerend = null;
			if (string.IsNullOrWhiteSpace(Worte))
			{
				R.Melde(l => l.OnError(SpeechRecognizerError.NoMatch));
				return true;
			}
			R.Melde(l => l.OnBeginningOfSpeech());
			if (R.m_Intent.GetBooleanExtra(RecognizerIntent.ExtraPartialResults, false))
				R.Melde(l => l.OnPartialResults(Ergebnis(Worte)));
			R.Melde(l => l.OnEndOfSpeech());
			R.Melde(l => l.OnResults(Ergebnis(Worte)));
			return true;
		}

		private static Bundle Ergebnis(string Worte)
		{
			Bundle B = new Bundle();
			B.PutStringArrayList(ResultsRecognition, new List<string> { Worte.Trim() });
			return B;
		}

		private void Melde(Action<IRecognitionListener> Aufruf)
		{
			int iSitzung = m_Sitzung;
			m_Looper.Dispatch(() =>
			{
				if (iSitzung == m_Sitzung && m_Listener != null)
					Aufruf(m_Listener);
			});
		}

		private static void PruefeMainThread()
		{
			if (!Microsoft.Maui.ApplicationModel.MainThread.IsMainThread)
				throw new InvalidOperationException("SpeechRecognizer should be used only from the application's main thread");
		}
	}
}

namespace Android.Runtime
{
	/// <summary>The phone's microphone as the speech recogniser hears it (the phone's "say" command).</summary>
	public static class AndroidMicrophone
	{
		/// <summary>Speaks the words into the microphone; false when no recogniser listens.</summary>
		public static bool Speak(string Words) => Android.Speech.SpeechRecognizer.Hoeren(Words);
	}
}
