using System.Collections.Generic;
using System.Xml.Linq;
using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// List of plain values, one element per value with the value as text. Without a ListElemName
	/// the value elements are named "IT". Order and count are kept, empty values included.
	/// </summary>
	public abstract class XmlElementValueList_Simple<TValue> : XmlElementValueList_Base
	{
		protected List<TValue> m_List = new List<TValue>();

		protected XmlElementValueList_Simple(string _ListArrayName, string _ListElemName)
			: base(_ListArrayName, _ListElemName)
		{
		}

		public List<TValue> GetList()
		{
			return m_List;
		}

		protected abstract string GetItemAsString(TValue Value);
		protected abstract CSuccessResult GetItemFromString(int MainVersion, string Val, out TValue Value);

		public override void ResetForRead()
		{
			m_List.Clear();
		}

		protected override int GetCount()
		{
			return m_List.Count;
		}

		protected override string GetDefaultItemName(int Index)
		{
			return "IT";
		}

		protected override CSuccessResult WriteItem(int MainVersion, int Index, XElement ItemElement, bool bWriteAll)
		{
			ItemElement.Value = GetItemAsString(m_List[Index]);
			return CSuccessResult.OK();
		}

		protected override CSuccessResult ReadItem(int MainVersion, XElement ItemElement)
		{
			TValue Value;
			CSuccessResult sr = GetItemFromString(MainVersion, ItemElement.Value, out Value);
			if (!CSuccessResult.Success(sr))
			{
				return sr;
			}
			m_List.Add(Value);
			return CSuccessResult.OK();
		}
	}
}
