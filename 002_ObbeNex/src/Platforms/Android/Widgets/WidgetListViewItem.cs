using PlattformSpecific.Base;

namespace PlattformSpecific.Android.Widgets
{
	/// <summary>
	/// One row of a list widget.
	/// </summary>
	public class WidgetListViewItem
	{
		public CWidgetData m_Data;

		public WidgetListViewItem(CWidgetData _Data)
		{
			m_Data = _Data;
		}
	}
}
