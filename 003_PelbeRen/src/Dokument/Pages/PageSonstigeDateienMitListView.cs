using System;
using System.Collections.Generic;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Base;
using Microsoft.Maui.Controls;
using PelbeRen.Dokument.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using PelbeRen.Pages;
using ObbeNex.Pages;
using ObbeNex.DocView;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using PelbeRen.Dokument.DocView;
using ObbeNex.Controls;
using ObbeNex.XMLHelper;
using ObbeNex.AcrIOReplacement;

namespace PelbeRen.Dokument.Pages
{
	/// <summary>
	/// A tabbed view with exactly one tab, which lists the other files and gets the cache type
	/// passed through unchanged. It runs on an empty document, so all its data comes from the file
	/// list given to the constructor.
	/// </summary>
	public class PageSonstigeDateienMitListView: CView_TabBase
	{
		XmlElementValueList_String m_SonstigeDateien;
		string m_CacheType;
		public PageSonstigeDateienMitListView(XmlElementValueList_String _SonstigeDateien, string _CacheType): base(new CEmptyDocument())
		{
			m_SonstigeDateien = _SonstigeDateien;
			m_CacheType = _CacheType;
		}

		protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
		{
			Array.Add(new CTabHeaderCtrlItem_DokSonstDateien(this, m_SonstigeDateien, m_CacheType));
			// This returns the first list entry as the initial tab; that entry is the tab just
			// added only when the list arrives empty.
			return Array[0];
		}
		public override string GetPageSubTitle()
		{
			return "sonstige Dateien";
		}
	}
}
