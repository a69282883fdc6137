/*
 * Abstract HTML 4.01 document builder that sends all output to a CHtmlWriterBase target. WriteHtml
 * writes the doctype and then nested html, head and body tags. A subclass must supply WriteBody
 * and may extend WriteHead. WriteHtmlTag is the core: it indents by the current nesting depth,
 * opens the tag, runs a content callback, and closes the tag. The callback style lets the table
 * helpers nest their output. Text goes through AddPlainText, which turns line breaks into br tags
 * and escapes special characters as named entities.
 */
using ObbeNex.Base;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Text;

namespace ObbeNex.HtmlHelper;

public abstract class CHtmlWriterHelper
{
	public delegate void T_AddContentFct();

	/// <summary>
	/// When a caller passes this as the Format, the value is treated as hours and shown as hours
	/// and minutes.
	/// </summary>
	public static readonly string m_strDoubleFormatZeitdauer = "<Zeitdauer>";

	public static readonly Color m_DefaultTxtColor = MFColors.m_ColorForeground;

	public string m_Title = "";

	/// <summary>
	/// Current tag nesting depth. It goes up around each content callback and controls how far
	/// opening tags are indented.
	/// </summary>
	private int m_nHtmlTagEbene;

	private CHtmlWriterBase m_Writer;

	public CHtmlWriterHelper(CHtmlWriterBase _Writer)
	{
		m_Writer = _Writer;
	}

	public string GetValueAsString(double Val, string Einheit, string Format)
	{
		// For a duration, Einheit must be empty or "h".
		if (Format.Equals(m_strDoubleFormatZeitdauer))
		{
			CObject.ASSERT(string.IsNullOrEmpty(Einheit) || Einheit.Equals("h"));
			T_ZeitCSpanne tmp = new T_ZeitCSpanne();
            // Adding 0.5 before the cast rounds to the nearest second for non-negative values. For
            // example, 1.75 h gives 6300 seconds.
            tmp.Sekunden = (int)(0.5 + Val * 3600.0);
            tmp.RundeSekundenAufGanzeMinuten();
            // Minutes are padded to two digits, for example "2h 05m".
            return string.Format("{0}h {1:00}m", tmp.Stunden, tmp.Minuten);
        }
        // Otherwise Format is a composite format with the value as argument {0}, and a non-empty
        // unit follows after one space.
        string retVal = string.Format(Format, Val);
		if (!string.IsNullOrEmpty(Einheit))
		{
			retVal += " " + Einheit;
		}
		return retVal;
    }

	/// <summary>
	/// Trims the addition and skips it when it is empty. It only puts a separating space in front
	/// when the builder already holds attributes.
	/// </summary>
	public static void AddToAttr(StringBuilder strAttr, string strAdd)
	{
		strAdd = strAdd.Trim();
		if (string.IsNullOrEmpty(strAdd))
		{
			return;
		}
		if (strAttr.Length > 0)
		{
			strAttr.Append(" ");
		}
		strAttr.Append(strAdd);
	}

	public void WriteString(string Str)
	{
		m_Writer.WriteString(Str);
	}

	public void AddBR(int nCount = 1)
	{
		for (int Zaehler = 0; Zaehler < nCount; Zaehler++)
		{
			WriteString("<BR>\n");
		}
	}

	public void AddPict(string strWidth, string strJPEGBase64)
	{
		StringBuilder strAttr = new StringBuilder();
		if (!string.IsNullOrEmpty(strWidth))
		{
			strAttr.AppendFormat("style=\"Width: {0};\"", strWidth);
		}
		strAttr.Append("src=\"data:image/jpg;base64,");
		strAttr.Append(strJPEGBase64);
		strAttr.Append("\"");
		WriteHtmlTag("img", strAttr.ToString(), "");
	}

	public void WriteHtmlTag(string TagName, string PlainText)
    {
        WriteHtmlTag(TagName, "", PlainText);
    }

    public void WriteHtmlTag(string TagName, string TagAttribute, string PlainText)
	{
		WriteHtmlTag(TagName, TagAttribute, delegate
		{
			AddPlainText(PlainText);
		});
	}

	/// <summary>
	/// Turns quote, ampersand, angle brackets, section sign, German umlauts and ß into named
	/// entities. Every other character is copied unchanged.
	/// </summary>
	public static void TranslateToHtml(StringBuilder sb, char ch)
	{
		switch (ch)
		{
			case '"':
                sb.Append("&quot;");
				break;
			case '&':
				sb.Append("&amp;");
				break;
			case '<':
				sb.Append("&lt;");
				break;
			case '>':
				sb.Append("&gt;");
				break;
			case '§':
				sb.Append("&sect;");
				break;
			case 'ä':
				sb.Append("&auml;");
				break;
			case 'Ä':
				sb.Append("&Auml;");
				break;
			case 'ö':
				sb.Append("&ouml;");
				break;
			case 'Ö':
				sb.Append("&Ouml;");
				break;
			case 'ü':
				sb.Append("&uuml;");
				break;
			case 'Ü':
				sb.Append("&Uuml;");
				break;
			case 'ß':
				sb.Append("&szlig;");
				break;
			default:
				sb.Append(ch);
				break;
		}
	}

	public static string TranslateToHtml(string Text)
	{
		StringBuilder retVal = new StringBuilder();
		string localText = Text;
		for (int Index = 0; Index < localText.Length; Index++)
        {
            char ch = localText[Index];
            TranslateToHtml(retVal, ch);
        }
		return retVal.ToString();
    }

    /// <summary>
    /// Line endings are first normalized to "\n". Each line is escaped, and the lines are joined
    /// with "&lt;br&gt;\n". For example "a\nb" becomes "a&lt;br&gt;\nb". An empty string writes
    /// nothing.
    /// </summary>
    public void AddPlainText(string _PlainText)
	{
		StringBuilder PlainTextHelper = new StringBuilder(_PlainText);
		CCommon.SetNewLineText(PlainTextHelper, "\n");
		string[] PlainText = PlainTextHelper.ToString().Split('\n');
		for (int Index = 0; Index < PlainText.Length; Index++)
		{
			if (Index > 0)
			{
				WriteString("<br>\n");
			}
			WriteString(TranslateToHtml(PlainText[Index]));
		}
	}

	public static string GetClrAsHtmlStyle(Color clrText)
	{
		return string.Format("style=\"color: #{0};\"", CCommon.GetColorAsHexString(clrText));
	}

	/// <summary>
	/// This compares by value. A non-default color wraps the text in a CSpan tag that carries a
	/// color style.
	/// </summary>
	public void AddPlainClrText(string PlainText, Color clrText)
	{
		if (((object)clrText).Equals(m_DefaultTxtColor) == false)
		{
            WriteHtmlTag("CSpan", GetClrAsHtmlStyle(clrText), PlainText);
		}
		else
		{
			AddPlainText(PlainText);
		}
	}

	/// <summary>
	/// Only the opening tag is indented, by two spaces per level. A tag written inside html and
	/// body is at depth 2 and gets 4 spaces. The depth is raised only while AddContent runs, so
	/// nested tags indent one level deeper.
	/// </summary>
	public void WriteHtmlTag(string TagName, string TagAttribute, T_AddContentFct AddContent)
	{
		if (m_nHtmlTagEbene > 0)
		{
            WriteString(new string(' ', 2 * m_nHtmlTagEbene));
		}
		WriteString("<");
		WriteString(TagName);
		if (!string.IsNullOrEmpty(TagAttribute))
		{
			WriteString(" ");
			WriteString(TagAttribute);
		}
		WriteString(">");
        m_nHtmlTagEbene++;
        AddContent();
        m_nHtmlTagEbene--;
        WriteString("</");
        WriteString(TagName);
        WriteString(">\n");
    }

    public void WriteHtmlTag(string TagName, T_AddContentFct AddContent)
	{
		WriteHtmlTag(TagName, "", AddContent);
    }

    private void WriteDocType()
    {
        WriteString("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">\n");
    }

    private void WriteCSSStyle()
	{
		WriteString("body{ font-family: Sans-Serif; ");
        // In dark mode the body also gets a black background and white text.
        if (ObbeNex.Controls.CBackgroundForegroundDesignModeItem.IstDarkmode())
        {
            WriteString("background-color: black; color: white; ");
        }
        WriteString("}\n");
		WriteString("h1 { font-size: 120%; font-weight: bold;}\n");
		WriteString("h2 { font-size: 100%; font-weight: bold;}\n");
		WriteString("div.div_bold { font-weight: bold;}\n");
	}

	/// <summary>
	/// The title tag is only written when a title is set, and the CSS style block always follows
	/// it.
	/// </summary>
	protected virtual void WriteHead()
	{
		if (!string.IsNullOrEmpty(m_Title))
		{
            WriteHtmlTag("title", m_Title);
        }
		WriteHtmlTag("style", "type=\"text/css\"", WriteCSSStyle);
	}

    private void WriteMainContent()
    {
        WriteHtmlTag("head", WriteHead);
        WriteHtmlTag("body", WriteBody);
    }

    protected abstract void WriteBody();

    /// <summary>
    /// Entry point: the doctype comes first, and everything else is nested under the html tag.
    /// </summary>
    public void WriteHtml()
	{
		WriteDocType();
		WriteHtmlTag("html", WriteMainContent);
	}
}
