/*
 * Abstract output target: the HTML helpers send every piece of markup through WriteString.
 */
namespace ObbeNex.HtmlHelper;

public abstract class CHtmlWriterBase
{
	public abstract void WriteString(string Str);
}
