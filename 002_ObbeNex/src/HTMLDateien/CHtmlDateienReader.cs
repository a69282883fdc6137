/*
 * Reads an embedded HTML resource. The resource name is built by putting the namespace path in
 * front of the given file name.
 */
using ObbeNex.DocView;

namespace ObbeNex.HTMLDateien;

public class CHtmlDateienReader : CBaseResourceStringReader
{
	/// <summary>
	/// Each access returns a new reader instance.
	/// </summary>
	public static CHtmlDateienReader DatenschutzErklaerung { get { return new CHtmlDateienReader("Datenschutz_App.html"); } }

	string m_FileName;

	public CHtmlDateienReader(string _FileName)
	{
		m_FileName = _FileName;
	}

	public override string GetResourceName()
	{
		return "ObbeNex.HTMLDateien." + m_FileName;
	}
}
