using Microsoft.Maui.Controls;

namespace PlattformSpecific.Base
{
	/// <summary>
	/// Data the app was started with (e.g. from a widget line or another app); the start page
	/// hands itself to BehandleStart once its content is built.
	/// </summary>
	public abstract class CStartApplicationWithData
	{
		public abstract void BehandleStart(ContentPage pg);
	}
}
