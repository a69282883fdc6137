using Android.Content;
using ObbeNex.Platforms.Android;
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.Pages;
using PelbeRen.InterneMail.XMLElement;
using PlattformSpecific.Android.Widgets;

namespace DraneZo.Widget
{
	/// <summary>
	/// Rows of the internal-mail widget: the stored mails, newest first under their day headings;
	/// a tap on a row opens that mail.
	/// </summary>
	public class CInterneMailWidgetListViewProvider : WidgetListViewProviderGlobal
	{
		CInterneMailDoc m_Doc = new CInterneMailDoc();

		public CInterneMailWidgetListViewProvider(Context context, int appWidgetId)
			: base(context, appWidgetId)
		{
		}

		protected override ObbeNex.Base.CDatenstandInfo GetDatenstandInfo()
		{
			return PelbeRen.Base.CInfoUeberDatenstand.Current.m_PropInterneMail;
		}

		protected override void PrepareData()
		{
			m_Doc = new CInterneMailDoc();
			if (m_Doc.FileExists())
				m_Doc.OnOpenDocumentNow();
		}

		protected override void AddWidgetListViewItemArray(List<WidgetListViewItem> Result)
		{
			Result.AddRange(GetListWidgetText_JungAlt(m_Doc.m_InterneMails.GetList()));
		}
	}

	/// <summary>
	/// Start data from a tap on a row of the internal-mail widget: the mail view opens that mail.
	/// </summary>
	public class CInterneMailWidgetStartApplicationWithData
		: CStartApplicationWithData_FromListViewWidget<CInterneMailWidgetListViewProvider>
		, IInterneMailWidgetStartApplicationWithData
	{
		public override void BehandleStart(Microsoft.Maui.Controls.ContentPage pg)
		{
			if (pg is ObbeNex.Pages.PageBaseWithProgress Parent)
				new CInterneMailDoc(this).LoadDocumentAndOpenView(Parent);
		}

		public void BehandleInterneMailStart(CInterneMailView pg)
		{
			XmlElementInterneMailItem? Mail = pg.GetDaten().FirstOrDefault(m => m.GetItemRefData() == m_ItemRefData);
			if (Mail != null)
				pg.StartNewPage(new PageInterneMailContent(pg, Mail));
		}
	}
}
