/*
 * Shows a list of labels on a start button whose text is the entry at the current selected index.
 */
namespace ObbeNex.Base
{
    using System;
    using System.Collections.Generic;

    public class CPicker : CStartButton
    {
        public event EventHandler SelectedIndexChanged;

        public int m_SelectedIndex = 0;

        private List<string> m_Values = new List<string>();

        public CPicker(List<string> _ValuesBezeichnung)
            : base("") // keine Picture, aber Start-Button-Features übernehmen
        {
            m_Values = _ValuesBezeichnung;
            // Index 0 is shown first, or nothing for an empty list.
            UpdateText();
        }

        protected override void OnStartAction()
        {
        }

        /// <summary>Text im Button setzen</summary>
        private void UpdateText()
            {
            // Any index outside 0..Count-1, such as -1, gives an empty label instead of an
            // exception.
            if ((m_SelectedIndex >=0) && (m_SelectedIndex < m_Values.Count))
            {
                m_Bezeichnung = m_Values[m_SelectedIndex];
            }
            else
            {
                m_Bezeichnung = "";
            }
        }

    }
}
