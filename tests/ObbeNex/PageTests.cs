/*
 * Builds the app's MAUI services, opens a window whose navigation root is a PageShowText, and runs
 * the window's Created and Activated calls. It then checks that both strings passed to the page
 * show up as Label texts in the page's visual tree.
 */
using Host;
using ObbeNex.Pages;
using Xunit;

namespace Tests.ObbeNex
{
	// Every page derives from PlattformSpecific.KeyboardResizingAwareContentPage through PageBaseWithProgress.
	public class PageTests
	{
		[Fact]
		public void PageShowTextShowsItsTextWhenItAppears()
		{
			var Ui = new CUiThread();
			global::Tests.WebServerBase.CAppUmgebung.Einrichten();
			var Dienste = global::ObbeNex.MauiProgramBase.CreateMauiAppBase<Application>().Services;
			var Kontext = new MauiContext(Dienste);
			var App = (Application)Dienste.GetService(typeof(IApplication));
			App.Handler = new CLeerElementHandler(Kontext);

			var Seite = new PageShowText("Hinweis", "Hallo Welt");
			App.MainPage = new NavigationPage(Seite);
			var Fenster = (Window)((IApplication)App).CreateWindow(new ActivationState(Kontext));
			Fenster.Handler = new CLeerElementHandler(Kontext);
			Seite.Handler = new CLeerViewHandler(Kontext);
			((IWindow)Fenster).Created();
			((IWindow)Fenster).Activated();
			// The labels are read only after this wait, so text the page sets when it appears is
			// included.
			Ui.BisRuhig(TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(10));

			var Texte = ((IVisualTreeElement)Seite).GetVisualTreeDescendants().OfType<Label>().Select(l => l.Text).ToList();
			Assert.Contains("Hallo Welt", Texte);
			Assert.Contains("Hinweis", Texte);
		}
	}
}
