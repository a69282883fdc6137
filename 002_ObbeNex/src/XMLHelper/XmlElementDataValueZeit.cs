using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// Time of day, written as HHmmss by T_Zeit (midnight as empty text).
	/// </summary>
	public class XmlElementDataValueZeit : XmlElementDataValue
	{
		public T_Zeit Value
		{
			get { if (_Value == null) { _Value = new T_Zeit(); } return _Value; }
			set { _Value = value; }
		}
		public T_Zeit _Value = new T_Zeit();

		public XmlElementDataValueZeit(string _Name)
			: base(_Name)
		{
		}

		protected override string GetValueAsString()
		{
			return Value.GetXMLString();
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			return Value.InitFromXMLString(Val);
		}
	}
}
