using System.Globalization;
using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// List of integers, e.g. employee IDs. Like XmlElementDataValueInteger, text that is not a
	/// number is read as 0.
	/// </summary>
	public class XmlElementValueList_Integer : XmlElementValueList_Simple<int>
	{
		public XmlElementValueList_Integer(string _ListArrayName, string _ListElemName = "")
			: base(_ListArrayName, _ListElemName)
		{
		}

		protected override string GetItemAsString(int Value)
		{
			return Value.ToString(CultureInfo.InvariantCulture);
		}

		protected override CSuccessResult GetItemFromString(int MainVersion, string Val, out int Value)
		{
			if (!int.TryParse(Val, NumberStyles.Integer, CultureInfo.InvariantCulture, out Value))
			{
				Value = 0;
			}
			return CSuccessResult.OK();
		}
	}
}
