namespace PlattformSpecific.Base
{
	/// <summary>
	/// One line of a home-screen list widget: its text, the reference handed to the app when the
	/// line is tapped, bold (header or highlighted line) and an icon resource id (0: none).
	/// </summary>
	public class CWidgetData
	{
		public string m_Text;
		public string? m_ItemRefData;
		public bool m_bBoldOrHeader;
		public int m_IconResId;

		public CWidgetData(string _Text, string? _ItemRefData, bool _bBoldOrHeader, int _IconResId)
		{
			m_Text = _Text ?? "";
			m_ItemRefData = _ItemRefData;
			m_bBoldOrHeader = _bBoldOrHeader;
			m_IconResId = _IconResId;
		}
	}
}
