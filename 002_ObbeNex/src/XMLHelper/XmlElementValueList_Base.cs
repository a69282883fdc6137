using System.Xml.Linq;
using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// Common XML layout of all lists: a wrapper element named ListArrayName holding one element per
	/// item. The item element is named ListElemName, or when that is empty GetDefaultItemName gives
	/// the name. With GetListElemName() == null there is no wrapper and each item is an element named
	/// ListArrayName directly in the parent (the parent hands every such element to ReadFrom).
	/// m_bPlainDirectXmlListe also drops the wrapper, so that the list can be the document root.
	/// </summary>
	public abstract class XmlElementValueList_Base : XmlElementDataBase
	{
		public bool m_bPlainDirectXmlListe;
		string m_ListElemName;

		protected XmlElementValueList_Base(string _ListArrayName, string _ListElemName)
			: base(_ListArrayName)
		{
			m_ListElemName = _ListElemName;
		}

		protected virtual string GetListElemName()
		{
			return m_ListElemName;
		}

		protected abstract int GetCount();
		protected abstract string GetDefaultItemName(int Index);
		protected abstract CSuccessResult WriteItem(int MainVersion, int Index, XElement ItemElement, bool bWriteAll);
		protected abstract CSuccessResult ReadItem(int MainVersion, XElement ItemElement);

		/// <summary>
		/// An empty list writes nothing; reading then leaves the list empty after ResetForRead.
		/// </summary>
		public override CSuccessResult WriteTo(int MainVersion, XElement Parent, bool bWriteAll)
		{
			if (GetCount() == 0)
			{
				return CSuccessResult.OK();
			}
			string ItemName = GetListElemName();
			XElement Container = Parent;
			if (ItemName == null)
			{
				ItemName = m_XmlElementName;
			}
			else if (!m_bPlainDirectXmlListe && !string.IsNullOrEmpty(m_XmlElementName))
			{
				Container = new XElement(m_XmlElementName);
				Parent.Add(Container);
			}

			for (int Index = 0; Index < GetCount(); Index++)
			{
				string Name = string.IsNullOrEmpty(ItemName) ? GetDefaultItemName(Index) : ItemName.ToUpper();
				XElement ItemElement = new XElement(Name);
				CSuccessResult sr = WriteItem(MainVersion, Index, ItemElement, bWriteAll);
				if (!CSuccessResult.Success(sr))
				{
					return sr;
				}
				// An item without any content is written as <X></X>, not <X/>: the parent skips
				// empty elements, and the item would be lost when it sits directly in the parent.
				if (ItemElement.IsEmpty)
				{
					ItemElement.Value = "";
				}
				Container.Add(ItemElement);
			}
			return CSuccessResult.OK();
		}

		/// <summary>
		/// Items are appended; the parent clears the list through ResetForRead before reading.
		/// Every child element of the wrapper counts as one item, whatever its name.
		/// </summary>
		public override CSuccessResult ReadFrom(int MainVersion, XElement Parent)
		{
			if (GetListElemName() == null)
			{
				return ReadItem(MainVersion, Parent);
			}
			foreach (XElement ItemElement in Parent.Elements())
			{
				CSuccessResult sr = ReadItem(MainVersion, ItemElement);
				if (!CSuccessResult.Success(sr))
				{
					return sr;
				}
			}
			return CSuccessResult.OK();
		}
	}
}
