using ObbeNex.Base;
using ObbeNex.DataTemplates;
using Microsoft.Maui.Dispatching;

namespace ObbeNex.Controls
{
	/// <summary>
	/// Label above a selection list showing how many entries are ticked. The items keep
	/// CurrentCount up to date; a tap offers to select, deselect or invert all entries through the
	/// parent.
	/// </summary>
	public class CLabelCurrentSelections
	{
		private ILabelCurrentSelectionsParent m_Parent;
		private CLabel m_Label;
		private int m_CurrentCount;

		public int CurrentCount
		{
			get { return m_CurrentCount; }
			set
			{
				m_CurrentCount = value;
				// Items may be ticked while a list is built off the UI thread.
				if (m_Label.Dispatcher.IsDispatchRequired)
				{
					m_Label.Dispatcher.Dispatch(UpdateText);
				}
				else
				{
					UpdateText();
				}
			}
		}

		public CLabelCurrentSelections(ILabelCurrentSelectionsParent _Parent)
		{
			m_Parent = _Parent;
			m_Label = CCommon.CreateTextLabel("");
			m_Label.HorizontalOptions = LayoutOptions.FillAndExpand;
			m_Label.HorizontalTextAlignment = TextAlignment.End;
			CCommon.AddTapGesture(m_Label, OnTapped);
			UpdateText();
		}

		public void UpdateText()
		{
			m_Label.Text = GetText(m_CurrentCount);
		}

		private static string GetText(int Count)
		{
			if (Count <= 0)
			{
				return "keine Auswahl";
			}
			return $"{Count} ausgewählt";
		}

		public View GetMainView()
		{
			return m_Label;
		}

		private async void OnTapped()
		{
			const string strAlle = "alle auswählen";
			const string strKeine = "alle abwählen";
			const string strUmkehren = "Auswahl umkehren";
			string Antwort = await m_Parent.GetParent().DisplayActionSheet("Auswahl", "Abbrechen", null, strAlle, strKeine, strUmkehren);
			switch (Antwort)
			{
				case strAlle:
					m_Parent.OnSelectAll(T_SelectAll.SelectAll);
					break;
				case strKeine:
					m_Parent.OnSelectAll(T_SelectAll.DeselectAll);
					break;
				case strUmkehren:
					m_Parent.OnSelectAll(T_SelectAll.ToggleAll);
					break;
			}
		}
	}
}
