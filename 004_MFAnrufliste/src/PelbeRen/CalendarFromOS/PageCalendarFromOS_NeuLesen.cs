using Microsoft.Maui.ApplicationModel;

namespace PelbeRen.CalendarFromOS
{
	/// <summary>
	/// Second part of the OS calendar page: reads the page again once the calendar permission has
	/// been answered.
	/// </summary>
	public partial class PageCalendarFromOS
	{
		/// <summary>
		/// Drops the document read before the answer (without permission it holds no device
		/// calendars), so LadeDaten_CanBlock reads the device calendars again, and rebuilds the page on
		/// the UI thread; called from a worker task.
		/// </summary>
		private void NeuLesen()
		{
			m_ChoosenCalendarDoc = null;
			MainThread.BeginInvokeOnMainThread(async () => await Reload());
		}
	}
}
