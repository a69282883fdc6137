/*
 * Represents one appointment as a list row. The text comes from the appointment's list item;
 * struck-out appointments get a strikethrough, past ones are drawn in gray, and the background
 * alternates by relative index. Executing a row passes the page, view and document on to the
 * appointment's own Execute.
 */
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

namespace PelbeRen.Termine.Base
{
    public class CTerminListEntry : CTerminListEntryBase
    {
        public XmlElementTermin m_Data;
        private CTerminView m_TerminView;
        private CTerminDoc m_TerminDoc;
        private int m_RelIndex;

        public CTerminListEntry(CTerminView _TerminView, CTerminDoc _TerminDoc, XmlElementTermin _Data, int _RelIndex)
        {
            m_Data = _Data;
            m_RelIndex = _RelIndex;
            m_TerminView = _TerminView;
            m_TerminDoc = _TerminDoc;
        }

        protected override String GetText()
        {
            return ((XmlElementStammdaten)m_Data).m_ListItem;
        }

        protected override TextDecorations GetTextDecorations()
        {
            if (m_Data.m_XmlStatus.Value == XmlElementTermin.STATUS_GESTRICHEN)
                return TextDecorations.Strikethrough;
            return base.GetTextDecorations();
        }

        public override async void Execute(PageBaseWithProgress page)
        {
            await m_Data.Execute(page, m_TerminView, m_TerminDoc);
        }

        protected override T_Datum GetDatum()
        {
            return m_Data.m_XmlZeitstempel.Datum;
        }

        protected override Color GetTextColor()
        {
            // Only dates before today count as past, so today's appointments keep the normal
            // foreground color.
            if (!LiegtInVergangenheit())
                return MFColors.m_ColorForeground;

            return Colors.Gray;
        }

        protected override Color GetBkColor()
        {
            // Odd indexes use the second color and even ones, including 0, use the first; for
            // example, indexes 0, 1, 2 give colors 1, 2, 1.
            if (m_RelIndex % 2 != 0)
                return MFColors.m_ListViewItemColor2;
            return MFColors.m_ListViewItemColor1;
        }
    }
}
