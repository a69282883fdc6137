using Android.Content;

namespace PlattformSpecific.Android.Widgets
{
	/// <summary>
	/// Start data from a tap on a row of the list widget whose rows TProvider builds: the row's
	/// reference.
	/// </summary>
	public abstract class CStartApplicationWithData_FromListViewWidget<TProvider> : CStartApplicationWithData_BaseAndroid
		where TProvider : WidgetListViewProvider
	{
		protected string m_ItemRefData = "";

		/// <summary>
		/// Only intents from a row of this provider's widget belong to it.
		/// </summary>
		public override bool GehoertZu(Intent intent)
		{
			if (intent == null || intent.GetStringExtra(WidgetListViewProvider.ExtraProvider) != typeof(TProvider).FullName)
				return false;
			m_ItemRefData = intent.GetStringExtra(WidgetListViewProvider.ExtraItemRefData) ?? "";
			return true;
		}

		public override void SaveTo(Intent intent)
		{
			WidgetListViewProvider.PutStartExtras(intent, typeof(TProvider), m_ItemRefData);
		}
	}
}
