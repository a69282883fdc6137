using Microsoft.Maui.Graphics;

namespace PlattformSpecific
{
	/// <summary>
	/// Style of the status bar text and icons; LightContent means light symbols on a dark bar.
	/// </summary>
	public enum StatusBarStyle
	{
		Default,
		LightContent,
	}

	/// <summary>
	/// Colour and style of the system status bar. The values set are kept, so the platform layer
	/// or a host can apply or show them.
	/// </summary>
	public static class StatusBar
	{
		public static Color m_Color { get; private set; } = null;
		public static StatusBarStyle m_Style { get; private set; } = StatusBarStyle.Default;

		public static void SetColor(Color _Color)
		{
			m_Color = _Color;
		}

		public static void SetStyle(StatusBarStyle _Style)
		{
			m_Style = _Style;
		}
	}
}
