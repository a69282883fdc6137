using Microsoft.Maui.Controls;
using System.Linq;
using System.Threading.Tasks;

namespace WebServerBase.Assistenten
{
	/// <summary>
	/// Yes/no question shown over the page that is currently on top, for callers that have no page
	/// at hand (e.g. a link inside a dialog frame).
	/// </summary>
	public static class CMessageDlg
	{
		/// <summary>
		/// Asks the question with the two button texts; the task gives true for the yes button.
		/// nMeldungsId names a message the user could switch off; 0 means it is always shown, and as
		/// no switch-off is offered here bShowMsgAgain is always true. Without any page the answer is
		/// false.
		/// </summary>
		public static Task<bool> ShowYesNo(string Frage, out bool bShowMsgAgain, int nMeldungsId, string strJa, string strNein)
		{
			bShowMsgAgain = true;

			Page? Seite = GetAktuelleSeite();
			if (Seite == null)
				return Task.FromResult(false);

			return Seite.DisplayAlert("Frage", Frage, strJa, strNein);
		}

		/// <summary>
		/// The topmost modal page of the first window, else the shell's or navigation's current page,
		/// else the window's page itself.
		/// </summary>
		static Page? GetAktuelleSeite()
		{
			Page? Seite = Application.Current?.Windows.FirstOrDefault()?.Page;
			if (Seite == null)
				return null;

			if (Seite.Navigation.ModalStack.Count > 0)
				return Seite.Navigation.ModalStack[Seite.Navigation.ModalStack.Count - 1];

			if (Seite is Shell shell && shell.CurrentPage != null)
				return shell.CurrentPage;

			Page? Oben = Seite.Navigation.NavigationStack.LastOrDefault();
			return Oben ?? Seite;
		}
	}
}
