/*
 * One table row. It owns its list of cells, passes its text color on to each cell as it is added,
 * and writes them in a tr tag in the order added.
 */
using ObbeNex.Base;
using System.Collections.Generic;

namespace ObbeNex.HtmlHelper;

public class CHtmlTableRow
{
	private CHtmlTableHelper m_Table;
	/// <summary>
	/// This starts from MFColors.m_ColorForeground, the same source as
	/// CHtmlWriterHelper.m_DefaultTxtColor.
	/// </summary>
	private Microsoft.Maui.Graphics.Color m_TxtColor = MFColors.m_ColorForeground;
	private List<CHtmlTableCol> m_ColArray = new List<CHtmlTableCol>();

	public CHtmlTableRow(CHtmlTableHelper _Table)
	{
		m_Table = _Table;
	}

	private void WriteRowContent()
	{
		foreach (CHtmlTableCol Col in m_ColArray)
		{
            Col.Write();
        }
	}

	protected virtual string GetAttr()
	{
		return "";
	}

	internal void Write()
	{
        m_Table.m_Writer.WriteHtmlTag("tr", GetAttr(), WriteRowContent);
	}

	/// <summary>
	/// Every AddCol overload copies the row color into the new cell before adding it.
	/// </summary>
	public CHtmlTableCol AddCol(CHtmlWriterHelper.T_AddContentFct _AddContent, string _Width = "")
	{
		CHtmlTableCol col = new CHtmlTableCol(m_Table, _AddContent, _Width);
		col.m_TxtColor = m_TxtColor;
        m_ColArray.Add(col);
		return col;
	}

	public CHtmlTableCol AddCol(string _Content, string _Width = "")
	{
		CHtmlTableCol col = new CHtmlTableCol(m_Table, _Content, _Width);
		col.m_TxtColor = m_TxtColor;
        m_ColArray.Add(col);
		return col;
	}

	public CHtmlTableImgFileCol AddImgFileCol(string _File, string _Width = "")
	{
		CHtmlTableImgFileCol col = new CHtmlTableImgFileCol(m_Table, _File, _Width);
		col.m_TxtColor = m_TxtColor;
        m_ColArray.Add(col);
		return col;
	}

	private string GetValueAsString(double Val, string Einheit, string Format)
	{
		return m_Table.GetValueAsString(Val, Einheit, Format);
	}

	/// <summary>
	/// Formats through the writer helper. For example Val 2.5, Einheit "m" and Format "{0}" give
	/// "2.5 m" under an invariant-style culture.
	/// </summary>
	public CHtmlTableCol AddCol(double Val, string Einheit, string Format = "{0}", string _Width = "")
	{
		return AddCol(GetValueAsString(Val, Einheit, Format), _Width);
	}
}
