/*
 * Start-menu entry contract: title, access check, and opening its document from a parent page.
 */
using ObbeNex.Pages;

namespace PelbeRen.Base
{
	public interface IMobilStartButtonInfo
	{
		string GetTitle();
		bool HabeZugangsrecht();
		void OpenDocument(PageBaseWithProgress Parent);
	}

}
