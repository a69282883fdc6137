/*
 * Builds a MAUI FormattedString out of spans, either wrapping an existing one or starting with a
 * single placeholder span, and appends colored or decorated text to it. Each append first drops a
 * lone empty placeholder span, so a string created with empty text does not keep an empty leading
 * span. CSpan is the span type used for all added text.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace ObbeNex.Base
{
    public class CFormattedString
    {
        public FormattedString m_FormattedString;

        /// <summary>
        /// Always starts with exactly one span, even for empty text; PrepareForAddSpan removes it
        /// later if it is empty.
        /// </summary>
        public CFormattedString(string Bezeichnung = "")
        {
            m_FormattedString = new FormattedString()
            { Spans = { new CSpan() { Text = Bezeichnung } } };
        }
        /// <summary>
        /// Keeps the given instance itself, so later appends also change the caller's
        /// FormattedString.
        /// </summary>
        public CFormattedString(FormattedString _FormattedString)
        {
            m_FormattedString = _FormattedString;
        }
        /// <summary>
        /// Lets a binding of Label.FormattedText to a CFormattedString member (list templates) show it.
        /// </summary>
        public static implicit operator FormattedString(CFormattedString s) => s?.m_FormattedString;
        void PrepareForAddSpan()
        {
            if (m_FormattedString.Spans.Count == 1 && string.IsNullOrEmpty(m_FormattedString.Spans[0].Text))
            {
                m_FormattedString.Spans.Clear();    // Du kannst nicht während der Erstellung die Daten hinzufügen
            }
        }
        public void AddFormattedTextLine(string TextLine, Color clrText)
        {
            PrepareForAddSpan();
            // Lines are separated by a "\n" span in the line's color. For lines "A" then "B" the
            // spans are "A", "\n", "B", with no break before the first line.
            if (m_FormattedString.Spans.Count > 0)
            {
                m_FormattedString.Spans.Add(new CSpan() { Text = "\n", TextColor = clrText });
            }
            m_FormattedString.Spans.Add(new CSpan() { Text = TextLine, TextColor = clrText });
        }
        public CSpan AppendFormattedText(string Text)
        {
            PrepareForAddSpan();
            var span = new CSpan();
            span.Text = Text;
            m_FormattedString.Spans.Add(span);
            return span;
        }
        public void AppendFormattedText(string Text, Color Clr, TextDecorations txtDeco)
        {
            var span = AppendFormattedText(Text);
            span.TextColor = Clr;
            span.TextDecorations = txtDeco;
        }
    }
    public class CSpan : Span
    {
        public CSpan()
        {
            CObject.ASSERT(this.BackgroundColor == null);
            this.TextColor = null;  // Wichtig: Einmal manuell null behandeln
        }
    }
}
