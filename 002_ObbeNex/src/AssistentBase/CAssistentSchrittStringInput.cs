/*
 * Text input for a wizard step: the entry starts with m_Text, and each edit is copied back through
 * OnChangedEntry, so m_Text follows what the user typed. CanLeave rejects a null or empty text
 * when empty input is disallowed.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using ObbeNex.Controls;
using System.Threading.Tasks;
using ObbeNex.Base;
using ObbeNex.DocView;

namespace ObbeNex.AssistentBase
{
	public class CAssistentSchrittStringInput : CAssistentSchrittInputBase
	{
		public Entry m_Entry;
		public string m_Text { get; set; }

		/// <summary>
		/// Defaults to allowing empty input; set it false to make the field required.
		/// </summary>
		public bool m_bAllowEmptyInput = true;

		public CAssistentSchrittStringInput(CAssistentMainPage _Parent, string _strLabel) : base (_Parent, _strLabel)
		{
			m_Parent = _Parent;
		}

		public override void CreateCtrl()
		{
			base.CreateCtrl();
			m_Entry = CCommon.CreateEntry(m_Text);
			
			m_Entry.TextChanged += Entry_TextChanged;
		}

		public override void AddCtrl(bool bIsHorizontal, CStackLayout Parent)
		{
			base.AddCtrl(bIsHorizontal, Parent);
			Parent.Add(m_Entry);
		}

		protected virtual void OnChangedEntry(string NewTextValue)
		{
			m_Text = NewTextValue;
		}


		void Entry_TextChanged(object sender, TextChangedEventArgs e)
		{
			OnChangedEntry(e.NewTextValue);
		}

		public override Task<CSuccessResult> CanLeave()
		{
			if (!m_bAllowEmptyInput) {
				if (string.IsNullOrEmpty(m_Text)) {
					// For label "Name" the message reads Bitte "Name" eingeben.
					return Task.FromResult(CSuccessResult.Fehler($"Bitte \"{m_strLabel}\" eingeben."));
				}
			}
			return base.CanLeave();
		}



	}
}
