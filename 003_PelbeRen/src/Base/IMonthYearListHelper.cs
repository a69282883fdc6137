/*
 * Lets month and year list pages report their mode, their page, and create the other view.
 */
using ObbeNex.Pages;

namespace PelbeRen.Base
{
	public interface IMonthYearListHelper
	{
		bool IsMonthView();
		PageBaseWithProgress GetPage();
		PageBaseWithProgress CreateOtherView();
	}
}
