/*
 * Stores a list of strings as one text element per entry, read back in order as each element's
 * text.
 */
using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// List of strings, e.g. file names or GUIDs.
	/// </summary>
	public class XmlElementValueList_String : XmlElementValueList_Simple<string>
	{
		public XmlElementValueList_String(string _ListArrayName, string _ListElemName = "")
			: base(_ListArrayName, _ListElemName)
		{
		}

		protected override string GetItemAsString(string Value)
		{
			// A null entry is written as empty text, so after reading it comes back as "" rather
			// than null.
			return Value ?? "";
		}

		protected override CSuccessResult GetItemFromString(int MainVersion, string Val, out string Value)
		{
			Value = Val;
			return CSuccessResult.OK();
		}
	}
}
