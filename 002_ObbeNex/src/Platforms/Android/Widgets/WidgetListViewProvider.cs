using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using ObbeNex;
using PlattformSpecific.Base;
using DesignerIDs = _Microsoft.Android.Resource.Designer.ResourceConstant;

namespace PlattformSpecific.Android.Widgets
{
	/// <summary>
	/// Row factory of a list widget: on each data change it rebuilds the rows (access check, data,
	/// data state) and hands them out as RemoteViews; a tap on a row with a reference starts the
	/// app with that reference.
	/// </summary>
	public abstract class WidgetListViewProvider : RemoteViewsService.IRemoteViewsFactory
	{
		/// <summary>Intent extra: full name of the provider type whose row was tapped.</summary>
		public const string ExtraProvider = "WidgetListViewProvider";
		/// <summary>Intent extra: the tapped row's reference.</summary>
		public const string ExtraItemRefData = "WidgetItemRefData";

		protected readonly Context m_Context;
		protected readonly int m_AppWidgetId;
		private List<WidgetListViewItem> m_ItemList = new List<WidgetListViewItem>();

		protected WidgetListViewProvider(Context context, int appWidgetId)
		{
			m_Context = context;
			m_AppWidgetId = appWidgetId;
		}

		protected abstract IDatenstandInfo GetDatenstandInfoBase();
		protected abstract void AddWidgetListViewItemArray(List<WidgetListViewItem> Result);

		/// <summary>Text size of the rows in sp.</summary>
		protected virtual int GetDefaultCtrlFontSize()
		{
			return 14;
		}

		/// <summary>Loads the data the rows are built from; runs before AddWidgetListViewItemArray.</summary>
		protected virtual void PrepareData()
		{
		}

		/// <summary>
		/// Without a data state or without access right the widget shows no data.
		/// </summary>
		protected virtual bool HabeZugangsErlaubnis()
		{
			IDatenstandInfo Info = GetDatenstandInfoBase();
			return Info != null && Info.m_bHasZugriffsRecht;
		}

		protected virtual bool HasIcons()
		{
			return false;
		}

		/// <summary>
		/// Without access a single hint row; otherwise the data rows, then an empty row and the data
		/// state.
		/// </summary>
		protected virtual void BuildNewItemList(List<WidgetListViewItem> NewItemList)
		{
			if (!HabeZugangsErlaubnis())
			{
				NewItemList.Add(new WidgetListViewItem(new CWidgetData("Keine Zugriffsberechtigung", "", false, 0)));
				return;
			}

			PrepareData();
			AddWidgetListViewItemArray(NewItemList);

			IDatenstandInfo Info = GetDatenstandInfoBase();
			string strInfo = Info?.GetInfo();
			if (!string.IsNullOrEmpty(strInfo))
			{
				NewItemList.Add(new WidgetListViewItem(new CWidgetData("", "", false, 0)));
				NewItemList.Add(new WidgetListViewItem(new CWidgetData(strInfo, "", false, 0)));
			}
		}

		/// <summary>
		/// Puts the start extras of a row tap into an intent.
		/// </summary>
		public static void PutStartExtras(Intent intent, Type ProviderType, string ItemRefData)
		{
			intent.PutExtra(ExtraProvider, ProviderType.FullName);
			intent.PutExtra(ExtraItemRefData, ItemRefData ?? "");
		}

		public void OnCreate()
		{
		}

		/// <summary>
		/// Rebuilds the rows; an exception shows as one row with its message.
		/// </summary>
		public void OnDataSetChanged()
		{
			CGlobalContextVerwaltung_Android.AddContext(m_Context);
			List<WidgetListViewItem> NewItemList = new List<WidgetListViewItem>();
			try
			{
				BuildNewItemList(NewItemList);
			}
			catch (Exception ex)
			{
				CObject.TraceRelease(CObject.FlattenException(ex));
				NewItemList.Clear();
				NewItemList.Add(new WidgetListViewItem(new CWidgetData(ex.Message, "", false, 0)));
			}
			m_ItemList = NewItemList;
		}

		public void OnDestroy()
		{
			m_ItemList = new List<WidgetListViewItem>();
		}

		public int Count => m_ItemList.Count;
		public bool HasStableIds => false;
		public RemoteViews LoadingView => null;
		public int ViewTypeCount => 1;

		public long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// A row: text in the default size, red when flagged, the icon when the widget has icons,
		/// and a tap intent when the row has a reference.
		/// </summary>
		public RemoteViews GetViewAt(int position)
		{
			List<WidgetListViewItem> ItemList = m_ItemList;
			if (position < 0 || position >= ItemList.Count)
				return null;

			CWidgetData Data = ItemList[position].m_Data;
			RemoteViews Views = new RemoteViews(m_Context.PackageName, DesignerIDs.Layout.widget_textliste_zeile);
			Views.SetTextViewText(DesignerIDs.Id.widget_zeile_text, Data.m_Text);
			Views.SetTextViewTextSize(DesignerIDs.Id.widget_zeile_text, (int)ComplexUnitType.Sp, GetDefaultCtrlFontSize());
			Views.SetTextColor(DesignerIDs.Id.widget_zeile_text, Data.m_bBoldOrHeader ? global::Android.Graphics.Color.Red : global::Android.Graphics.Color.Black);

			if (HasIcons() && Data.m_IconResId != 0)
			{
				Views.SetImageViewResource(DesignerIDs.Id.widget_zeile_icon, Data.m_IconResId);
				Views.SetViewVisibility(DesignerIDs.Id.widget_zeile_icon, (int)ViewStates.Visible);
			}
			else
			{
				Views.SetViewVisibility(DesignerIDs.Id.widget_zeile_icon, (int)ViewStates.Gone);
			}

			if (!string.IsNullOrEmpty(Data.m_ItemRefData))
			{
				Intent FillIn = new Intent();
				PutStartExtras(FillIn, GetType(), Data.m_ItemRefData);
				Views.SetOnClickFillInIntent(DesignerIDs.Id.widget_zeile_text, FillIn);
			}
			return Views;
		}
	}
}
