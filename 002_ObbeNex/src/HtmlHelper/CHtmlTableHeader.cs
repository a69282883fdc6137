/*
 * One th header cell. Its title is escaped as plain text, and an optional unquoted width attribute
 * is added.
 */
using ObbeNex.Base;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace ObbeNex.HtmlHelper;

public class CHtmlTableHeader
{
	private CHtmlTableHelper m_Table;
	private string m_Title;
	private string m_strWidth;

	public CHtmlTableHeader(CHtmlTableHelper _Table, string _Title, string _Width = "")
	{
		m_Table = _Table;
		m_Title = _Title;
		m_strWidth = _Width;
	}

	protected virtual string GetAttr()
	{
		if (!string.IsNullOrEmpty(m_strWidth))
		{
			return string.Format("WIDTH={0}", m_strWidth);
		}
		return "";
	}

	private void WriteHeaderContent()
	{
        m_Table.m_Writer.AddPlainText(m_Title);
    }

	internal void Write()
	{
		m_Table.m_Writer.WriteHtmlTag("th", GetAttr(), WriteHeaderContent);
	}
}
