/*
 * Output target that writes the markup as UTF-8 to a stream it does not own.
 */
using ObbeNex.Base;
using System.IO;
using System.Text;

namespace ObbeNex.HtmlHelper;

public class CHtmlWriterStdioFile : CHtmlWriterBase
{
	private Stream m_Stream;

	public CHtmlWriterStdioFile(Stream _Stream)
	{
		m_Stream = _Stream;
	}

	/// <summary>
	/// A StreamWriter is created for each call and disposed at the end of the method. leaveOpen
	/// keeps the underlying stream open for later calls.
	/// </summary>
	public override void WriteString(string Str)
	{
		using StreamWriter NachErgebnisOutFile = new StreamWriter(m_Stream, Encoding.UTF8, 1024, leaveOpen: true);
        NachErgebnisOutFile.Write(Str);
	}
}
