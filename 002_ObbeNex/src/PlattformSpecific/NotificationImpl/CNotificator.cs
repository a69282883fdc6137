using System;
using System.Collections.Generic;

namespace PlattformSpecific.NotificationImpl
{
	/// <summary>
	/// How long a toast stays visible. The code uses several spellings; they all map to the two
	/// lengths a toast has (short is the default).
	/// </summary>
	public enum ToastNotificatorDuration
	{
		Short = 0,
		Long = 1,
		Default = Short,
		Kurz = Short,
		LENGTH_SHORT = Short,
		LONG = Long,
		ToastLengthLong = Long,
	}

	/// <summary>
	/// One toast as it was requested.
	/// </summary>
	public class CToastNachricht
	{
		public readonly DateTime m_Zeitpunkt;
		public readonly string m_Text;
		public readonly ToastNotificatorDuration m_Dauer;

		public CToastNachricht(string _Text, ToastNotificatorDuration _Dauer)
		{
			m_Zeitpunkt = DateTime.Now;
			m_Text = _Text;
			m_Dauer = _Dauer;
		}
	}

	/// <summary>
	/// Short messages for the user (toasts). Every toast is recorded and passed to the subscribers
	/// of ToastAngezeigt, through which the platform layer or a host shows it.
	/// </summary>
	public static class CNotificator
	{
		private static readonly List<CToastNachricht> m_Toasts = new List<CToastNachricht>();

		/// <summary>
		/// Raised on the calling thread for every toast.
		/// </summary>
		public static event Action<CToastNachricht> ToastAngezeigt;

		public static void DoShowToast(string Text, ToastNotificatorDuration Dauer = ToastNotificatorDuration.Default)
		{
			CToastNachricht Toast = new CToastNachricht(Text ?? "", Dauer);
			lock (m_Toasts)
			{
				m_Toasts.Add(Toast);
			}
			ToastAngezeigt?.Invoke(Toast);
		}

		/// <summary>
		/// All toasts shown so far, oldest first.
		/// </summary>
		public static List<CToastNachricht> GetToasts()
		{
			lock (m_Toasts)
			{
				return new List<CToastNachricht>(m_Toasts);
			}
		}
	}
}
