/*
 * One table cell. It is written as a td tag with an optional width and text color, and its content
 * comes from a callback or from plain text. Derived cells can replace the content writing and the
 * attributes.
 */
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using System.Text;

namespace ObbeNex.HtmlHelper;

public class CHtmlTableCol
{
	internal CHtmlTableHelper m_Table;
	private CHtmlWriterHelper.T_AddContentFct? m_AddContent;
	internal string? m_Content;
	internal string? m_strWidth;
	internal Color m_TxtColor = CHtmlWriterHelper.m_DefaultTxtColor;

	public CHtmlTableCol(CHtmlTableHelper _Table, string _Content, string _Width = "")
	{
		m_Table = _Table;
		m_Content = _Content;
		m_strWidth = _Width;
	}

	public CHtmlTableCol(CHtmlTableHelper _Table, CHtmlWriterHelper.T_AddContentFct _AddContent, string _Width = "")
	{
		m_Table = _Table;
		m_AddContent = _AddContent;
		m_strWidth = _Width;
	}

    protected virtual string GetAttr()
	{
		StringBuilder strAttr = new StringBuilder();
		if (!string.IsNullOrEmpty(m_strWidth))
		{
            // The width goes in unquoted, for example WIDTH=30%.
            strAttr.AppendFormat("WIDTH={0}", m_strWidth);
		}
        // The check is by reference, so a color only gets a style when it is not the very same
        // object as the default color. When a width is also set, AddToAttr adds a separating
        // space.
        if (!ReferenceEquals(m_TxtColor, CHtmlWriterHelper.m_DefaultTxtColor))
        {
            CHtmlWriterHelper.AddToAttr(strAttr, CHtmlWriterHelper.GetClrAsHtmlStyle(m_TxtColor));
        }
		return strAttr.ToString();
	}

	internal virtual void WriteColContent()
	{
		// A content callback wins over text.
		if (m_AddContent != null)
		{
			m_AddContent();
			return;
		}
		// Empty or null text is written as a non-breaking space so the cell still has content.
		if (string.IsNullOrEmpty(m_Content))
		{
			m_Table.m_Writer.WriteString("&nbsp");
			return;
		}
        m_Table.m_Writer.AddPlainText(m_Content);
    }

	internal void Write()
	{
		m_Table.m_Writer.WriteHtmlTag("td", GetAttr(), WriteColContent);
	}
}
