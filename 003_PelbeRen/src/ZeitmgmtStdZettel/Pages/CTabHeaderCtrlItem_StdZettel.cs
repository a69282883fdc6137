/*
 * Tab item for the StdZettel time list that hands the view and its list of time entries to the
 * base list tab and also keeps the view in a field typed as CStdZettelView.
 */
using System.Collections.Generic;

using Microsoft.Maui.Controls;
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtStdZettel.DocView;

namespace PelbeRen.ZeitmgmtStdZettel.Pages;

public class CTabHeaderCtrlItem_StdZettel : CTabHeaderCtrlItem_BaseZeitliste
{
	protected CStdZettelView m_StdZettelView;

	public CTabHeaderCtrlItem_StdZettel(CStdZettelView _StdZettelView, List<XmlElementZeitItemBase> _Data) : base(_StdZettelView, _Data)
	{
		m_StdZettelView = _StdZettelView;
	}
}
