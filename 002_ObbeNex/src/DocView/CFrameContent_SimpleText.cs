/*
 * Shows text as a single coloured label inside a frame, with a variant for error messages. Several
 * texts are combined by CCommon.Concat with a newline separator. Line breaks are normalised to \n
 * before the label is created, and each CreateContent call builds a fresh label and keeps it in
 * m_Label.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace ObbeNex.DocView
{

    public class CFrameContent_SimpleText : CFrameContent
    {
        public CLabel m_Label;

        public CFrameContent_SimpleText(PageBaseWithProgress _Parent, string _FrameTitle, IEnumerable<string> Texte) : this(_Parent, _FrameTitle, CCommon.Concat(Texte, "\n"))
        {
        }


        protected string m_ContentText = "";


        /// <summary>
        /// Applied only when the label is created, so a change after CreateContent does not
        /// recolour an existing label.
        /// </summary>
        public Color m_TextColor = MFColors.m_ColorForeground;

        public CFrameContent_SimpleText(PageBaseWithProgress _Parent, string _FrameTitle = "", string _Text = "") : base(_Parent, _FrameTitle)
        {
            m_ContentText = _Text;
        }


        protected virtual string GetText()
        {
            return  m_ContentText;
        }

        private string GetTextMitNewLine()
        {
            string Text = GetText();

            // CRLF is replaced before a lone CR, so "a\r\nb" becomes "a\nb"; the reverse order
            // would produce "a\n\nb". Text without any \r is returned as it is.
            if (Text.IndexOf('\r')>=0)
            {
                Text = Text.Replace("\r\n", "\n").Replace("\r", "\n");
            }
            return Text;
        }


        protected virtual CLabel CreateLabel()
        {
            var Label = CCommon.CreateTextLabel(GetTextMitNewLine());
            Label.TextColor = m_TextColor;
            return Label;
        }

        protected override View CreateContent()
        {
            m_Label = CreateLabel();
            return m_Label;
        }
    }

    public class CFrameContent_SimpleText_Fehlemeldung : CFrameContent_SimpleText
    {
        public CFrameContent_SimpleText_Fehlemeldung(PageBaseWithProgress _Parent, string _FrameTitle, IEnumerable<string> Texte) : base(_Parent, _FrameTitle, Texte)
        {
        }


        public CFrameContent_SimpleText_Fehlemeldung(PageBaseWithProgress _Parent, string _FrameTitle = "", string _Text = "") : base(_Parent, _FrameTitle, _Text)
        {
        }



        public override CLabel CreateUeberschrift()
        {
            // m_TextColor is read only by CreateLabel, so the body label turns red only if it is
            // created after this call.
            m_TextColor = Microsoft.Maui.Graphics.Colors.Red;
            return base.CreateUeberschrift();
        }
    }

}
