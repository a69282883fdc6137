using Microsoft.Maui.Hosting;

namespace DraneZo
{
	/// <summary>
	/// Builds the PelbeRen app through the shared base with its App type.
	/// </summary>
	static public class MauiProgram
	{
		public static MauiApp CreateMauiApp()
		{
			return ObbeNex.MauiProgramBase.CreateMauiAppBase<App>(null);
		}
	}
}
