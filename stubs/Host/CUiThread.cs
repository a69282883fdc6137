// Phone stand-in (stubs/Host): the app process's UI thread (one queue the host pumps), as MAUI's dispatcher.
using System.Collections.Concurrent;
using System.Diagnostics.Metrics;
using Microsoft.Maui.Dispatching;

namespace Host
{
	/// <summary>
	/// The single UI thread of an app process: a work queue pumped by the thread that created it.
	/// It is MAUI's dispatcher (for every thread, as there is one UI thread) and the thread's
	/// SynchronizationContext, so awaits in app code come back to it.
	/// </summary>
	public class CUiThread : IDispatcher, IDispatcherProvider
	{
		readonly BlockingCollection<Action> m_Warteschlange = new BlockingCollection<Action>();
		readonly Thread m_Thread;
		int m_Laufend;
		/// <summary>When EinenAusfuehren last took an item from the queue.</summary>
		DateTime m_Genommen;

		/// <summary>HTTP requests in flight (System.Net.Http's active-requests counter): while one runs, the app is not quiet.</summary>
		static long m_HttpLaufend;
		static MeterListener m_HttpZaehler;

		public CUiThread()
		{
			m_HttpZaehler = new MeterListener();
			m_HttpZaehler.InstrumentPublished = (Instrument, Listener) =>
			{
				if (Instrument.Meter.Name == "System.Net.Http" && Instrument.Name == "http.client.active_requests")
					Listener.EnableMeasurementEvents(Instrument);
			};
			m_HttpZaehler.SetMeasurementEventCallback<long>((Instrument, Wert, Tags, Zustand) => Interlocked.Add(ref m_HttpLaufend, Wert));
			m_HttpZaehler.Start();
			m_Thread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(new CKontext(this));
			DispatcherProvider.SetCurrent(this);
		}

		public bool IsDispatchRequired => Thread.CurrentThread != m_Thread;

		public bool Dispatch(Action Aktion)
		{
			m_Warteschlange.Add(Aktion);
			return true;
		}

		public bool DispatchDelayed(TimeSpan Verzoegerung, Action Aktion)
		{
			Task.Delay(Verzoegerung).ContinueWith(_ => Dispatch(Aktion));
			return true;
		}

		public IDispatcherTimer CreateTimer()
		{
			return new CTimer(this);
		}

		public IDispatcher GetForCurrentThread()
		{
			return this;
		}

		/// <summary>Runs one queued item; false when none came within the wait.</summary>
		public bool EinenAusfuehren(TimeSpan Warten)
		{
			if (!m_Warteschlange.TryTake(out Action Aktion, Warten))
				return false;
			m_Genommen = DateTime.UtcNow;
			Interlocked.Increment(ref m_Laufend);
			try
			{
				Aktion();
			}
			catch (Exception ex)
			{
				CKanal.Zeile("!! exception on the UI thread: " + ex);
			}
			finally
			{
				Interlocked.Decrement(ref m_Laufend);
			}
			return true;
		}

		/// <summary>
		/// Pumps until the queue has stayed empty for Ruhe and no HTTP request is in flight (other
		/// background work may still post later), or Max has passed. Nach runs after each quiet spell of
		/// the queue, also while a request is in flight (a page's dialog shows during a background
		/// update), and may queue more.
		/// Three items in a row that each came only after most of a quiet spell are a loop that wakes
		/// about every Ruhe and is idle in between (a wizard step's watchdog refreshes its label every
		/// 250 ms for as long as the step lives): that counts as quiet too, once the last one has run.
		/// </summary>
		public void BisRuhig(TimeSpan Ruhe, TimeSpan Max, Func<bool> Nach = null)
		{
			DateTime Ende = DateTime.UtcNow + Max;
			int Spaete = 0;
			while (DateTime.UtcNow < Ende)
			{
				DateTime Beginn = DateTime.UtcNow;
				bool Lief = EinenAusfuehren(Ruhe);
				if (Lief)
					Spaete = m_Genommen - Beginn >= Ruhe * 0.8 ? Spaete + 1 : 0;
				if (Lief && Spaete < 3)
					continue;
				if ((Nach != null && Nach()) || Interlocked.Read(ref m_HttpLaufend) > 0)
					continue;
				return;
			}
		}

		/// <summary>Posts continuations of awaits on the UI thread to the queue.</summary>
		class CKontext : SynchronizationContext
		{
			readonly CUiThread m_Ui;
			public CKontext(CUiThread Ui) { m_Ui = Ui; }
			public override void Post(SendOrPostCallback d, object state) { m_Ui.Dispatch(() => d(state)); }
			public override void Send(SendOrPostCallback d, object state)
			{
				if (!m_Ui.IsDispatchRequired)
					d(state);
				else
				{
					using var Fertig = new ManualResetEventSlim();
					m_Ui.Dispatch(() => { try { d(state); } finally { Fertig.Set(); } });
					Fertig.Wait();
				}
			}
			public override SynchronizationContext CreateCopy() { return this; }
		}

		/// <summary>A dispatcher timer whose ticks run on the UI queue.</summary>
		class CTimer : IDispatcherTimer
		{
			readonly CUiThread m_Ui;
			Timer m_Timer;
			public CTimer(CUiThread Ui) { m_Ui = Ui; }
			public TimeSpan Interval { get; set; }
			public bool IsRepeating { get; set; } = true;
			public bool IsRunning => m_Timer != null;
			public event EventHandler Tick;

			public void Start()
			{
				Stop();
				TimeSpan Intervall = Interval <= TimeSpan.Zero ? TimeSpan.FromMilliseconds(1) : Interval;
				m_Timer = new Timer(_ => m_Ui.Dispatch(() =>
				{
					if (m_Timer == null)
						return;
					if (!IsRepeating)
						Stop();
					Tick?.Invoke(this, EventArgs.Empty);
				}), null, Intervall, IsRepeating ? Intervall : Timeout.InfiniteTimeSpan);
			}

			public void Stop()
			{
				m_Timer?.Dispose();
				m_Timer = null;
			}
		}
	}
}
