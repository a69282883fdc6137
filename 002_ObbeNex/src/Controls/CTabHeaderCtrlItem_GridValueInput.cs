using ObbeNex.Base;
using ObbeNex.Pages;

namespace ObbeNex.Controls
{
	/// <summary>
	/// Tab holding a CGridValueInput: one row per input with its title and a button showing the
	/// current value. Subclasses add rows with AddInput and call OnChanged after a value changed,
	/// which refreshes the shown values. As a dialog tab it is checked through CheckData.
	/// </summary>
	public class CTabHeaderCtrlItem_GridValueInput : CTabHeaderCtrlItem, ITabbedDialogBaseTab
	{
		public PageBaseWithProgress m_Parent;
		public CGridValueInput m_MainGrid = new CGridValueInput();

		public CTabHeaderCtrlItem_GridValueInput(PageBaseWithProgress _Parent, string _Title, string _IconID = null) : base(_Title, _IconID)
		{
			m_Parent = _Parent;
			m_Content = m_MainGrid;
		}

		public CValueInputHelper AddInput(string _TitleLabel, T_GridValueInput_GetTextFct GetTextFct, T_StartAction OnClickedFct, T_GridValueInput_ShowInputFct _ShowInputFct = null)
		{
			return m_MainGrid.AddInput(_TitleLabel, GetTextFct, OnClickedFct, _ShowInputFct);
		}

		public void AddTrennungslinie(bool bBeiNamen, bool bBeiEingabe)
		{
			m_MainGrid.AddTrennungslinie(bBeiNamen, bBeiEingabe);
		}

		/// <summary>
		/// Reads every shown value again through its text function.
		/// </summary>
		public void UpdateLabel()
		{
			m_MainGrid.UpdateLabel();
		}

		/// <summary>
		/// Called by subclasses after a value changed.
		/// </summary>
		protected virtual void OnChanged()
		{
			UpdateLabel();
		}

		/// <summary>
		/// Returns the name of the first invalid input, or null when all inputs are valid.
		/// </summary>
		public virtual string CheckData()
		{
			return null;
		}

		public override void UpdateUI()
		{
			base.UpdateUI();
			UpdateLabel();
		}

		public override void OnReEnter()
		{
			base.OnReEnter();
			UpdateLabel();
		}

		public CTabHeaderCtrlItem GetTab()
		{
			return this;
		}

		public virtual CDialogSuccessResult HasData()
		{
			string Fehler = CheckData();
			if (Fehler != null)
			{
				return CDialogSuccessResult.Fehler(m_Title + ": ungültige Eingabe \"" + Fehler + "\"");
			}
			return CDialogSuccessResult.OK();
		}

		public virtual bool NeedData()
		{
			return true;
		}

		public void OnClickedHelper_StringPicker(string Title, string[] _Texte, int[] _Values, int Value, T_SetPickerValue SetPickerValue, T_SetPickerValueFilter SetPickerValueFilter = null)
		{
			m_MainGrid.OnClickedHelper_StringPicker(m_Parent, Title, _Texte, _Values, Value, SetPickerValue, SetPickerValueFilter);
		}
	}
}
