using DraneZo.Pages;
using Microsoft.Maui.Controls;
using PlattformSpecific.Base;

namespace DraneZo
{
	/// <summary>
	/// The PelbeRen app: its window shows the start page MainPagePelbeRen with the start data of the
	/// intent that opened the activity (set by MainActivity before the window is created).
	/// </summary>
	public class App : Microsoft.Maui.Controls.Application
	{
		/// <summary>
		/// Start data for the next window; taken (and cleared) when the window is created.
		/// </summary>
		public static CStartApplicationWithData? m_StartData;

		protected override Window CreateWindow(Microsoft.Maui.IActivationState? activationState)
		{
			CStartApplicationWithData? StartData = m_StartData;
			m_StartData = null;
			return ObbeNex.Base.BaseMauiApplicationLifecycle.UpdateCreatedWindow(new Window(new AppShell(StartData)));
		}

		protected override void OnStart()
		{
			base.OnStart();
			ObbeNex.App.COSStatusBar.OnAppStarted();
		}

		/// <summary>
		/// Start data for the running app (a new intent): the window starts again on a new start page,
		/// which handles the data once its content is built.
		/// </summary>
		public void StarteNeuMit(CStartApplicationWithData StartData)
		{
			if (Windows.Count > 0)
				Windows[0].Page = new AppShell(StartData);
		}
	}

	/// <summary>
	/// Shell of the PelbeRen app without flyout: one content, the start page MainPagePelbeRen.
	/// </summary>
	public class AppShell : Shell
	{
		public AppShell(CStartApplicationWithData? StartData)
		{
			FlyoutBehavior = FlyoutBehavior.Disabled;
			Title = "PelbeRen";
			Items.Add(new ShellContent
			{
				Title = "Home",
				Route = "MainPage",
				ContentTemplate = new DataTemplate(() => new MainPagePelbeRen(StartData)),
			});
		}
	}
}
