/*
 * Contract for a tab in the appointment editor. It fills itself from the initial item, then writes
 * its values into an item and reports success.
 */
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
namespace PelbeRen.Termine.Base
{
	public interface ITabEditTerminItem
	{
		void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem);
		CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item);
	}
}
