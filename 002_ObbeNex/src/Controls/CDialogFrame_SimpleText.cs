/*
 * Shows a titled dialog frame whose body is one text label. The label is built when the base class
 * asks for content, and UpdateText later refreshes it from GetText.
 */
using Microsoft.Maui.Controls;

namespace ObbeNex.Controls
{
    public class CDialogFrame_SimpleText : CDialogFrame
    {   
        public string m_Text;
        CLabel m_Label;
        public CDialogFrame_SimpleText(string _FrameTitle = "", string _Text = "") : base(_FrameTitle)
        {
            m_Text = _Text;
        }
        /// <summary>
        /// Subclasses can override this to produce text computed at display time; CreateContent and
        /// UpdateText both read through it.
        /// </summary>
        virtual protected string GetText()
        {
            return m_Text;
        }
        protected override View CreateContent()
        {
            m_Label = Base.CCommon.CreateTextLabel(GetText());
            return m_Label;
        }
        public void UpdateText()
        {
            // Before CreateContent has run there is no label, so the call does nothing.
            if (m_Label != null)
            {
                m_Label.Text = GetText();
            }
        }
    }
}
