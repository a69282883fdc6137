using System.Collections.Generic;
using System.Xml.Linq;
using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// List of complex items. Without a ListElemName each item element takes the item's own
	/// element name, or "IT" if the item has none.
	/// </summary>
	public class XmlElementValueList_ComplexData<T> : XmlElementValueList_Base where T : XmlElementComplexData, new()
	{
		protected List<T> m_List = new List<T>();

		public XmlElementValueList_ComplexData(string _ListArrayName, string _ListElemName = "")
			: base(_ListArrayName, _ListElemName)
		{
		}

		public List<T> GetList()
		{
			return m_List;
		}

		/// <summary>
		/// Creates the item that one list element is read into.
		/// </summary>
		protected virtual T CreateNew()
		{
			return new T();
		}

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
			string Name = m_List[Index].m_XmlElementName;
			return string.IsNullOrEmpty(Name) ? "IT" : Name;
		}

		protected override CSuccessResult WriteItem(int MainVersion, int Index, XElement ItemElement, bool bWriteAll)
		{
			return m_List[Index].WriteChildren(MainVersion, ItemElement, bWriteAll);
		}

		protected override CSuccessResult ReadItem(int MainVersion, XElement ItemElement)
		{
			T Item = CreateNew();
			CSuccessResult sr = Item.ReadFrom(MainVersion, ItemElement);
			if (!CSuccessResult.Success(sr))
			{
				return sr;
			}
			m_List.Add(Item);
			return CSuccessResult.OK();
		}
	}
}
