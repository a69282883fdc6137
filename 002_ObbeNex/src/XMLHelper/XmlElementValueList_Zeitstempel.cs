using System;
using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// List of timestamps in the text format of XmlElementDataValueZeitstempel. An empty value is
	/// kept as an entry (default DateTime), so the list stays paired by index with other lists.
	/// </summary>
	public class XmlElementValueList_Zeitstempel : XmlElementValueList_Simple<DateTime>
	{
		public XmlElementValueList_Zeitstempel(string _ListArrayName, string _ListElemName = "")
			: base(_ListArrayName, _ListElemName)
		{
		}

		protected override string GetItemAsString(DateTime Value)
		{
			return XmlElementDataValueZeitstempel.GetZeitstempelAsString(Value);
		}

		protected override CSuccessResult GetItemFromString(int MainVersion, string Val, out DateTime Value)
		{
			if (string.IsNullOrWhiteSpace(Val))
			{
				Value = default(DateTime);
				return CSuccessResult.OK();
			}
			CSuccessResult sr;
			Value = XmlElementDataValueZeitstempel.SetZeitstempelFromString(MainVersion, Val, out sr);
			return sr;
		}
	}
}
