/*
 * Output target that gathers all written markup in memory, in one StringBuilder.
 */
using System.Text;

namespace ObbeNex.HtmlHelper;

public class CHtmlWriterMem : CHtmlWriterBase
{
	public StringBuilder m_Mem = new StringBuilder();

	public override void WriteString(string Str)
	{
		m_Mem.Append(Str);
	}
}
