/*
 * Shared base for appointment date tabs built on a value-input grid; its InitFrom only refreshes
 * the labels, so subclasses set their values first and call it last.
 */
using PelbeRen.Termine.Base;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;

namespace PelbeRen.Termine.Pages
{
	internal abstract class CTabHeaderCtrlItem_TerminDatumBase : CTabHeaderCtrlItem_GridValueInput
	{
		public CTabHeaderCtrlItem_TerminDatumBase(PageBaseWithProgress _Parent, string _Title, string _IconID) : base(_Parent, _Title, _IconID)
		{
		}

		public virtual void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
		{
			UpdateLabel();
		}
	}
}
