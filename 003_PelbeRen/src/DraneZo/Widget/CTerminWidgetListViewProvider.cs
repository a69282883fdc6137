using Android.Content;
using ObbeNex.Base;
using ObbeNex.Platforms.Android;
using PelbeRen.Termine.Base;
using PlattformSpecific.Android.Widgets;
using PlattformSpecific.Base;

namespace DraneZo.Widget
{
	/// <summary>
	/// Rows of the appointment widget: today's and tomorrow's appointments from the stored months
	/// (CTerminWidgetHelper), a tap on a row opens the planner at that entry.
	/// </summary>
	public class CTerminWidgetListViewProvider : WidgetListViewProviderGlobal
	{
		public CTerminWidgetListViewProvider(Context context, int appWidgetId)
			: base(context, appWidgetId)
		{
		}

		protected override CDatenstandInfo GetDatenstandInfo()
		{
			return PelbeRen.Base.CInfoUeberDatenstand.Current.m_PropTermin;
		}

		protected override void AddWidgetListViewItemArray(List<WidgetListViewItem> Result)
		{
			T_Datum Morgen = T_Datum.Now;
			Morgen.Incr();
			foreach (CWidgetData Zeile in CTerminWidgetHelper.GetData(T_Datum.Now, Morgen))
				Result.Add(new WidgetListViewItem(Zeile));
		}
	}

	/// <summary>
	/// Start data from a tap on a row of the appointment widget: the planner opens at that entry.
	/// </summary>
	public class CTerminWidgetStartApplicationWithData
		: CStartApplicationWithData_FromListViewWidget<CTerminWidgetListViewProvider>
		, PelbeRen.Termine.DocView.ITerminWidgetStartApplicationWithData
	{
		public override void BehandleStart(Microsoft.Maui.Controls.ContentPage pg)
		{
			if (pg is ObbeNex.Pages.PageBaseWithProgress Parent)
				new PelbeRen.Termine.DocView.CTerminDoc(this).LoadDocumentAndOpenView(Parent);
		}

		public void BehandleTerminStart(PelbeRen.Termine.DocView.CTerminView pg)
		{
			pg.GoTo(m_ItemRefData);
		}
	}
}
