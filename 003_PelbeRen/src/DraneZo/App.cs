using DraneZo.Pages;
using Microsoft.Maui.Controls;
using ObbeNex.Pages;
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
		/// The window stopped: its open pages release their document locks, so that the background
		/// update of their module can run meanwhile.
		/// </summary>
		protected override void OnSleep()
		{
			base.OnSleep();
			foreach (PageBaseWithProgress Seite in OffeneSeiten())
				Seite.OnSleep();
		}

		/// <summary>
		/// The window resumed: its open pages take their locks back (a page whose lock another holder
		/// took meanwhile shows its toast and goes back to the start page).
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();
			foreach (PageBaseWithProgress Seite in OffeneSeiten())
				Seite.OnResume();
		}

		/// <summary>The pages on the window's navigation stack, modal ones included.</summary>
		List<PageBaseWithProgress> OffeneSeiten()
		{
			if (Windows.Count == 0)
				return new List<PageBaseWithProgress>();
			INavigation Navigation = Windows[0].Page.Navigation;
			return Navigation.NavigationStack.Concat(Navigation.ModalStack).OfType<PageBaseWithProgress>().ToList();
		}

		/// <summary>
		/// Start data for the running app (a new intent): the open pages close from the top as the app's
		/// own back closes them (CanClosePage, pop, their locks released), then the window starts again
		/// on a new start page, which handles the data once its content is built. A page that stays open
		/// (its changes kept) keeps the window, and its start page handles the data.
		/// </summary>
		public async void StarteNeuMit(CStartApplicationWithData StartData)
		{
			if (Windows.Count == 0)
				return;
			INavigation Navigation = Windows[0].Page.Navigation;
			int Vorher = 0;
			while (Navigation.NavigationStack.Count > 1 && Navigation.NavigationStack.Count != Vorher
				&& Navigation.NavigationStack[^1] is PageBaseWithProgress Oben)
			{
				Vorher = Navigation.NavigationStack.Count;
				await Oben.OnPageSchliessen();
			}
			if (Navigation.NavigationStack.Count > 1)
				StartData.BehandleStart(MainPagePelbeRen.Current!);
			else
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
