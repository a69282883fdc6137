/*
 * Stores a T_ZeitCSpanne as the value of a named XML element and leaves both writing and reading
 * its text to that object.
 */
using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// Duration, written as HHmmss by T_ZeitCSpanne (zero as empty text).
	/// </summary>
	public class XmlElementDataValueZeitCSpanne : XmlElementDataValue
	{
		public T_ZeitCSpanne Value
		{
			// A null assigned through the setter or the public field is replaced by a new duration
			// here, so Value never returns null.
			get { if (_Value == null) { _Value = new T_ZeitCSpanne(); } return _Value; }
			set { _Value = value; }
		}
		public T_ZeitCSpanne _Value = new T_ZeitCSpanne();

		public XmlElementDataValueZeitCSpanne(string _Name)
			: base(_Name)
		{
		}

		protected override string GetValueAsString()
		{
			return Value.GetXMLString();
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			// Parses into the existing duration object and returns its result.
			return Value.InitFromXMLString(Val);
		}
	}
}
