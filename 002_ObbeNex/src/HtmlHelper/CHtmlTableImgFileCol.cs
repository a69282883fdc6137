/*
 * Table cell that shows an image file as a link to the same file. The file path is the base class
 * content, and the width goes to the img tag, not to the td.
 */
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using System.Text;

namespace ObbeNex.HtmlHelper;

public class CHtmlTableImgFileCol : CHtmlTableCol
{
	private string m_strImgWidth;

	/// <summary>
	/// The base class gets an empty width, so the td has no width attribute.
	/// </summary>
	public CHtmlTableImgFileCol(CHtmlTableHelper _Table, string _File, string _Width = "") : base(_Table, _File, "")
	{
		m_strImgWidth = _Width;
	}

	private string GetImgAttr()
	{
		StringBuilder strAttr = new StringBuilder();
		if (!string.IsNullOrEmpty(m_strImgWidth))
		{
			CHtmlWriterHelper.AddToAttr(strAttr, string.Format("width=\"{0}\"", m_strImgWidth));
		}
		// The path is put into src unescaped.
		CHtmlWriterHelper.AddToAttr(strAttr, string.Format("src=\"{0}\"", m_Content));
		return strAttr.ToString();
	}

	private string GetAnkerAttrFromFile(string Filename)
	{
		StringBuilder strAttr = new StringBuilder();
		CHtmlWriterHelper.AddToAttr(strAttr, string.Format("href=\"{0}\"", Filename));
		// Together with the href, this opens the file in a separate window or tab named "blank".
		CHtmlWriterHelper.AddToAttr(strAttr, "target=blank");
		return strAttr.ToString();
	}

	private string GetAnkerAttr()
	{
		return GetAnkerAttrFromFile(m_Content);
	}

    /// <summary>
    /// Replaces the base text output: the cell holds an anchor that wraps the image.
    /// </summary>
    internal override void WriteColContent()
    {
        m_Table.m_Writer.WriteHtmlTag("a", GetAnkerAttr(), WriteImgContent);
    }

	internal virtual void WriteImgContent()
	{
        // Empty text is passed, so the output is an img tag followed at once by its closing tag.
        m_Table.m_Writer.WriteHtmlTag("img", GetImgAttr(), "");
    }
}
