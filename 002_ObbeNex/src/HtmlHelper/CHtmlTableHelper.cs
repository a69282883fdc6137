/*
 * Collects header cells and rows and writes them as one HTML table through the shared writer
 * helper. Callers add headers and rows first and then call Write. The table, its rows and its
 * cells are written as nested tags, in the order they were added.
 */
using ObbeNex.Base;
using System.Collections.Generic;
using System.Text;

namespace ObbeNex.HtmlHelper;

public class CHtmlTableHelper
{
	public CHtmlWriterHelper m_Writer;

	/// <summary>
	/// Spacing and padding stay at 0, because nothing shown here sets them.
	/// </summary>
	private int m_nCellSpacing;

	private int m_nCellPadding;

	private string m_strWidth = "100%";

	private int m_nBorder = 1;

	private List<CHtmlTableHeader> m_Header = new List<CHtmlTableHeader>();

	private List<CHtmlTableRow> m_Rows = new List<CHtmlTableRow>();

	public CHtmlTableHelper(CHtmlWriterHelper _Writer)
	{
		m_Writer = _Writer;
	}

	public string GetValueAsString(double Val, string Einheit, string Format)
	{
        return m_Writer.GetValueAsString(Val, Einheit, Format);
    }

	private void WriteHeaderContent()
    {
        foreach (CHtmlTableHeader Col in m_Header)
        {
            Col.Write();
        }
    }

	private void WriteTableContent()
	{
		// The header row is only written when at least one header was added.
		if (m_Header.Count > 0)
		{
			m_Writer.WriteHtmlTag("tr", WriteHeaderContent);
		}
		foreach (CHtmlTableRow Row in m_Rows)
		{
			Row.Write();
		}
	}

	/// <summary>
	/// With the defaults the attributes are WIDTH="100%" BORDER="1" CELLSPACING="0"
	/// CELLPADDING="0".
	/// </summary>
	public void Write()
	{
		StringBuilder strAttr = new StringBuilder();
		if (!string.IsNullOrEmpty(m_strWidth))
		{
			strAttr.AppendFormat("WIDTH=\"{0}\"", m_strWidth);
		}
		CHtmlWriterHelper.AddToAttr(strAttr, string.Format("BORDER=\"{0}\" CELLSPACING=\"{1}\" CELLPADDING=\"{2}\"", m_nBorder, m_nCellSpacing, m_nCellPadding));
		m_Writer.WriteHtmlTag("table", strAttr.ToString(), WriteTableContent);
	}

	public CHtmlTableRow AddRow()
	{
		CHtmlTableRow Row = new CHtmlTableRow(this);
		m_Rows.Add(Row);
		return Row;
	}

	/// <summary>
	/// Headers go into their own list, so they are always written before all rows, whenever they
	/// were added.
	/// </summary>
	public CHtmlTableHeader AddHeader(string Title, string _Width = "")
	{
		CHtmlTableHeader col = new CHtmlTableHeader(this, Title, _Width);
		m_Header.Add(col);
		return col;
	}
}
