/*
 * Builds a two-column form grid: title labels on the left, clickable value buttons on the right.
 * Each row is a CValueInputHelper that knows its grid and row index, so UpdateLabel can refresh
 * its text and show or collapse its row. Only rows added through AddInput are tracked and
 * refreshed by the grid's UpdateLabel. Picker and numeric-input helpers open dialogs on a page and
 * write the chosen value back through callbacks.
 */
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using ObbeNex.Pages;

namespace ObbeNex.Controls
{

    /// <summary>
    /// One input row's button. It gets its text from GetTextFct and, if given, its visibility from
    /// ShowInputFct, and it holds the title label so both can be hidden together.
    /// </summary>
    public class CValueInputHelper : CStartButton
    {
        protected T_GridValueInput_GetTextFct m_GetTextFct;
        protected T_GridValueInput_ShowInputFct m_ShowInputFct;
        public CLabel m_TitleLabel;
        CGridValueInput m_Grid;
        int m_IndexLine;
        
        public CValueInputHelper(CLabel _TitleLabel, T_GridValueInput_GetTextFct GetTextFct, T_StartAction OnClickedFct, 
            T_GridValueInput_ShowInputFct _ShowInputFct,
            CGridValueInput _Grid, int _IndexLine) :
            base(GetTextFct(),
                OnClickedFct, null)
        {
            m_TitleLabel = _TitleLabel;
            m_GetTextFct = GetTextFct;
            m_ShowInputFct = _ShowInputFct;
            m_Grid = _Grid;
            m_IndexLine = _IndexLine;
        }

        /// <summary>
        /// Empty text is replaced by the grid's placeholder so the button never shows blank.
        /// </summary>
        public void UpdateLabel()
        {
            string NewBezeichnung = m_GetTextFct();
            if (string.IsNullOrEmpty(NewBezeichnung))
            {
                NewBezeichnung = m_Grid.m_EmptyTextPlatzhalter;
            }
            if (!NewBezeichnung.Equals(m_Bezeichnung))
            {
                m_Bezeichnung = NewBezeichnung;
            }

            if (m_ShowInputFct != null)
            {
                // A row counts as visible unless its height is absolute. Hidden rows are given an
                // absolute height of 0.
                bool bIsVisible = !m_Grid.RowDefinitions[m_IndexLine].Height.IsAbsolute;
                bool bVisibleNew = m_ShowInputFct();
                // The row height and visibility are changed only when the state flips. For
                // example, if ShowInputFct returns false while the row is Auto, the row becomes 0
                // high and both the button and the title are hidden.
                if (bVisibleNew != bIsVisible)
                {
                    m_Grid.RowDefinitions[m_IndexLine].Height = bVisibleNew == true ? GridLength.Auto : new GridLength(0);
                    GetMainView().IsVisible = bVisibleNew;
                    m_TitleLabel.IsVisible = bVisibleNew;
                }
            }
        }
    }

    public class CGridValueInput : CGrid
    {
        protected List<CValueInputHelper> InputArray = new List<CValueInputHelper>();
        public GridLength RowHeight = GridLength.Auto;
        public string m_EmptyTextPlatzhalter = "";
        public CGridValueInput()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// The two columns are added only once, on the first row; ResetContent keeps them.
        /// </summary>
        void PrepareColumnDefinitions()
        {
            if (ColumnDefinitions.Count == 0)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = Microsoft.Maui.GridLength.Auto }); // Titel
                ColumnDefinitions.Add(new ColumnDefinition { Width = Microsoft.Maui.GridLength.Star }); // Eingabe
            }
        }

        /// <summary>
        /// Appends a row of RowHeight and places the title in column 0 and the button in column 1.
        /// The row index Count - 1 is captured before anything else is added. The helper is not
        /// registered for UpdateLabel; use AddInput for that.
        /// </summary>
        public CValueInputHelper CreateInput(string Title, T_GridValueInput_GetTextFct GetTextFct, T_StartAction OnClickedFct,
            T_GridValueInput_ShowInputFct ShowInputFct = null,
            View OtherMainContent = null)
        {
            PrepareColumnDefinitions();
            RowDefinitions.Add(new RowDefinition { Height = RowHeight });

            CLabel NewTitleLabel = CCommon.CreateTextLabel(Title);
            Add(NewTitleLabel, 0, RowDefinitions.Count - 1);

            CValueInputHelper Input2 = new CValueInputHelper(NewTitleLabel, GetTextFct, OnClickedFct, ShowInputFct, this, RowDefinitions.Count - 1);
            Add(Input2.GetMainView(OtherMainContent), 1, RowDefinitions.Count - 1);
            return Input2;
        }

        /// <summary>
        /// Adds a 2-unit-high separator row. Each column's bar is blue only if its flag is set,
        /// otherwise transparent.
        /// </summary>
        public void AddTrennungslinie(bool bBeiNamen, bool bBeiEingabe)
        {
            PrepareColumnDefinitions();

            int HeightLine = 2;
            Microsoft.Maui.Graphics.Color ColName = bBeiNamen ? MFColors.m_MFBlau : Colors.Transparent; 
            Microsoft.Maui.Graphics.Color ColInput = bBeiEingabe ? MFColors.m_MFBlau : Colors.Transparent;
            RowDefinitions.Add(new RowDefinition { Height = HeightLine });
            
            var boxView = new CBoxView { Color = ColName, HeightRequest = HeightLine };

            Add(boxView, 0, RowDefinitions.Count - 1);

            var boxView2 = new CBoxView { Color = ColInput, HeightRequest = HeightLine };

            Add(boxView2, 1, RowDefinitions.Count - 1);
        }

        public void UpdateLabel()
        {
            foreach (CValueInputHelper InputHelper in InputArray)
            {
                InputHelper.UpdateLabel();
            }
        }

        public CValueInputHelper AddInput(CValueInputHelper Input)
        {
            InputArray.Add(Input);
            return Input; // returning as fit in "= Controls.CGridValueInput.Input" 
        }

        public CValueInputHelper AddInput(string _TitleLabel, T_GridValueInput_GetTextFct GetTextFct, T_StartAction OnClickedFct,
            T_GridValueInput_ShowInputFct _ShowInputFct = null,
            View OtherMainContent = null)
        {
            return AddInput(CreateInput(_TitleLabel, GetTextFct, OnClickedFct, _ShowInputFct, OtherMainContent));
        }

        /// <summary>
        /// Filters the parallel arrays _Texte and _Values, which must be at least as long as
        /// _Values, and converts Value to its index in the filtered list. For example, values
        /// {1,2,3} with 2 filtered out and Value 3 give the list [1,3] with selection 1. Value
        /// stays -1 if it is not found.
        /// </summary>
        public void OnClickedHelper_StringPicker(PageBaseWithProgress Parent, string Title, string[] _Texte, int[] _Values, int Value, T_SetPickerValue SetPickerValue, T_SetPickerValueFilter SetPickerValueFilter = null)
        {
            List<string> Texte = new List<string>();
            List<int> Values = new List<int>();
            int SelectedValue = -1;
            for (int c = 0; c < _Values.Length; c++)
            {
                int valCurr = _Values[c];
                if (SetPickerValueFilter == null || SetPickerValueFilter(valCurr))
                {
                    Texte.Add(_Texte[c]);
                    Values.Add(valCurr);
                    if (valCurr == Value)
                    {
                        SelectedValue = Values.Count - 1;
                    }
                }
            }

            CDialogStringPicker dlg = new CDialogStringPicker(Texte, Title, SelectedValue);

            // The chosen index is mapped back to its value, then the page refreshes. An
            // out-of-range index only shows a toast.
            dlg.OnSelItem += (object sender, int e) =>
            {
                if ((e >= 0) && (e < Values.Count))
                {
                    SetPickerValue(Values[e]);
                    Parent.ShowData();
                }
                else
                {
                    PlattformSpecific.NotificationImpl.CNotificator.DoShowToast("Unbekannte Auswahl", PlattformSpecific.NotificationImpl.ToastNotificatorDuration.Short);
                }
            };
            Parent.ShowDialog(dlg);
        }

        public delegate void T_SetValFct(double NewVal);

        /// <summary>
        /// Formats with at most AnzahlNK decimals, without trailing zeros, and appends the unit
        /// after a space if one is given.
        /// </summary>
        public string GetTextMoveVal(double Val, string Einheit = "", int AnzahlNK = 3)
        {
            string ValText = CCommon.FormatLocale_OhneNullenAmEnde(Val, AnzahlNK);
            if (!string.IsNullOrEmpty(Einheit))
            {
                ValText += " " + Einheit;
            }
            return ValText;
        }

        public void OnClickedMoveVal(PageBaseWithProgress Parent, string Title, double Val, T_SetValFct SetValFct, int AnzahlNK = 3)
        {
            string ValText = GetTextMoveVal(Val, "", AnzahlNK);
            // A zero value opens the dialog with an empty field rather than "0".
            if (ValText == "0")
            {
                ValText = "";
            }
            CDialogDoubleInputDirect InputDialog = new CDialogDoubleInputDirect(Title, ValText, "", "Wert eingeben");
            InputDialog.m_AnzahlNachkommastellen = AnzahlNK;
            InputDialog.DoSupportVorzeichen();
            // The new value is passed only to SetValFct; this handler does not call ShowData.
            InputDialog.OnNewValue += (object sender, Double e) =>
            {
                SetValFct(e);
            };
            Parent.ShowDialog(InputDialog);
        }

        /// <summary>
        /// Clears rows, children and tracked helpers, but keeps the column definitions.
        /// </summary>
        public void ResetContent()
        {
            Children.Clear();
            InputArray.Clear();
            RowDefinitions.Clear();
        }



    }
}
