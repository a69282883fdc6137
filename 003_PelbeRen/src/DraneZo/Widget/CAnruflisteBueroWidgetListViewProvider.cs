using Android.Content;
using ObbeNex.Platforms.Android;
using PelbeRen.Anrufmonitor.DocView;
using PlattformSpecific.Android.Widgets;

namespace DraneZo.Widget
{
	/// <summary>
	/// Rows of the office call-list widget: the stored calls, newest first under their day headings;
	/// a tap on a row opens that call.
	/// </summary>
	public class CAnruflisteBueroWidgetListViewProvider : WidgetListViewProviderGlobal
	{
		CAnruflisteDoc m_Doc = new CAnruflisteDoc();

		public CAnruflisteBueroWidgetListViewProvider(Context context, int appWidgetId)
			: base(context, appWidgetId)
		{
		}

		protected override ObbeNex.Base.CDatenstandInfo GetDatenstandInfo()
		{
			return PelbeRen.Base.CInfoUeberDatenstand.Current.m_PropAnrufeBuero;
		}

		protected override void PrepareData()
		{
			m_Doc = new CAnruflisteDoc();
			if (m_Doc.FileExists())
				m_Doc.OnOpenDocumentNow();
		}

		protected override void AddWidgetListViewItemArray(List<WidgetListViewItem> Result)
		{
			Result.AddRange(GetListWidgetText_JungAlt(m_Doc.m_Anrufe.GetList()));
		}
	}

	/// <summary>
	/// Start data from a tap on a row of the office call-list widget: the call list opens that call.
	/// </summary>
	public class CAnruflisteBueroWidgetStartApplicationWithData
		: CStartApplicationWithData_FromListViewWidget<CAnruflisteBueroWidgetListViewProvider>
		, IAnruflistenWidgetStartApplicationWithData
	{
		public override void BehandleStart(Microsoft.Maui.Controls.ContentPage pg)
		{
			if (pg is ObbeNex.Pages.PageBaseWithProgress Parent)
				new CAnruflisteDoc(this).LoadDocumentAndOpenView(Parent);
		}

		public void BehandleAnruflistenStart(CAnruflisteView pg)
		{
			pg.GoTo(m_ItemRefData);
		}
	}
}
