using Android.Content;
using ObbeNex.Base;
using ObbeNex.Platforms.Android;
using PelbeRen.BstPlaner.Base;
using PelbeRen.BstPlaner.DocView;
using PlattformSpecific.Android.Widgets;
using PlattformSpecific.Base;

namespace DraneZo.Widget
{
	/// <summary>
	/// Rows of the site-planner widget: the entries from today to the end of next month under their
	/// day headings (CBstPlanerWidgetHelper); a tap opens the planner at that day or entry.
	/// </summary>
	public class CBstPlanerWidgetListViewProvider : WidgetListViewProviderGlobal
	{
		public CBstPlanerWidgetListViewProvider(Context context, int appWidgetId)
			: base(context, appWidgetId)
		{
		}

		protected override CDatenstandInfo GetDatenstandInfo()
		{
			return PelbeRen.Base.CInfoUeberDatenstand.Current.m_PropBstPlaner;
		}

		protected override void AddWidgetListViewItemArray(List<WidgetListViewItem> Result)
		{
			foreach (CWidgetData Zeile in CBstPlanerWidgetHelper.GetData(T_Datum.Now, CZeitbereich.NaechsterMonat().m_Bis))
				Result.Add(new WidgetListViewItem(Zeile));
		}
	}

	/// <summary>
	/// Start data from a tap on a row of the site-planner widget: the planner opens at that entry.
	/// </summary>
	public class CBstPlanerWidgetStartApplicationWithData
		: CStartApplicationWithData_FromListViewWidget<CBstPlanerWidgetListViewProvider>
		, IBstPlanerWidgetStartApplicationWithData
	{
		public override void BehandleStart(Microsoft.Maui.Controls.ContentPage pg)
		{
			if (pg is ObbeNex.Pages.PageBaseWithProgress Parent)
				new CBstPlanerDoc(this).LoadDocumentAndOpenView(Parent);
		}

		public void BehandleBstPlanerStart(CBstPlanerView pg)
		{
			pg.GoTo(m_ItemRefData);
		}
	}
}
